/*
 * Drives a product catalogue browser as a chain of folder levels kept in ViewModel.Nodes.
 * SetIsLoaded creates a data client for ScanPath and pushes the root node. Each combo box change
 * runs Navigate on a worker thread, which fetches the chosen child, trims deeper levels and pushes
 * the child on the UI thread. A child without options is a leaf: its geometry is loaded and
 * GenerateGeometry is raised, while a non-leaf clears the result path and raises ResetGeometry.
 * Separately, a one-time check against the plugin manager can offer an update, then download and
 * run its installer.
 */
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using AllplanWpfControls.AllplanRefPointButton;
using BrideBex.Daldazo.Produktkatalog.Client.Models;
using BrideBex.Daldazo.Produktkatalog.Data;
using BrideBex.Daldazo.Produktkatalog.Model;
using BrideBex.Daldazo.Produktkatalog.View.Dialog;
using BrideBex.Daldazo.Produktkatalog.View.Dialog.Model;

namespace BrideBex.Daldazo.Produktkatalog.View;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrideBex.VersionControl.V3.Client;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for MainView.xaml
/// </summary>
public partial class MainView : UserControl, IDisposable, INotifyPropertyChanged
{
    public static MainView Instance;
    public bool IsMandatory { get; set; }
    /// <summary>
    /// Used by CheckPluginUpdate and UpdatePlugin to query versions and change history and to
    /// download the installer.
    /// </summary>
    private PluginManagerClient pluginManagerClient = new("0063", "ALLPLAN", "2025", "YOUR_PLUGIN_ID");
    /// <summary>
    /// The running assembly's version, which IsLatestVersion compares against the latest Production
    /// release.
    /// </summary>
    private System.Version currentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
    private ReleaseTag releaseTag = ReleaseTag.Production;


    /// <summary>
    /// Write-only; the value is kept on ProduktModel, not on the view.
    /// </summary>
    public object WpfInitObject { set { ProduktModel.WpfInitObject = value; } }
    public event Action ResetGeometry;
    public event Action GenerateGeometry;
    
    private IDataClient _dataClient;
    public ViewModel ViewModel { get; set; } = new();
    public string ScanPath { get; set; } = string.Empty;
    public Func<string, string> SelectTexture
    {
        get => this.ProduktModel.SelectTexture;
        // Assigning a texture selector also triggers a geometry rebuild through GenerateGeometry.
        set
        {
            this.ProduktModel.SelectTexture = value;
            GenerateGeometry?.Invoke();
        }
    }
    public ProductModel ProduktModel { get; set; } = new();
    public event Action<string> TitleChanged;

