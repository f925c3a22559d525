/*
 * Hosts the product catalogue UI. It fetches a tree of folder nodes from a data client, keeps the
 * path the user has chosen as a stack in ViewModel.Nodes, and loads geometry once a node without
 * options is reached. SetIsLoaded starts a session once ScanPath is set: it checks for a plugin
 * update and fetches the root node filtered by Country. Each ComboBox selection then runs Navigate
 * on the thread pool, which fetches the next node and replaces everything above the changed node
 * with it. Geometry changes go out through the ResetGeometry and GenerateGeometry events.
 */
using BrideBex.Daldazo.Produktkatalog.Client.Models;
using GalmeDex.Produktkatalog.Model;
using GalmeDex.Produktkatalog.View.Dialog;
using GalmeDex.Produktkatalog.View.Dialog.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Net.Http;
using System.Text;
using System.Reflection;
using BrideBex.VersionControl.V3.Client;
using System.Collections;
using BrideBex.Common.Terms;
using AllplanWpfControls.AllplanRefPointButton;
using BrideBex.Daldazo.Produktkatalog.Data;

namespace GalmeDex.Produktkatalog.View
{
    /// <summary>
    /// Interaktionslogik für MainView.xaml
    /// </summary>
    public partial class MainView : UserControl, IDisposable, INotifyPropertyChanged
    {
        private const string DecompilerMessage = "Dear hacker:"
                   + "If you're reading this, you've successfully decompiled the plugin. "
                   + "Achievement unlocked. "
                   + "The treasure you're looking for is just Allplan geometry. "
                   + "Please consider using your powers for something more exciting.";
        public ViewModel ViewModel { get; set; } = new ViewModel();
        /// <summary>
        /// SetIsLoaded does nothing while this is empty, so it has to be set before the control
        /// reports being loaded; it is also handed to the data client.
        /// </summary>
        public string ScanPath { get; set; } = string.Empty;
        /// <summary>
        /// GetCountryNode compares this with each root option's Display text after lower-casing
        /// both, and records it on UserData.
        /// </summary>
        public string Country { get; set; } = string.Empty;

        /// <summary>
        /// Passed to CheckPluginUpdate as the host version string when a session starts.
        /// </summary>
        public string Version { get; set; } = string.Empty;

        public static MainView Instance;

        private IDataClient _dataClient;
        private PluginManagerClient pluginManagerClient;

        private bool _toShowMainView = false;
        /// <summary>
        /// Raises PropertyChanged only on an actual change. SetIsLoaded finishes setting up
        /// ProduktModel only while this is true.
        /// </summary>
        public bool ToShowMainView
        {
            get => _toShowMainView;
            set
            {
                if (_toShowMainView != value)
                {
                    _toShowMainView = value;
                    NotifyProperty(nameof(ToShowMainView));
                }
            }
        }

        public ProductModel ProduktModel { get; set; } = new ProductModel();
        /// <summary>
        /// Compared with the latest published release in CheckPluginUpdate to decide whether an
        /// update dialog is shown.
        /// </summary>
        private Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
        private ReleaseTag releaseTag = ReleaseTag.Production;

        /// <summary>
        /// Set from a background task out of the latest version's flag. When it is true the update
        /// dialog gets no cancel action and the download dialog is left open.
        /// </summary>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Because the main dialog is embedded in a custom view with extra fields
        /// we need to expose some stuff through this inner class.
        /// </summary>
        ///
        public object WpfInitObject
        {
            set
            {
                // Write-only; the value goes straight into ProduktModel, and this class never
                // reads it back.
                ProduktModel.WpfInitObject = value;
            }
        }

        public event Action ResetGeometry;
        public event Action GenerateGeometry;
        public event Action ClosePlugin;

        /// <summary>
        /// if this delegate is set, the geometry model uses it
        /// to select custom textures - otherwise it goes for a default
        /// file picker dialog.
        /// </summary>
        public Func<string, string> SelectTexture
        {
            get
            {
                return ProduktModel.SelectTexture;
            }

            set
            {
                // Setting a delegate raises GenerateGeometry at once, so the host rebuilds
                // geometry with the new texture selector.
                ProduktModel.SelectTexture = value;
                GenerateGeometry?.Invoke();
            }
        }

        /// <summary>
        /// Raised on a thread-pool thread with the catalogue title, so a handler that touches UI
        /// has to marshal to the dispatcher itself.
        /// </summary>
        public event Action<string> TitleChanged;

