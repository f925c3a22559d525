/*
 * Code-behind for an information control that exposes the running assembly's version for binding
 * and opens external targets with the shell's default handler. A target comes either from the Tag
 * string of a clicked image or from a hyperlink's navigation request.
 */
using GalmeDex.Produktkatalog.Model;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace GalmeDex.Produktkatalog.View
{
    public partial class ImpressumView : UserControl, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyProperty([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The version is read once when the control is built, and no change notification is ever
        /// raised for it.
        /// </summary>
        public Version CurrentVersion { get; private set; } = Assembly.GetExecutingAssembly().GetName().Version;
        public ImpressumView()
        {
            this.InitializeComponent();
        }

        private void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var img = sender as System.Windows.Controls.Image;
            if (img == null) return;
            // The target is the image's Tag; when the Tag is missing, not a string, or blank, the
            // click has no effect.
            var uri = img.Tag as string;
            if (string.IsNullOrWhiteSpace(uri)) return;
            // UseShellExecute makes the shell open the target with its default handler instead of
            // starting it as an executable file.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            // Marking the request handled stops WPF from trying to navigate the hosting element
            // itself.
            e.Handled = true;
        }
    }
}
