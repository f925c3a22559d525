using System;
using System.ComponentModel;
using BrideBex.Common.GeometryHandler;
using BrideBex.Daldazo.Produktkatalog.Model;
using GalmeDex.Produktkatalog.Geometry;

namespace GalmeDex.Produktkatalog.Model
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
    /// The product's .pe3d parts and settings.
    /// </summary>
    public GeometryModel Geometry
    {
      get => geometry;
      set
      {
        if (Equals(geometry, value))
          return;

        geometry = value;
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
        if (Equals(selectTexture, value))
          return;

        selectTexture = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(SelectTexture)));
      }
    }
    private Func<string, string> selectTexture;

    /// <summary>
    /// Will be called when PA is unloaded.
    /// </summary>
    public Action Unloading
    {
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
      PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