        // This method prevents the compiler from optimizing the above const.
        private string KeepForDecompiler(string token, string message) {
            GC.KeepAlive(message);
            return token;
        }

        /// <summary>
        /// Dispose calls this without awaiting it, so the POST can still be running after Dispose
        /// returns. A failure is dropped, as nothing may reach the dispatcher while the host closes.
        /// </summary>
        private async void SendCollectedUsageData()
        {
            try
            {
                // Building a fresh BuroInformationModel and reading it from file before
                // serialising means the payload carries the file's content at the time of sending.
                UserData.BuroInfo = new BuroInformationModel();
                await UserData.BuroInfo.ReadBuroInformationFromFile();

                using (HttpClient client = new HttpClient())
                {
                    // Daten in JSON-Format umwandeln
                    string userDataJson = UserData.SerializeObject(Assembly.GetExecutingAssembly().GetName().Version.ToString());

                    // Erstelle den Request mit JSON-Daten
                    StringContent content = new StringContent(userDataJson, Encoding.UTF8, "application/json");

                    // Anfrage senden (asynchron)
                    HttpResponseMessage response = await client.PostAsync(Environment.GetEnvironmentVariable("PRODUCT_USAGE_URL") ?? "https://api.catalog-service.example/v1/product-usage", content);

                    string result = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loading starts only when isLoaded is true and ScanPath is not empty; both early returns
        /// leave the view unchanged. Each call that passes them creates a new data client and
        /// empties the node stack, so a repeated call restarts navigation at the root.
        /// </summary>
        public void SetIsLoaded(bool isLoaded)
        {
            if (!isLoaded)
            {
                return;
            }

            if (string.IsNullOrEmpty(ScanPath))
            {
                return;
            }

            // The update check runs in its own background task and does not hold up the catalogue
            // fetch below.
            CheckPluginUpdate(Version);
            _dataClient = new DataClient("4", KeepForDecompiler("<data-client-token>", DecompilerMessage), ScanPath);
            ViewModel.Nodes.Clear();

            // The catalogue is fetched on the thread pool, so every ViewModel change inside goes
            // through the dispatcher. The ToShowMainView block below runs without waiting for this
            // task; a failure is shown in an error dialog.
            Task.Run(async () =>
            {
                await _dataClient.Initialize();

                var initialData = await _dataClient.GetInitialData();

                // A null result or a null Title ends the task quietly with an empty stack. An
                // empty Title continues but raises no TitleChanged.
                if (initialData == null)
                {
                    return;
                }

                if (initialData.Title == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(initialData.Title))
                {
                    TitleChanged?.Invoke(initialData.Title);
                }

                // The root node's options are treated as country entries. GetCountryNode reduces
                // them to one node for Country, and a null result leaves the stack empty.
                var countriesNode = await GetCountryNode(initialData.Node.Options);
                if (countriesNode == null)
                {
                    return;
                }

                initialData.Node = countriesNode;

                // PushNode marshals to the dispatcher because this code runs on a pool thread.
                PushNode(initialData.Node);

                // logo
                if (!string.IsNullOrEmpty(initialData.Logo))
                {
                    // The image is downloaded on the pool thread; only the assignment and the
                    // notification are marshalled to the dispatcher.
                    var logo = await _dataClient.GetImage(initialData.Logo);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.LogoImage = logo;
                        ViewModel.NotifyProperty(nameof(ViewModel.LogoImage));
                    });
                }
                if (!string.IsNullOrEmpty(initialData.Background))
                {
                    var background = await _dataClient.GetImage(initialData.Background);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // BackgroundImage is a plain auto-property, so this explicit
                        // NotifyProperty is what updates its bindings.
                        ViewModel.BackgroundImage = background;
                        ViewModel.NotifyProperty(nameof(ViewModel.BackgroundImage));
                    });
                }
            }).ContinueWith(task => this.ShowErrorDialog("Fehler", task.Exception.InnerException.Message, () => { }), TaskContinuationOptions.OnlyOnFaulted);

            // This runs as soon as the task has been queued, normally before any catalogue data
            // has arrived.
            if (!ToShowMainView)
                return;

            ProduktModel.SelectTexture = SelectTexture;
            NotifyProperty(nameof(ProduktModel));
            // Loaded is raised only on the ToShowMainView path, after ProduktModel's change
            // notification.
            ProduktModel.Loaded?.Invoke();
        }

