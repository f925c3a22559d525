/*
 * Hosts an insertion panel whose data follows a ProductModel given through the SharedModel
 * dependency property. Assigning that property in code stores the model and also makes it the
 * DataContext, and each change raises PropertyChanged.
 */
using BrideBex.Daldazo.Produktkatalog.Model;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BrideBex.Daldazo.Produktkatalog.View;

/// <summary>
/// Interaktionslogik für InsertionView.xaml
/// </summary>
public partial class InsertionView : UserControl, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public static readonly DependencyProperty SharedModelProperty =
        DependencyProperty.Register(
            nameof(SharedModel),
            typeof(ProductModel),
            MethodBase.GetCurrentMethod().DeclaringType,
            new PropertyMetadata((obj, args) =>
            {
                if (obj is not InsertionView view) return;

                view.NotifyProperty(nameof(SharedModel));
            })
        );

    public ProductModel SharedModel
    {
        get => (ProductModel)GetValue(SharedModelProperty);
        // Bindings and styles call SetValue directly and skip this setter, so DataContext is
        // updated only when code assigns SharedModel.
        set
        {
            SetValue(SharedModelProperty, value);
            this.DataContext = this.SharedModel;
            this.NotifyProperty(nameof(SharedModel));
        }
    }

    public InsertionView()
    {
        InitializeComponent();
    }
    private void NotifyProperty([CallerMemberName] string propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