    /// <summary>
    /// Does nothing unless isLoaded is true and ScanPath is set. Each call creates a new data
    /// client, clears the node chain and reloads from scratch; a failed load shows an error dialog.
    /// </summary>
    public void SetIsLoaded(bool isLoaded)
    {
        if (!isLoaded) { return; }
        if (string.IsNullOrEmpty(this.ScanPath)) { return; }
        this._dataClient = new DataClient("3", "YOUR_DATA_CLIENT_KEY", this.ScanPath);

        this.ViewModel.Nodes.Clear();
        // Loading runs on a worker thread, so every UI-bound update below goes through the
        // dispatcher; PushNode does this itself.
        Task.Run(async () =>
        {
            await this._dataClient.Initialize();
            var initialData = await this._dataClient.GetInitialData();
            // A null result or null title ends the load before any node is pushed, leaving the
            // chain empty. An empty title still loads but leaves the title unchanged.
            if (initialData == null) { return; }
            if (initialData.Title == null) { return; }
            if (!string.IsNullOrEmpty(initialData.Title))
            {
                this.TitleChanged?.Invoke(initialData.Title);
            }


            // Load root node
            this.PushNode(initialData.Node);

            if (!string.IsNullOrEmpty(initialData.Logo))
            {
                var logoResult = await this._dataClient.GetImage(initialData.Logo);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.ViewModel.LogoImage = logoResult;
                    this.ViewModel.NotifyProperty(nameof(ViewModel.LogoImage));
                });
            }

            if (!string.IsNullOrEmpty(initialData.Background))
            {
                var backgroundResult = await this._dataClient.GetImage(initialData.Background);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.ViewModel.BackgroundImage = backgroundResult;
                    this.ViewModel.NotifyProperty(nameof(ViewModel.BackgroundImage));
                });
            }
        }).ContinueWith(task => this.ShowErrorDialog("Fehler", task.Exception.InnerException.Message, () => { }), TaskContinuationOptions.OnlyOnFaulted);
        // These lines run right after the load starts and do not wait for it to finish.
        this.ProduktModel.SelectTexture = this.SelectTexture;

        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProduktModel)));
		this.ProduktModel.Loaded?.Invoke();
    }

    private void PushNode(FolderNode node)
    {
        // Runs on the UI thread because Nodes is bound to the view. ActiveNode then becomes the
        // node Peek returns, which is the one just added.
        Application.Current.Dispatcher.Invoke(() =>
        {
            this.ViewModel.Nodes.Add(node);
            this.ViewModel.ActiveNode = this.ViewModel.Nodes.Peek();
            this.ViewModel.NotifyProperty(nameof(ViewModel.ActiveNode));
        });

    }

    /// <summary>
    /// Returns the display text of the option selected at the given level. An index beyond the
    /// chain, a level with no selection, or a selection id that matches no option all throw
    /// IndexOutOfRangeException.
    /// </summary>
    private string GetSelection(int index)
    {
        if (!(index < ViewModel.Nodes.Count)) { throw new IndexOutOfRangeException("index not present"); }

        var node = ViewModel.Nodes.ElementAt(index);

        if (node.SelectedOption == null) { throw new IndexOutOfRangeException("No selection has been made"); }
        var selection = node.Options.FirstOrDefault(x => node.SelectedOption.Equals(x.Id));

        if (selection == null) { throw new IndexOutOfRangeException("No selection has been made"); }

        return selection.Display;
    }

    /// <summary>
    /// Exposes the stored int as a RefPoint_Position; assignments go through ChainingPointInt, so
    /// both properties share one field.
    /// </summary>
    public AllplanWpfControls.AllplanRefPointButton.RefPoint_Position ChainingPoint
    {
        get { return (AllplanWpfControls.AllplanRefPointButton.RefPoint_Position)this.chainingPoint; }
        set { this.ChainingPointInt = (int)value; }
    }

    private HashSet<int> validChainingPointInputs = new HashSet<int>
    {
        (int)RefPoint_Position.LeftTop, (int)RefPoint_Position.RightTop, (int)RefPoint_Position.LeftBottom, (int)RefPoint_Position.RightBottom
    };

    private int chainingPoint = (int)RefPoint_Position.RightBottom;
    public int ChainingPointInt
    {
        get { return this.chainingPoint; }
        set
        {
            this.chainingPoint = value;
            // Notifies ChainingPoint rather than ChainingPointInt, so bindings on the enum
            // property refresh after either setter.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ChainingPoint)));
        }
    }

    private RefPoint_Type refPointType = RefPoint_Type.AllPoints;
    public RefPoint_Type RefPointType
    {
        get { return this.refPointType; }
        set
        {
            this.refPointType = value;
            this.NotifyProperty(nameof(RefPointType));
        }
    }
    
    public MainView()
    {
        this.InitializeComponent();
        // XAML bindings resolve against this control's own properties, such as ViewModel and
        // ProduktModel.
        DataContext = this;
        GlobalEventHandler.RegisterEvents();
        DialogExtensions.Init(this);
        
        // FrameworkElement_OnLoaded repeats Init and this call every time the control is loaded;
        // the check itself runs once.
        CheckPluginUpdate();
    }

    public void Dispose()
    {
        GlobalEventHandler.Unregister();
        // Lets the model react before the view goes away; it is skipped if no handler is set.
        this.ProduktModel.Unloading?.Invoke();
    }

    /// <summary>
    /// Shows a dialog inside this control by putting it in DialogHost and making the overlay
    /// visible; HideDialogControl undoes both.
    /// </summary>
    public void ShowDialogControl(DialogView view)
    {
        this.DialogHost.Content = view;
        this.DialogOverlay.Visibility = Visibility.Visible;
    }

    public void HideDialogControl()
    {
        this.DialogHost.Content = null;
        this.DialogOverlay.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Moves one level down from currentNode. The membership check runs on the UI thread because
    /// the stack is bound to the view. If another navigation has already trimmed the node, nothing
    /// is fetched.
    /// </summary>
    private async Task Navigate(FolderNode currentNode)
    {
        var currentNodeId = currentNode.Guid;
        if (!Application.Current.Dispatcher.Invoke(() => ViewModel.Nodes.Any(x => x.Guid.Equals(currentNodeId)))) { return; }
        // The selected option's id is used as the id of the child node to fetch.
        var nextNode = await this._dataClient.GetNode(currentNode.SelectedOption.ToString());

        try
        {
            // A child without its own image takes the parent's picture. If fetching the image
            // throws, the child has no image and navigation continues.
            if (nextNode.Image != null)
            {
                nextNode.BitmapImage = await this._dataClient.GetImage(nextNode.Image);
            }
            else
            {
                nextNode.BitmapImage = currentNode.BitmapImage;
            }
        }
        catch (Exception){}

        if (string.IsNullOrEmpty(nextNode.InfoText))
        {
            nextNode.InfoText = currentNode.InfoText;
        }
        nextNode.ParentNode = currentNode;
        // No options marks the end of the path, so the geometry is loaded. Otherwise any earlier
        // result path is cleared and the drawn geometry is reset.
        if (nextNode.Options.Count() == 0)
        {
            await this.LoadGeometry(nextNode);
        }
        else
        {
            this.ProduktModel.Geometry.ResultPath = string.Empty;
            this.ResetGeometry?.Invoke();
        }
        Application.Current.Dispatcher.Invoke(() =>
        {
            // Changing an earlier choice discards all deeper levels. For example, with the
            // chain A,B,C and B changed, C is popped and the new node goes on top of B.
            // Another navigation may have removed the node meanwhile; then this one is dropped.
            if (!ViewModel.Nodes.Any(x => x.Guid.Equals(currentNodeId))) { return; }
            while (ViewModel.Nodes.Peek().Guid != currentNodeId) { ViewModel.Nodes.Pop(); }
            this.PushNode(nextNode);
        });
        // Removing the handler before adding it keeps exactly one subscription, however often
        // Navigate runs.
        this.ProduktModel.PropertyChanged -= this.Model_PropertyChanged;
        this.ProduktModel.PropertyChanged += this.Model_PropertyChanged;

    }

    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        this.GenerateGeometry?.Invoke();
    }
    /// <summary>
    /// Fetches the geometry path for a leaf by its id, applies the model's insertion settings to
    /// the insertion model and redraws.
    /// </summary>
    private async Task LoadGeometry(FolderNode node)
    {
        var geometryPath = await _dataClient.GetGeometry(node.Id.ToString());

        this.ProduktModel.Geometry.ResultPath = geometryPath;

        this.ProduktModel.InsertionModel.SetModelOptions(this.ProduktModel.Geometry.GeometrySettings.Insertion);
        // This adds the handlers subscribed to GenerateGeometry at this moment, so later changes
        // to the insertion options also trigger a redraw.
        this.ProduktModel.InsertionModel.ObjectInsertionOptions.InsertionOptionsChangedAction += this.GenerateGeometry;

        this.GenerateGeometry?.Invoke();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private void NotifyProperty([CallerMemberName] string propertyName = "")
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Each combo box carries its FolderNode in Tag, and a change of selection navigates from that
    /// level.
    /// </summary>
    private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is not ComboBox comboBox) return;

        if (comboBox.Tag is not FolderNode currentNode) return;

        Task.Run(async () =>
        {
            await this.Navigate(currentNode);
        });
    }

    /// <summary>
    /// Runs every time the control is loaded; CheckPluginUpdate itself prevents repeated checks.
    /// </summary>
    private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
    {
        DialogExtensions.Init(this);

        CheckPluginUpdate();
    }

    private bool isUpdateChecked;
    public void CheckPluginUpdate()
    {
        // The flag is set before the task starts, so a second call on the same instance returns
        // even while the first check is still running.
        if (isUpdateChecked) { return; }
        isUpdateChecked = true;
        Task.Run(async () =>
        {
            bool isLatest = await pluginManagerClient.IsLatestVersion(currentVersion, releaseTag);
            if (isLatest) { return; }

            PluginVersion version = await pluginManagerClient.GetLatestVersion(releaseTag);
            IDictionary<string, string> changeHistory = await pluginManagerClient.GetChangeHistory(releaseTag);

            this.IsMandatory = version.IsMandatory;

            // Only the German entry of the change history is shown; without one, the dialog text
            // is empty.
            if (!changeHistory.TryGetValue("de-DE", out string descriptionText))
            {
                descriptionText = "";
            }

            // An optional update passes an empty second callback, and a mandatory one passes null
            // there instead.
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
    /// Shows a blocking dialog, runs the downloaded installer and waits for it to exit. Errors from
    /// either step go to an error dialog.
    /// </summary>
    private async void UpdatePlugin(ReleaseTag tag, bool isMandatory)
    {
        try
        {
            this.ShowBlockingDialog("Downloading", "Downloading update");

            System.Diagnostics.Process installerProcess = await pluginManagerClient.DownloadAndInstall(tag);
            await installerProcess.WaitForExitAsync();
        }
        catch (Exception ex)
        {
            this.ShowErrorDialog("Fehler", ex.Message, () => { });
        }
        finally
        {
            // HideDialog is called only for an optional update; after a mandatory one, nothing
            // here closes the dialog.
            if (!isMandatory)
            {
                this.HideDialog();
            }
        }
    }
}