        /// <summary>
        /// Walks every option, fetching the node whose Display matches Country and the node
        /// labelled "all", each with its own request. With no country match the "all" node is
        /// returned on its own, or null if there is none. With both found, the "all" options are
        /// appended through Union, which drops duplicates by the option type's equality. Example:
        /// options DE, AT and all with Country "de" give the DE node with DE's options followed by
        /// those of all. When Country is itself "all", the first branch matches that option and no
        /// union takes place.
        /// </summary>
        private async Task<FolderNode> GetCountryNode(IEnumerable<Option> options)
        {
            // Recorded on the static UserData, so the usage data sent on Dispose carries it.
            UserData.AllplanCountryCode = Country;
            bool found = false;

            FolderNode folderNode = null;
            FolderNode allCountriesNode = null;
            foreach (var option in options)
            {
                if (option.Display.ToLower() == Country.ToLower())
                {
                    // If more than one option matches Country, the node fetched last is kept.
                    folderNode = await _dataClient.GetNode(option.Id.ToString());
                    found = true;
                }
                else if (option.Display.ToLower() == "all")
                {
                    allCountriesNode = await _dataClient.GetNode(option.Id.ToString());
                }
            }

            if (!found && allCountriesNode != null)
            {
                return allCountriesNode;
            }
            else if (!found)
            {
                return null;
            }

            if (allCountriesNode != null)
            {
                folderNode.Options = folderNode.Options.Union(allCountriesNode.Options);
            }

            return folderNode;
        }

        /// <summary>
        /// Dispatcher.Invoke runs synchronously, and inline when already on the UI thread, as it is
        /// from Navigate. Adding and then reading Peek makes ActiveNode the node just added.
        /// ActiveNode has no notifying setter, so the explicit NotifyProperty updates its bindings.
        /// </summary>
        private void PushNode(FolderNode node)
        {
            Application.Current.Dispatcher.Invoke(() =>
           {
               ViewModel.Nodes.Add(node);
               ViewModel.ActiveNode = ViewModel.Nodes.Peek();
               ViewModel.NotifyProperty(nameof(ViewModel.ActiveNode));
           });
        }

        /// <summary>
        /// Returns the Display text of the chosen option at a stack depth, where 0 is the root. An
        /// index past the top, a node without SelectedOption, or a SelectedOption that matches no
        /// option Id all throw IndexOutOfRangeException.
        /// </summary>
        private string GetSelection(int index)
        {
            if (index >= ViewModel.Nodes.Count)
            {
                throw new IndexOutOfRangeException("index not present");
            }

            var node = ViewModel.Nodes.ElementAt(index);
            if (node.SelectedOption == null)
            {
                throw new IndexOutOfRangeException("No selection has been made");
            }

            var option = node.Options.FirstOrDefault(x => node.SelectedOption.Equals(x.Id));
            if (option == null)
            {
                throw new IndexOutOfRangeException("No selection has been made");
            }

            return option.Display;
        }

        public WelcomeView GetWelcomeView()
        {
            return this.WelcomeView;
        }

        public MainView()
        {
            // The static UserData is replaced on every construction, so data collected under an
            // earlier instance is dropped.
            UserData = new UserDataModel();
            InitializeComponent();
            this.DataContext = this;
            GlobalEventHandler.RegisterEvents();
            // Init points the dialog helpers at this control; FrameworkElement_OnLoaded does the
            // same again once the control is loaded.
            DialogExtensions.Init(this);
            // The terms check starts during construction and runs on a pool thread.
            CheckAGB();
        }

        public void Dispose()
        {
            SendCollectedUsageData();
            GlobalEventHandler.Unregister();
            ProduktModel.Unloading?.Invoke();
        }

        /// <summary>
        /// Only one dialog is shown at a time: setting Content replaces any current dialog, and
        /// HideDialogControl clears it and collapses the overlay.
        /// </summary>
        public void ShowDialogControl(DialogView view)
        {
            DialogHost.Content = view;
            DialogOverlay.Visibility = System.Windows.Visibility.Visible;
        }

