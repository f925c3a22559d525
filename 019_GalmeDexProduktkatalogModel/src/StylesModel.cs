using System.ComponentModel;
using BrideBex.Common.GeometryHandler;

namespace GalmeDex.Produktkatalog.Model
{
  /// <summary>
  /// The styles model used in the xaml.
  /// </summary>
  public class StylesModel : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The one style of every part of a product.
    /// </summary>
    public Style CommonStyle
    {
      get => commonStyle;
      set
      {
        if (Equals(commonStyle, value))
          return;

        commonStyle = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(CommonStyle)));
      }
    }
    private Style commonStyle = new Style();

    protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
