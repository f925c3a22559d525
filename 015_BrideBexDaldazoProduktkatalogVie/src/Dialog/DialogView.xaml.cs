/*
 * Shows one DialogModel as a WPF control whose ok and cancel handlers run the model's matching
 * callback and then raise Closed. ShowOk and ShowCancel are set from whether each callback exists.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace BrideBex.Daldazo.Produktkatalog.View.Dialog
{
	using Dialog.Model;

	/// <summary>
	/// Interaction logic for DialogView.xaml
	/// </summary>
	public partial class DialogView : UserControl
	{
		public DialogModel Model { get; set; }

		public event Action Closed;

		public bool ShowCancel { get; set; } = true;

		public bool ShowOk { get; set; } = true;

		public DialogView(DialogModel model)
		{
			if (model == null)
				throw new ArgumentNullException(nameof(model));

			Model = model;
			
			// A null callback turns its flag off; an info dialog given only ok gets ShowCancel
			// false.
			ShowCancel = Model.CancelPressed != null;
			ShowOk = Model.OkPressed != null;

			InitializeComponent();
		}


		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			Model.OkPressed?.Invoke();
			// Closed is raised after either button even when its callback is null.
			this.Closed?.Invoke();
		}

		private void Abort_Click(object sender, RoutedEventArgs e)
		{
			Model.CancelPressed?.Invoke();
			this.Closed?.Invoke();
		}

	}
}