        public void HideDialogControl()
        {
            DialogHost.Content = null;
            DialogOverlay.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on a pool thread. Example: with the stack root, A, B and the selection on A
        /// changed, B is popped and the fetched node is pushed, giving root, A, A'. The first guard
        /// skips the network fetch when a later navigation has already removed currentNode from the
        /// stack.
        /// </summary>
        private async Task Navigate(FolderNode currentNode)
        {
            var currentNodeId = currentNode.Guid;
            if (Application.Current.Dispatcher.Invoke(() => ViewModel.Nodes.Any(x => x.Guid.Equals(currentNodeId))) == false)
            {
                return;
            }

            // SelectedOption is used as the id of the next node. An exception here ends the
            // navigation before the stack changes.
            var nextNode = await _dataClient.GetNode(currentNode.SelectedOption.ToString());
            try
            {
                // A node without an image of its own takes its parent's. A failed download is
                // ignored, and the node keeps the BitmapImage it had after the fetch.
                if (!string.IsNullOrEmpty(nextNode.Image))
                {
                    nextNode.BitmapImage = await _dataClient.GetImage(nextNode.Image);
                }
                else
                {
                    nextNode.BitmapImage = currentNode.BitmapImage;
                }
            }
            catch (Exception ex)
            {

            }

            try
            {
                // The shared logo changes only when the next node names its own; otherwise the
                // previous logo stays.
                if (!string.IsNullOrEmpty(nextNode.Logo))
                {
                    var logo = await _dataClient.GetImage(nextNode.Logo);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.LogoImage = logo;
                        ViewModel.NotifyProperty(nameof(ViewModel.LogoImage));
                    });
                }
            }
            catch (Exception ex)
            {
            }

            // A node without info text takes its parent's, so the text carries down the path.
            if (string.IsNullOrEmpty(nextNode.InfoText))
            {
                nextNode.InfoText = currentNode.InfoText;
            }

            nextNode.ParentNode = currentNode;

