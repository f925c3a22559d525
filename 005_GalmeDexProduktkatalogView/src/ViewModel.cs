/*
 * Binding state for MainView: the navigation stack, the node on display, and the logo and
 * background images. Only LogoImage notifies from its own setter; BackgroundImage and ActiveNode
 * depend on callers invoking NotifyProperty after they assign them, as MainView does on the
 * dispatcher.
 */
using BrideBex.Daldazo.Produktkatalog.Client.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrideBex.Daldazo.Produktkatalog.Data;

namespace GalmeDex.Produktkatalog.View
{
    public class ViewModel : INotifyPropertyChanged
    {
        private System.Windows.Media.Imaging.BitmapImage logoImage = null;
        public System.Windows.Media.Imaging.BitmapImage LogoImage
        {
            get { return logoImage; }
            set
            {
                logoImage = value;
                NotifyProperty("LogoImage");
            }
        }

        public System.Windows.Media.Imaging.BitmapImage BackgroundImage { get; set; }

        /// <summary>
        /// Index 0 holds the root node, and the top holds the deepest selection made so far.
        /// </summary>
        public ObservableStack<FolderNode> Nodes { get; set; } = new ObservableStack<FolderNode>();

        public FolderNode ActiveNode { get; set; } = null;

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyProperty(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
