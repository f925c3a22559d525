/*
 * Hosts the imprint page and opens the links behind its images. Releasing the left mouse button
 * over an Image whose Tag holds a non-blank string passes that string to the shell, so the
 * system's default handler opens it.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrideBex.Daldazo.Produktkatalog.View;

/// <summary>
///     Interaktionslogik für ImpressumView.xaml
/// </summary>
public partial class ImpressumView : UserControl, INotifyPropertyChanged
{
    public ImpressumView()
    {
        this.InitializeComponent();
    }

    private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (sender is not Image img) return;

        // A Tag that is not a string gives null here and is ignored like a blank one.
        string url = img.Tag as string;
        if (string.IsNullOrWhiteSpace(url)) return;

        Process.Start(new ProcessStartInfo(url)
        {
            UseShellExecute = true
        });
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyProperty([CallerMemberName] string propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