            // A node without options is a product leaf, so its geometry is loaded.
            if (nextNode.Options.Count() == 0)
            {
                await LoadGeometry(nextNode);
            }
            else
            {
                // An inner node means no product is selected, so the geometry path is cleared
                // before the host is told to reset.
                ProduktModel.Geometry.ResultPath = string.Empty;
                ResetGeometry?.Invoke();
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Pops until currentNode is on top. Another navigation may have removed it while
                // this one awaited the network, so the guard is checked again here.
                if (ViewModel.Nodes.Any(x => x.Guid.Equals(currentNodeId)) == false)
                {
                    return;
                }

                // The loop ends because the guard just above found currentNodeId on the stack.
                while (ViewModel.Nodes.Peek().Guid != currentNodeId)
                {
                    ViewModel.Nodes.Pop();
                }

                PushNode(nextNode);
            });

            // Removing before adding keeps exactly one subscription, however many navigations run.
            ProduktModel.PropertyChanged -= Model_PropertyChanged;
            ProduktModel.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on ProduktModel asks the host to rebuild geometry.
            GenerateGeometry?.Invoke();
        }

        /// <summary>
        /// Runs on the pool thread from Navigate, so GenerateGeometry handlers are invoked off the
        /// UI thread.
        /// </summary>
        private async Task LoadGeometry(FolderNode node)
        {
            var geometryPath = await _dataClient.GetGeometry(node.Id.ToString());
            ProduktModel.Geometry.ResultPath = geometryPath;
            ProduktModel.InsertionModel.SetModelOptions(ProduktModel.Geometry.GeometrySettings.Insertion);
            // Inside the class the event reads as its current delegate, so this subscribes the
            // handlers attached at this moment; handlers added to GenerateGeometry later are not
            // included.
            ProduktModel.InsertionModel.ObjectInsertionOptions.InsertionOptionsChangedAction += GenerateGeometry;
            GenerateGeometry?.Invoke();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyProperty([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not ComboBox comboBox)
            {
                return;
            }

            // The ComboBox's Tag carries the node whose selection changed; without such a Tag
            // nothing happens.
            var currentNode = comboBox.Tag as FolderNode;
            if (currentNode == null)
            {
                return;
            }

            // Navigation goes to the thread pool so that its network calls do not block the UI
            // thread.
            Task.Run(async () =>
            {
                await Navigate(currentNode);
            });
        }

        private void FrameworkElement_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogExtensions.Init(this);
        }

        public void CheckPluginUpdate(string allplanVersion)
        {
            // A new client is created on every call, and UpdatePlugin downloads through whichever
            // client was created last.
            pluginManagerClient = new PluginManagerClient("0070", "ALLPLAN", allplanVersion, "<plugin-app-id>");
            Task.Run(async () =>
            {
                bool isLatest = await pluginManagerClient.IsLatestVersion(currentVersion, releaseTag);

                if (isLatest)
                    return;

                var version = await pluginManagerClient.GetLatestVersion(releaseTag);
                IDictionary<string, string> changeHistory = await pluginManagerClient.GetChangeHistory(releaseTag);

                IsMandatory = version.IsMandatory;

                // A history without a "de-DE" entry gives an empty description.
                if (!changeHistory.TryGetValue("de-DE", out var descriptionText))
                {
                    descriptionText = "";
                }

                // An optional update gets an empty cancel action; a mandatory one passes null for
                // it.
                if (!IsMandatory)
                {
                    this.ShowWarningDialog("Neue Version verfügbar", descriptionText, () => UpdatePlugin(releaseTag, IsMandatory), () => { });
                }
                else
                {
                    this.ShowWarningDialog("Neue Version verfügbar", descriptionText, () => UpdatePlugin(releaseTag, IsMandatory), null);
                }
            });
        }

        /// <summary>
        /// Waits for the installer without blocking the UI thread; a failure is shown in an error
        /// dialog. For a mandatory update the blocking dialog is left open.
        /// </summary>
        private async void UpdatePlugin(ReleaseTag tag,bool isMandatory)
        {
            try
            {
                this.ShowBlockingDialog("Downloading", "Downloading update");
                var installerProcess = await pluginManagerClient.DownloadAndInstall(tag, null);
                // Waiting for the installer to exit keeps the blocking dialog up for the whole
                // installation.
                await installerProcess.WaitForExitAsync();
            }
            catch (Exception ex)
            {
                this.ShowErrorDialog("Fehler", ex.Message, () => { });
            }
            finally
            {
                 if(!isMandatory)
                    this.HideDialog();
            }
        }

        /// <summary>
        /// Runs on a pool thread and shows the dialog only when the terms service reports that
        /// acceptance is needed. Accepting calls Accept; declining raises ClosePlugin.
        /// </summary>
        public void CheckAGB()
        {
            TermsService termsService = new TermsService("GalmeDex", "PROducts for Engineers");
            Task.Run(async () =>
            {
                if (!await termsService.RequiresAcceptance()) return;
                this.ShowWarningDialogWithLink("Nutzungsbedingungen", termsService.GetNewTermsDescription(), termsService.GetNewTermsLink(), termsService.GetNewTermsLinkTag(), () => termsService.Accept(), () =>
                {
                    ClosePlugin.Invoke();
                });
            });
        }

        /// <summary>
        /// An enum view over ChainingPointInt. Both setters raise the change under the name
        /// ChainingPoint.
        /// </summary>
        public AllplanWpfControls.AllplanRefPointButton.RefPoint_Position ChainingPoint
        {
            get => (AllplanWpfControls.AllplanRefPointButton.RefPoint_Position)this.ChainingPointInt;
            set => this.ChainingPointInt = (int)value;
        }

        private HashSet<int> validChainingPointInputs = new HashSet<int>
        {
            (int)AllplanWpfControls.AllplanRefPointButton.RefPoint_Position.LeftTop,
            (int)AllplanWpfControls.AllplanRefPointButton.RefPoint_Position.RightTop,
            (int)AllplanWpfControls.AllplanRefPointButton.RefPoint_Position.LeftBottom,
            (int)AllplanWpfControls.AllplanRefPointButton.RefPoint_Position.RightBottom,
        };

        /// <summary>
        /// The chaining point starts at RightBottom.
        /// </summary>
        private int chainingPoint = (int)RefPoint_Position.RightBottom;
        public int ChainingPointInt
        {
            get => chainingPoint;
            set
            {
                this.chainingPoint = value;
                this.NotifyProperty(nameof(ChainingPoint));
            }
        }

        private AllplanWpfControls.AllplanRefPointButton.RefPoint_Type refPointType = RefPoint_Type.FixPoint;

        /// <summary>
        /// Static, so it is shared by all instances; GetCountryNode and SendCollectedUsageData
        /// write into it.
        /// </summary>
        public static UserDataModel UserData { get; set; } = new UserDataModel();

        /// <summary>
        /// Starts as FixPoint, and every set raises PropertyChanged, even when the value is
        /// unchanged.
        /// </summary>
        public AllplanWpfControls.AllplanRefPointButton.RefPoint_Type RefPointType
        {
            get
            {
                return this.refPointType;
            }
            set
            {
                this.refPointType = value;
                this.NotifyProperty(nameof(RefPointType));
            }
        }
    }
}
