/*
 * User control that shows a ProductModel held in the SharedModel dependency property and reports
 * changes to it through PropertyChanged.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalmeDex.Produktkatalog.Model;
using GalmeDex.Produktkatalog.View.Dialog;
using GalmeDex.Produktkatalog.View.Dialog.Model;

namespace GalmeDex.Produktkatalog.View;

/// <summary>
/// Interaction logic for InsertionView.xaml
/// </summary>
public partial class InsertionView : UserControl, INotifyPropertyChanged
{
    public InsertionView()
    {
        InitializeComponent();
    }

    #region SharedModel

    public ProductModel SharedModel
    {
        get => (ProductModel)GetValue(SharedModelProperty);
        set
        {
            SetValue(SharedModelProperty, value);
            // Only assignments through this setter update DataContext; a binding writes through
            // the property system and reaches just the change callback.
            DataContext = SharedModel;
            NotifyProperty();
        }
    }

    /// <summary>
    /// Inside this static initializer the current method is the type's static constructor, so the
    /// owner type resolves to InsertionView.
    /// </summary>
    public static readonly DependencyProperty SharedModelProperty =
        DependencyProperty.Register("SharedModel", typeof(ProductModel), MethodInfo.GetCurrentMethod().DeclaringType,
            new PropertyMetadata((obj, args) =>
            {
                if (obj is InsertionView view) view.NotifyProperty(nameof(SharedModel));
            }));

    #endregion

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Without an argument the caller's member name is used, so the setter above reports
    /// SharedModel.
    /// </summary>
    private void NotifyProperty([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
}
