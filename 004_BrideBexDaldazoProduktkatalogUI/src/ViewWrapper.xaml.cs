/*
 * Holds the MainView declared in its XAML as the field view and exposes it through MainView.
 * Dispose passes disposal on to that view when it is not null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrideBex.Daldazo.Produktkatalog.UI
{
    /// <summary>
    /// Interaction logic for ViewWrapper.xaml
    /// </summary>
    public partial class ViewWrapper : UserControl, IDisposable
    {
        public Produktkatalog.View.MainView MainView
        {
            get { return this.view; }
        }

        public ViewWrapper()
        {
            this.InitializeComponent();
        }

        public void Dispose()
        {
            if (this.view != null)
            {
                this.view.Dispose();
            }
        }
    }
}
