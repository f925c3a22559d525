/*
 * Hosts the markup-declared MainView named view, exposes it as MainView, and disposes it when the
 * wrapper is disposed if it is not null.
 */
using System;
using System.Windows.Controls;

namespace GalmeDex.Produktkatalog.UI
{
  /// <summary>
  /// Interaction logic for ViewWrapper.xaml
  /// </summary>
    public partial class ViewWrapper : UserControl, IDisposable
  {
        public GalmeDex.Produktkatalog.View.MainView MainView => view;

    public ViewWrapper()
    {
      InitializeComponent();
    }

        public void Dispose()
        {
            if (view != null)
            {
                view.Dispose();
            }
        }
  }
}
