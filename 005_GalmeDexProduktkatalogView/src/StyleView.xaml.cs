using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalmeDex.Produktkatalog.Geometry;
using GalmeDex.Produktkatalog.Model;
using BrideBex.Common.GeometryHandler;
using BrideBex.Common.Model;
using BrideBex.Common.Settings;
using Style = BrideBex.Common.GeometryHandler.Style;

namespace GalmeDex.Produktkatalog.View
{
    /// <summary>
    /// Interaction logic for StyleView.xaml
    /// </summary>
    public partial class StyleView : UserControl, INotifyPropertyChanged
    {
        #region SharedModel

        public ProductModel SharedModel
        {
            get => (ProductModel)GetValue(SharedModelProperty);
            set
            {
                SetValue(SharedModelProperty, value);
                this.DataContext = SharedModel;
                NotifyProperty();
            }
        }

        /// <summary>
        /// Runs for every new value, also when set by a binding; it hooks the model's Loaded and
        /// Unloading so the common style is restored on load and written back before unload, and
        /// unhooks the model it replaces.
        /// </summary>
        public static readonly DependencyProperty SharedModelProperty =
            DependencyProperty.Register("SharedModel", typeof(ProductModel), MethodInfo.GetCurrentMethod().DeclaringType, new PropertyMetadata((obj, args) =>
            {
                if (obj is StyleView view)
                {
                    if (args.OldValue is ProductModel oldModel)
                    {
                        oldModel.Loaded -= view.Model_Loaded;
                        oldModel.Unloading -= view.Unloading;
                    }

                    if (view.SharedModel != null)
                    {
                        view.SharedModel.Loaded += view.Model_Loaded;
                        view.SharedModel.Unloading += view.Unloading;
                    }

                    view.NotifyProperty(nameof(SharedModel));
                }
            }));

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The region is nameof(...), the literal "CommonStyle"; renaming the property changes the
        /// registry key and earlier stored styles are no longer found.
        /// </summary>
        public void Model_Loaded()
        {
            // Load the information from the last time the style page was used.
            ModelHelper<Style>.Update(SharedModel.Styles.CommonStyle, LoadStyle(nameof(SharedModel.Styles.CommonStyle)));
            ShowStyles();
        }

        /// <summary>
        /// Style raises no change events, so the fields are bound anew after the model changed them.
        /// </summary>
        private void ShowStyles()
        {
            Fields.DataContext = null;
            Fields.DataContext = SharedModel.Styles;
        }

        /// <summary>
        /// The host's texture choice when it set one, else a file picker.
        /// </summary>
        private void SelectTexture_Click(object sender, RoutedEventArgs e)
        {
            var style = (Style)((FrameworkElement)sender).Tag;
            string texture;
            if (SharedModel.SelectTexture != null)
            {
                texture = SharedModel.SelectTexture(style.Texture);
            }
            else
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Bilder (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp" };
                texture = dialog.ShowDialog() == true ? dialog.FileName : null;
            }

            if (string.IsNullOrEmpty(texture))
            {
                return;
            }

            style.Texture = texture;
            ShowStyles();
        }

        public void Unloading()
        {
            // Save the information for the form, so every next time we will have the same information
            StoreStyle(nameof(SharedModel.Styles.CommonStyle), SharedModel.Styles.CommonStyle);
        }

        /// <summary>
        /// Load style from Windows-Registry for a specified form. This method crashes NemAll if it failes. 
        /// </summary>
        /// <param name="region">Region of form to be loaded.</param>
        /// <returns>Style from Windows-Registry. Default-Style if there is no entry yet.</returns>
        private Style LoadStyle(string region)
        {
            // The key path must match the one in StoreStyle exactly, otherwise a saved style is
            // never read back.
            using var settings = new RegistrySettings<Style>(new[] { "GalmeDex", @"PROducts for Engineers", "Styles", region });
            return settings.Load();
        }

        /// <summary>
        /// Method to create an entry in Windows-Registry for a specific styled form. This method crashes NemAll if it failes.
        /// </summary>
        /// <param name="region">Region of form to be stored</param>
        /// <param name="style">Style to be stored in Windows-Registry.</param>
        private void StoreStyle(string region, Style style)
        {
            using var settings = new RegistrySettings<Style>(new[] { "GalmeDex", @"PROducts for Engineers", "Styles", region });
            settings.Save(style);
        }

        private void NotifyProperty([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public StyleView()
        {
            InitializeComponent();
        }
    }
}
