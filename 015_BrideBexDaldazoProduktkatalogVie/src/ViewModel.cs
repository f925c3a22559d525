/*
 * Holds the state that MainView's XAML binds to: the chain of folder levels, the active level, and
 * the logo and background images.
 */
using System.Windows.Media.Imaging;
using BrideBex.Daldazo.Produktkatalog.Client.Models;

namespace BrideBex.Daldazo.Produktkatalog.View;

using System.ComponentModel;

public class ViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// These images raise no notification on their own. Callers assign them and then call
    /// NotifyProperty, as MainView does on the dispatcher.
    /// </summary>
    public BitmapImage LogoImage { get; set; }
    public BitmapImage BackgroundImage { get; set; }
    public event PropertyChangedEventHandler PropertyChanged;
    public void NotifyProperty(string propertyName)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    public ObservableStack<FolderNode> Nodes { get; set; } = new();
    public FolderNode ActiveNode { get; set; } = null;
}
