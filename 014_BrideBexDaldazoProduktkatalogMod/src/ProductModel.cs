using System.ComponentModel;
using BrideBex.Daldazo.Produktkatalog.Geometry;
using BrideBex.Common.GeometryHandler;
using System;
using BrideBex.Common.Localization;


namespace BrideBex.Daldazo.Produktkatalog.Model
{
  /// <summary>
  /// This is the global product data model.
  /// </summary>
  public class ProductModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Styles for style dependent colors.
    /// </summary>
    public StylesModel Styles
    {
      get => styles;
      set
      {
        // Every setter here skips the event when Equals reports the same value.
        if (Equals(styles, value))
          return;

        styles = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Styles)));
      }
    }
    private StylesModel styles = new StylesModel();

    /// <summary>
    /// Insertion options and lists of excluded points for insertion.
    /// </summary>
    public InsertionModel InsertionModel
    {
      get => insertionModel;
      set
      {
        if (Equals(insertionModel, value))
          return;

        insertionModel = value;
        // InsertionOffset depends on InsertionModel and Geometry, so replacing either announces
        // it. Changes made inside the current instances are not relayed.
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(InsertionOffset)));
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(InsertionModel)));
      }
    }
    private InsertionModel insertionModel = new InsertionModel();

    /// <summary>
    /// Model for Video Integration
    /// </summary>
    public MediaViewModel MediaViewModel
    {
      get => mediaViewModel;
      set
      {
        if (Equals(mediaViewModel, value))
          return;

        mediaViewModel = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(MediaViewModel)));
      }
    }
    private MediaViewModel mediaViewModel = new MediaViewModel();

    /// <summary>
    /// Geometry properties from allplan geometry.
    /// </summary>
    public GeometryModel Geometry
    {
      get => geometry;
      set
      {
        if (Equals(geometry, value))
          return;

        geometry = value;
        // Replacing Geometry changes the settings that InsertionOffset passes to the insertion
        // model.
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(InsertionOffset)));
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Geometry)));
      }
    }
    private GeometryModel geometry = new GeometryModel();

    /// <summary>
    /// The current insertion offset.
    /// </summary>
    public Point3D InsertionOffset => this.InsertionModel.GetInsertionOffset(this.Geometry.GeometrySettings.Insertion);

    /// <summary>
    /// Property to hold wpf initialize object to avoid cyclic references.
    /// </summary>
    public object WpfInitObject
    {
      // Typed as object so this model needs no reference to the WPF start-up type.
      get => wpfInitObject;
      set
      {
        if (Equals(wpfInitObject, value))
          return;

        wpfInitObject = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(WpfInitObject)));
      }
    }
    private object wpfInitObject;

    /// <summary>
    /// Callback to select texture.
    /// </summary>
    public Func<string, string> SelectTexture
    {
      get => selectTexture;
      set
      {
        // Delegate equality compares target and method, so assigning an equivalent delegate raises
        // nothing.
        if (Equals(selectTexture, value))
          return;

        selectTexture = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(SelectTexture)));
      }
    }
    private Func<string, string> selectTexture;

    /// <summary>
    /// The translation.
    /// </summary>
    public Translation CurrentTranslation
    {
      get => translation;
      set
      {
        if (Equals(translation, value))
          return;

        translation = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(CurrentTranslation)));
      }
    }
    private Translation translation = new Translation();

    /// <summary>
    /// Will be called when PA is unloaded.
    /// </summary>
    public Action Unloading
    {
      // Null until assigned, so anyone invoking it must check first.
      get => unloading;
      set
      {
        if (Equals(unloading, value))
          return;

        unloading = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Unloading)));
      }
    }
    private Action unloading = null;

    /// <summary>
    /// Will be called when PA is loaded.
    /// </summary>
    public Action Loaded
    {
      get => loaded;
      set
      {
        if (Equals(loaded, value))
          return;

        loaded = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Loaded)));
      }
    }
    private Action loaded = null;

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      // With no subscribers the event is null and nothing is raised.
      PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
