/*
 * A control that receives a MediaViewModel through a dependency property and uses it as its own
 * DataContext. It raises PropertyChanged for MediaModel when the value changes.
 */
using BrideBex.Daldazo.Produktkatalog.Model;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GalmeDex.Produktkatalog.View
{
    public partial class MediaView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The owner type is the declaring type of the static initializer, which is MediaView. The
        /// callback notifies on every value change, including changes from bindings or styles that
        /// bypass the CLR setter.
        /// </summary>
        public static readonly DependencyProperty MediaModelProperty =
            DependencyProperty.Register(nameof(MediaModel), typeof(MediaViewModel), MethodBase.GetCurrentMethod()?.DeclaringType, new PropertyMetadata((obj, args) =>
            {
                if (obj is not MediaView mediaView)
                {
                    return;
                }

                mediaView.NotifyProperty(nameof(MediaModel));
            }));

        public MediaViewModel MediaModel
        {
            get { return (MediaViewModel)GetValue(MediaModelProperty); }
            set
            {
                this.SetValue(MediaModelProperty, value);
                // Only the CLR setter moves the DataContext; a value a binding writes through
                // SetValue does not change it.
                this.DataContext = MediaModel;
                this.NotifyProperty(nameof(MediaModel));
            }
        }

        public MediaView()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyProperty([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
