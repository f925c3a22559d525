/*
 * Follows the same pattern for a MediaViewModel. MediaModel is a dependency property whose change
 * callback raises PropertyChanged, and assigning it in code also makes the model the control's
 * DataContext, so the XAML binds straight to it.
 */
using BrideBex.Daldazo.Produktkatalog.Model;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrideBex.Daldazo.Produktkatalog.View
{
    public partial class MediaView : UserControl, INotifyPropertyChanged
    {
        public MediaViewModel MediaModel
        {
            get => (MediaViewModel)GetValue(MediaModelProperty);
            // Only assignments made in code pass through here. A binding on MediaModel updates the
            // value and fires the change callback, but DataContext stays as it was.
            set
            {
                SetValue(MediaModelProperty, value);
                this.DataContext = this.MediaModel;
                this.NotifyProperty(nameof(MediaModel));
            }
        }

        public static readonly DependencyProperty MediaModelProperty =
            DependencyProperty.Register(
                nameof(MediaModel),
                typeof(MediaViewModel),
                System.Reflection.MethodBase.GetCurrentMethod().DeclaringType,
                new PropertyMetadata((obj, args) =>
                {
                    // WPF calls this only when the stored value actually changes, so assigning the
                    // same model again raises no notification here.
                    if (obj is not MediaView view) return;

                    view.NotifyProperty(nameof(MediaModel));
                })
            );

        public MediaView()
        {
            this.InitializeComponent();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyProperty([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
