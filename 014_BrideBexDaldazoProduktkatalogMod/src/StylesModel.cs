/*
 * Holds two style objects for bindings, and each starts as a new Style rather than null. The
 * setters ignore equal values and otherwise raise PropertyChanged with the property's name, so
 * bound views update when a whole style is replaced.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrideBex.Common.GeometryHandler;

namespace BrideBex.Daldazo.Produktkatalog.Model
{
  /// <summary>
  /// The styles model used in the xaml.
  /// </summary>
  public class StylesModel : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The <see cref="Rohr" model />
    /// </summary>
    public Style RohrStyle
    {
      get => rohrStyle;
      set
      {
        if (Equals(rohrStyle, value))
          return;

        rohrStyle = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(RohrStyle)));
      }
    }
    private Style rohrStyle = new Style();

    /// <summary>
    /// The <see cref="Dichtung" model />
    /// </summary>
    public Style DichtungStyle
    {
      get => dichtungStyle;
      set
      {
        if (Equals(dichtungStyle, value))
          return;

        dichtungStyle = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(DichtungStyle)));
      }
    }
    private Style dichtungStyle = new Style();

    /// <summary>
    /// Notifications are raised only for replacement of a style property, not for changes made
    /// inside a Style.
    /// </summary>
    protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
