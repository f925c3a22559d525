/*
 * Keeps a pile of pending dialogs for one MainView and shows them one at a time. Each public Show
 * method builds a DialogModel, pushes it under the lock and tries to show one. ShowDialog pops a
 * dialog only after Init has run and while none is visible, then creates the view on the
 * dispatcher thread. When the view closes, the model's Closed callback runs and CloseDialog hides
 * the control and shows the next pending dialog.
 */
using System.Collections.Generic;
using System.Windows;
using GalmeDex.Produktkatalog.View.Dialog;

namespace GalmeDex.Produktkatalog.View.Dialog.Model;

public static class DialogExtensions
{
    /// <summary>
    /// A stack, so the newest pending dialog is shown first: queue A, then B, before Init, and Init
    /// shows B; closing B shows A.
    /// </summary>
    private static Stack<DialogModel> Dialogs { get; set; } = new();
    private static bool _isDialogVisible, _isInitialized;
    private static readonly object DialogLock = new();
    private static MainView _mainView;

    /// <summary>
    /// Dialogs requested before this call wait in the stack and are first shown from here.
    /// </summary>
    public static void Init(this MainView view)
    {
        _mainView = view;
        _isInitialized = true;
        ShowDialog();
    }

    /// <summary>
    /// Also reached through HideDialog, so hiding a dialog from code moves on to the next pending
    /// dialog too.
    /// </summary>
    private static void CloseDialog()
    {
        _isDialogVisible = false;
        _mainView?.HideDialogControl();
        ShowDialog();
    }

    private static void ShowDialog()
    {
        lock (DialogLock)
        {
            if (!_isInitialized)
                return;

            if (_isDialogVisible)
                return;

            if (Dialogs.Count == 0)
                return;

            // Marking the dialog visible inside the lock keeps a second caller from popping
            // another dialog before this one is on screen.
            var model = Dialogs.Pop();
            _isDialogVisible = true;

            // DialogView is a WPF control and must be created on the dispatcher thread. The lock
            // does not wait for it, so the dispatcher thread can take the lock meanwhile.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var view = new DialogView(model);

                view.Closed += () =>
                {
                    model.Closed?.Invoke();
                    CloseDialog();
                };

                _mainView?.ShowDialogControl(view);
            });
        }
    }

    /// <summary>
    /// The view argument is not used; dialogs go to the MainView passed to Init.
    /// </summary>
    public static void ShowInfoDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
    {
        ShowDialog(DialogModelType.INFO, title, description, ok: ok, cancel :cancel);
    }

    public static void ShowWarningDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
    {
        ShowDialog(DialogModelType.WARNING, title, description, ok: ok, cancel: cancel);
    }

    public static void ShowWarningDialogWithLink(this MainView view, string title, string description, string link, string linkTag, System.Action ok, System.Action cancel = null)
    {
        ShowDialog(DialogModelType.WARNING, title, description, link, linkTag, ok: ok, cancel :cancel);
    }

    public static void ShowErrorDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
    {
        ShowDialog(DialogModelType.ERROR, title, description, ok: ok, cancel :cancel);
    }

    public static void ShowFatalDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
    {
        ShowDialog(DialogModelType.FATAL, title, description, ok: ok, cancel: cancel);
    }

    public static void ShowSuccessDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
    {
        ShowDialog(DialogModelType.SUCCESS, title, description, ok: ok, cancel :cancel);
    }

    /// <summary>
    /// No callbacks are passed, so DialogView's ShowOk and ShowCancel are both false; HideDialog
    /// closes this dialog from code.
    /// </summary>
    public static void ShowBlockingDialog(this MainView view, string title, string description)
    {
        ShowDialog(DialogModelType.BLOCKING, title, description);
    }

    public static void HideDialog(this MainView view)
    {
        CloseDialog();
    }

    /// <summary>
    /// Link and linkTag keep their empty-string defaults for every type except the linked warning.
    /// </summary>
    private static void ShowDialog(DialogModelType type, string title, string description, string link = "", string linkTag = "", System.Action ok = null, System.Action cancel = null)
    {
        var dialogModel = new DialogModel(type)
        {
            Title = title,
            Description = description,
            Link = link,
            LinkTag = linkTag,
            OkPressed = ok,
            CancelPressed = cancel
        };

        lock (DialogLock)
        {
            Dialogs.Push(dialogModel);
        }
        ShowDialog();
    }
}
