/*
 * Hosts the catalog's main view in a palette panel. The constructor resolves assemblies, loads the
 * XAML, creates a ViewWrapper that joins the insertInto panel on Loaded, and wires the dialog bar
 * buttons to ApplyRequest and CancelRequest. SetScanPath and SetInitObject only store their
 * values. SetIsLoaded(true) then pushes those values, together with TextureFunction, into the
 * wrapped MainView, so the setters must run before it. DeleteMe tears everything down on the UI
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AllplanWpfControls;
using BrideBex.Daldazo.Produktkatalog.View;
using GalmeDex.Produktkatalog.UI;
using WpfGuiHelpers;

namespace BrideBex.Daldazo.Produktkatalog.UI
{
    /// <summary>
    /// Interaction logic for KatalogView.xaml
    /// </summary>
    public partial class KatalogView : AllplanPaletteContentBase, System.ComponentModel.INotifyPropertyChanged
    {
        #region "Varaiblen GLOBAL"
        private readonly AssemblyHelper AssemblyHelper;

    
        private readonly ViewWrapper ViewWrapper;

        #endregion End

      

        /// <summary>
        /// Read-only pass-through to the MainView held by the wrapper; the panel keeps no view
        /// model of its own.
        /// </summary>
        public MainView ViewModel
        {
            get
            {
                return this.ViewWrapper.MainView;
            }
        }

       
        private string _scanPath;
        private object _initObject;
        public event Action ApplyRequest;
        public event Action CancelRequest;

      
        public KatalogView()
        {
            // This runs before InitializeComponent, so whatever resolution it sets up is in place
            // while the XAML loads; DeleteMe undoes it with UnRegister.
            this.AssemblyHelper = new AssemblyHelper();
            this.AssemblyHelper.ResolveAssemblies();

            InitializeComponent();



            ViewWrapper = new ViewWrapper();
            // The wrapper joins the visual tree only once the panel has loaded. Loaded fires again
            // when the panel is shown again, with the wrapper still in it.
            Loaded += (object sender, RoutedEventArgs e) =>
            {
                if (!insertInto.Children.Contains(this.ViewWrapper))
                    insertInto.Children.Add(this.ViewWrapper);
            };

            InitAllplanView();
            InitView();
            
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null name is passed through unchanged, which WPF bindings treat as all properties
        /// having changed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName = null)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Hello world!");
        }

       
        /// <summary>
        /// Invoke runs the teardown on the application dispatcher and blocks until it finishes. The
        /// order is: unregister assembly resolution, dispose the wrapper and its MainView, then
        /// dispose this panel.
        /// </summary>
        public void DeleteMe()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.AssemblyHelper.UnRegister();

                if (this.ViewWrapper != null)
                {
                    this.ViewWrapper.Dispose();
                }

                this.Dispose();
            });
        }

        public void SetScanPath(string path)
        {
            _scanPath = path;
        }

        void InitView()
        {
        }

        /// <summary>
        /// A false value does nothing. A true value copies the stored values onto MainView before
        /// forwarding the flag, so MainView already has them when it learns it is loaded. A later
        /// SetScanPath reaches MainView only through another SetIsLoaded(true).
        /// </summary>
        public void SetIsLoaded(bool isLoaded)
        {
            if (!isLoaded) return;
            this.ViewWrapper.MainView.ScanPath = _scanPath;
            this.ViewWrapper.MainView.WpfInitObject = _initObject;
            this.ViewWrapper.MainView.SelectTexture = TextureFunction;
            this.ViewWrapper.MainView.SetIsLoaded(isLoaded);
            
        }

        /// <summary>
        /// Uses the runtime type, so a subclass reports its own assembly-qualified name.
        /// </summary>
        public override string GuiObjectCodeName
        {
            get
            {
                return GetType().AssemblyQualifiedName;
            }
        }

       

        void InitAllplanView()
        {
            HasSearchSupport = false;
            IsBreadcrumbForbidden = true;

            // The ?. operator means a click does nothing when no handler is subscribed.
            m_AllplanPaletteDialogbar[AllplanStandardDialogBar.SDBButtonType.OKCancel].Click += (object s, RoutedEventArgs args) => CancelRequest?.Invoke();
            m_AllplanPaletteDialogbar[AllplanStandardDialogBar.SDBButtonType.OK].Click += (object s, RoutedEventArgs args) => ApplyRequest?.Invoke();
        }

        public void SetInitObject(object initObject)
        {
            _initObject = initObject;
        }

        /// <summary>
        /// Handed to MainView as SelectTexture in SetIsLoaded; it is null if never set.
        /// </summary>
        public Func<string, string> TextureFunction { get; set; }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool GoBack()
        {
            return false;
        }

      
    }
}
