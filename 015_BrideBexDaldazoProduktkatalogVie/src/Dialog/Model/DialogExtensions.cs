/*
 * Queues dialog requests and shows them one at a time in the MainView. Each Show*Dialog call
 * builds a DialogModel, pushes it on a shared stack under DialogLock and tries to show one;
 * nothing is shown until Init supplies the view. Because the queue is a stack, the most recently
 * added waiting dialog is shown next. When a view raises Closed, the model's Closed callback runs,
 * the control is hidden and the next waiting dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Effects;

namespace BrideBex.Daldazo.Produktkatalog.View.Dialog.Model
{
	public static class DialogExtensions
	{
		private static Stack<DialogModel> Dialogs { get; set; } = new Stack<DialogModel>();
		private static readonly object DialogLock = new object();


		/// <summary>
		/// True from the moment a model is popped until CloseDialog runs, so only one dialog is
		/// shown at a time.
		/// </summary>
		private static bool _isDialogVisible = false;
		private static bool _isInitialized = false;
		private static MainView _mainView = null;

		/// <summary>
		/// Requests made before Init stay on the stack; the ShowDialog call here shows the top one.
		/// </summary>
		public static void Init(this MainView view)
		{
			_mainView = view;
			_isInitialized = true;

			ShowDialog();
		}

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

				DialogModel model = Dialogs.Pop();
				_isDialogVisible = true;

				// The view is created on the UI thread because WPF controls belong to the thread
				// that made them. The lock does not wait for it, so the UI thread can take the lock
				// meanwhile.
				System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
				{
					DialogView view = new DialogView(model);
					view.Closed += () =>
					{
						model.Closed?.Invoke();
						CloseDialog();
					};
					_mainView?.ShowDialogControl(view);
				});
			}
		}


		public static void ShowInfoDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
		{
			ShowDialog(DialogModelType.INFO, title, description, ok, cancel);
		}

		public static void ShowWarningDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
		{
			ShowDialog(DialogModelType.WARNING, title, description, ok, cancel);
		}

		public static void ShowErrorDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
		{
			ShowDialog(DialogModelType.ERROR, title, description, ok, cancel);
		}

		public static void ShowFatalDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
		{
			ShowDialog(DialogModelType.FATAL, title, description, ok, cancel);
		}

		public static void ShowSuccessDialog(this MainView view, string title, string description, System.Action ok, System.Action cancel = null)
		{
			ShowDialog(DialogModelType.SUCCESS, title, description, ok, cancel);
		}

		/// <summary>
		/// No callbacks are passed, so ShowOk and ShowCancel both end up false.
		/// </summary>
		public static void ShowBlockingDialog(this MainView view, string title, string description)
		{
			ShowDialog(DialogModelType.BLOCKING, title, description);
		}

		/// <summary>
		/// Hides the current dialog without running its callbacks or Closed, then shows the next
		/// waiting one.
		/// </summary>
		public static void HideDialog(this MainView view)
		{
			CloseDialog();
		}


		//
		// private methods
		//
		private static void ShowDialog(DialogModelType type, string title, string description, System.Action ok = null, System.Action cancel = null)
		{
			DialogModel model = new DialogModel(type)
			{
				Title = title,
				Description = description,
				OkPressed = ok,
				CancelPressed = cancel,
			};

			lock (DialogLock)
			{
				Dialogs.Push(model);
			}
			ShowDialog();
		}
	}

}
