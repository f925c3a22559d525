/*
 * Code-behind of the dialog control: it takes a DialogModel and shows the OK and cancel buttons
 * only for the callbacks the model supplies. A click runs the chosen callback, then raises Closed
 * so the owner can remove the dialog.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GalmeDex.Produktkatalog.View.Dialog.Model;

namespace GalmeDex.Produktkatalog.View.Dialog;

/// <summary>
/// Interaction logic for DialogView.xaml
/// </summary>
public partial class DialogView : UserControl
{
    public DialogModel Model
    {
        get;
        set;
    }

    public event Action Closed;

    public bool ShowCancel
    {
        get;
        set;
    } = true;
    public bool ShowOk
    {
        get;
        set;
    } = true;

    public DialogView(DialogModel model)
    {
        if (model == null) throw
                new ArgumentNullException(nameof(model));

        Model = model;
        ShowCancel = Model.CancelPressed != null;
        ShowOk = Model.OkPressed != null;
        // Both flags are set before the markup loads, since they raise no change notification.
        InitializeComponent();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        Model.OkPressed?.Invoke();
        Closed?.Invoke();
    }

    private void Abort_Click(object sender, RoutedEventArgs e)
    {
        Model.CancelPressed?.Invoke();
        Closed?.Invoke();
    }

    private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
        {
            UseShellExecute = true
        });
        // Marks the navigation handled once the shell's default handler has been asked to open the
        // link.
        e.Handled = true;
    }
}
