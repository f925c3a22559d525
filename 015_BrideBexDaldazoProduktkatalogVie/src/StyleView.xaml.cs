using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using BrideBex.Common.GeometryHandler;
using BrideBex.Common.Model;
using BrideBex.Common.Settings;
using BrideBex.Daldazo.Produktkatalog.Data;
using BrideBex.Daldazo.Produktkatalog.Model;
using System.Windows;
using Style = BrideBex.Common.GeometryHandler.Style;
namespace BrideBex.Daldazo.Produktkatalog.View {
    /// <summary>
    /// Interaction logic for StyleView.xaml
    /// </summary>
    public partial class StyleView : UserControl, INotifyPropertyChanged {
        public static readonly DependencyProperty SharedModelProperty =
            DependencyProperty.Register("SharedModel", typeof(ProductModel), MethodInfo.GetCurrentMethod().DeclaringType, new PropertyMetadata((obj, args) => {
                // This callback runs on every value change, also when a binding sets the property
                // and the CLR setter is skipped, so the event wiring belongs here. The model replaced
                // is unhooked, and a null value hooks nothing.
                if (!(obj is StyleView view))
                    return;

                if (args.OldValue is ProductModel oldModel) {
                    oldModel.Loaded -= view.Model_Loaded;
                    oldModel.Unloading -= view.Unloading;
                }

                if (view.SharedModel != null) {
                    view.SharedModel.Loaded += view.Model_Loaded;
                    view.SharedModel.Unloading += view.Unloading;
                }
                view.NotifyProperty("SharedModel");
            }));

        public ProductModel SharedModel
        {
            get { return (ProductModel)GetValue(SharedModelProperty); }
            // Bindings and XAML call SetValue directly, so DataContext is set here only when the
            // property is assigned from code.
            set
            {
                SetValue(SharedModelProperty, value);
                DataContext = SharedModel;
                NotifyProperty("SharedModel");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public StyleView() {
            InitializeComponent();
        }

        public void Model_Loaded() {
            ModelHelper<Style>.Update(SharedModel.Styles.RohrStyle, LoadStyle("RohrStyle"));
            // Region names are the registry keys and must match those in Unloading, or saved
            // styles are not found on the next load.
            ModelHelper<Style>.Update(SharedModel.Styles.DichtungStyle, LoadStyle("DichtungStyle"));
            ShowStyles();
        }

        /// <summary>
        /// Style raises no change events, so the fields are bound anew after the model changed them.
        /// </summary>
        private void ShowStyles() {
            Fields.DataContext = null;
            Fields.DataContext = SharedModel.Styles;
        }

        /// <summary>
        /// The host's texture choice when it set one, else a file picker.
        /// </summary>
        private void SelectTexture_Click(object sender, RoutedEventArgs e) {
            var style = (Style)((FrameworkElement)sender).Tag;
            string texture;
            if (SharedModel.SelectTexture != null) {
                texture = SharedModel.SelectTexture(style.Texture);
            } else {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Bilder (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp" };
                texture = dialog.ShowDialog() == true ? dialog.FileName : null;
            }

            if (string.IsNullOrEmpty(texture))
                return;

            style.Texture = texture;
            ShowStyles();
        }

        public void Unloading() {
            StoreStyle("RohrStyle", SharedModel.Styles.RohrStyle);
            StoreStyle("DichtungStyle", SharedModel.Styles.DichtungStyle);
        }

        /// <summary>
        /// Load and store share the path Daldazo\Styles\region, so change both together.
        /// </summary>
        private Style LoadStyle(string region) {
            using (RegistrySettings<Style> settings = new RegistrySettings<Style>(new string[] { "Daldazo", "Styles", region })) {
                return settings.Load();
            }
        }

        private void StoreStyle(string region, Style style) {
            using (RegistrySettings<Style> settings = new RegistrySettings<Style>(new string[] { "Daldazo", "Styles", region })) {
                settings.Save(style);
            }
        }

        private void NotifyProperty([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
