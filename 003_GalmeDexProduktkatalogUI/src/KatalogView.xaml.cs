/*
 * Hosts a ViewWrapper in the palette and passes host configuration on to its MainView. The
 * constructor sets up assembly resolution, loads the markup, creates the wrapper, wires the dialog
 * bar buttons and subscribes to the welcome view's FormSubmitted. The Set* methods only store
 * values in fields, and SetIsLoaded(true) later copies them into MainView. DeleteMe tears
 * everything down on the UI dispatcher.
 */
using System;
using System.ComponentModel;
using AllplanWpfControls;
using GalmeDex.Produktkatalog.View;
using GalmeDex.Produktkatalog.Model;
using WpfGuiHelpers;
using System.Windows;
using GalmeDex.Produktkatalog.UI.Properties;

namespace GalmeDex.Produktkatalog.UI
{
    public partial class KatalogView : AllplanPaletteContentBase, INotifyPropertyChanged
    {
        public event Action ApplyRequest;
        public event Action CancelRequest;

        private readonly AssemblyHelper AssemblyHelper;

        private readonly ViewWrapper ViewWrapper;

        public MainView ViewModel => ViewWrapper.MainView;

        private string _scanPath;
        private object _initObject;
        private string _country = string.Empty;
        private string _version = string.Empty;

        public KatalogView()
        {
            // add this here since image that comes different path caused exception
            this.AssemblyHelper = new AssemblyHelper();
            // Runs before InitializeComponent, so the resolve handler is already attached when the
            // markup loads.
            this.AssemblyHelper.ResolveAssemblies();

            InitializeComponent();
            // InitView reads ViewModel through this wrapper, so the wrapper must exist before
            // InitView is called.
            ViewWrapper = new ViewWrapper();

            // Loaded fires again when the palette is shown again; the wrapper is still in the panel then.
            Loaded += (sender, e) =>
            {
                if (!insertInto.Children.Contains(ViewWrapper))
                {
                    insertInto.Children.Add(ViewWrapper);
                }
            };

            InitAllplanView();
            InitView();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null name tells WPF bindings that all properties changed.
        /// </summary>
        public void NotifyPropertyChanged(String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _ = MessageBox.Show("Hello world!");
        }

        public void DeleteMe()
        {
            // Runs synchronously on the UI thread, so callers on other threads are supported. The
            // wrapper is disposed before the base control.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (this.ViewModel.GetWelcomeView() != null)
                {
                    // Removing a handler that WelcomeView_FormSubmitted has already removed does
                    // nothing.
                    this.ViewModel.GetWelcomeView().FormSubmitted -= WelcomeView_FormSubmitted;
                }
 
                this.AssemblyHelper.UnRegister();
                if (this.ViewWrapper != null)
                {
                    this.ViewWrapper.Dispose();
                }
                base.Dispose();
            });
        }

        public void SetScanPath(string path)
        {
            this._scanPath = path;
        }

        public void SetAllplanVersion(string version)
        {
            this._version = version;
        }

        public void SetCountry(string country)
        {
            this._country = country;
        }

        public void SetOfficeStdPath(string path)
        {
            // A null path keeps the previously stored value.
            if (path == null)
            {
                return;
            }

            BuroInformationModel.StdPath = path;
        }

        private void InitView()
        {
            ViewModel.GetWelcomeView().FormSubmitted += WelcomeView_FormSubmitted;
        }

        private void WelcomeView_FormSubmitted(object sender, EventArgs e)
        {
            // The handler removes itself, so the view switch happens only once per subscription.
            ViewModel.GetWelcomeView().FormSubmitted -= WelcomeView_FormSubmitted;
            SetVisibleView();
        }

        /// <summary>
        /// False does nothing. True pushes the stored fields, so the setters and TextureFunction
        /// must be assigned first, and later setter calls do not reach MainView.
        /// </summary>
        public void SetIsLoaded(bool isLoaded)
        {
            if (!isLoaded)
            {
                return;
            }

            ViewWrapper.MainView.ScanPath = _scanPath;
            ViewWrapper.MainView.Country = _country;
            ViewWrapper.MainView.Version = _version;
            ViewWrapper.MainView.WpfInitObject = _initObject;
            ViewWrapper.MainView.SelectTexture = this.TextureFunction;

            SetVisibleView();
        }

        private void SetVisibleView()
        {
            // IsFirstRun defaults to true. On the first run the flag is saved as false and the
            // main view stays hidden. The welcome form's submission then calls this again, and the
            // main view shows.
            if (GalmeDex.Produktkatalog.UI.Properties.Settings.Default.IsFirstRun)
            {
                GalmeDex.Produktkatalog.UI.Properties.Settings.Default.IsFirstRun = false;
                GalmeDex.Produktkatalog.UI.Properties.Settings.Default.Save();
                return;
            }

            // ToShowMainView comes first: SetIsLoaded restores the stored styles only once it is set.
            this.ViewWrapper.MainView.ToShowMainView = true;
            this.ViewWrapper.MainView.SetIsLoaded(isLoaded: true);
        }
  
        public override string GuiObjectCodeName
        {
          get
          {
            // GetType returns the runtime type even when called through base, so a subclass
            // reports its own name.
            return base.GetType().AssemblyQualifiedName;
          }
        }

        private void InitAllplanView()
        {
            HasSearchSupport = false;
            IsBreadcrumbForbidden = true;
            // With no subscriber, the clicks do nothing.
            m_AllplanPaletteDialogbar[AllplanStandardDialogBar.SDBButtonType.btnCancel].Click += (s, args) => CancelRequest?.Invoke();
            m_AllplanPaletteDialogbar[AllplanStandardDialogBar.SDBButtonType.btnOk].Click += (s, args) => ApplyRequest?.Invoke();
        }

        public void SetInitObject(object initObject)
        {
            _initObject = initObject;
        }

        /// <summary>
        /// Read only when SetIsLoaded(true) runs, so reassigning it later does not update MainView.
        /// </summary>
        public Func<string, string> TextureFunction { get; set; }

        public bool GoBack()
        {
            // Always reports that no back navigation was handled.
            return false;
        }
    }
}
