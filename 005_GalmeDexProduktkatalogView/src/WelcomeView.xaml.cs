/*
 * Welcome screen that switches to a form for office information. OpenForm reads the saved
 * information, starts tracking edits and hides the welcome part. SubmitForm writes the information
 * back only when it was incomplete or edited, stops tracking and raises FormSubmitted.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GalmeDex.Produktkatalog.Model;

namespace GalmeDex.Produktkatalog.View;
/// <summary>
/// Interaction logic for WelcomeView.xaml
/// </summary>

public partial class WelcomeView : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Always the opposite of ShowWelcomeView, which is why its setter notifies both.
    /// </summary>
    public bool ShowForm => !ShowWelcomeView;
    public bool ShowWelcomeView
    {
        get
        {
            return _showWelcomeView;
        }
        set
        {
            // Setting the same value returns early and raises no notification.
            if (_showWelcomeView == value) return;
            _showWelcomeView = value;
            NotifyProperty();
            NotifyProperty(nameof(ShowForm));
        }
    }
    private bool _showWelcomeView = true;
    public BuroInformationModel BuroInformation
    {
        get;
        set;
    } = new();
    
    /// <summary>
    /// True when the next submit must write the information to file: after a read that reported it
    /// incomplete, or after any edit.
    /// </summary>
    private bool _writeToNemFile = false;

    public WelcomeView()
    {
        InitializeComponent();
    }

    private void BuroInformation_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        _writeToNemFile = true;
    }

    public async void OpenForm(object sender, RoutedEventArgs e)
    {
        //Read the saved user information from the file
        var isFileFull = await BuroInformation.ReadBuroInformationFromFile();
        // Example: a read that returns false sets the flag, so submit writes even with no edits.
        _writeToNemFile = !isFileFull;
        // Subscribing after the awaited read means values loaded by the read do not count as
        // edits.
        BuroInformation.PropertyChanged += BuroInformation_PropertyChanged;
        
        ShowWelcomeView = false;
    }

    public void BrowseLogo(object sender, RoutedEventArgs e)
    {
        using System.Windows.Forms.OpenFileDialog dialog = new();
        dialog.InitialDirectory = "C:\\";
        dialog.Filter = "Image Files (*.png;*.jpg;*.jpeg;*.bmp;*.dib)|*.png;*.jpg;*.jpeg;*.bmp;*.dib";
        dialog.FilterIndex = 2;
        dialog.RestoreDirectory = true;
        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            BuroInformation.LinkToLogo = dialog.FileName;
        }
    }

    /// <summary>
    /// Called on unload and on submit, so edits made after submitting no longer set the flag.
    /// </summary>
    private void BuroInfoUnsub()
    {
        if(BuroInformation != null)
        {
            BuroInformation.PropertyChanged -= BuroInformation_PropertyChanged;
        }
    }
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
        BuroInfoUnsub();
    }

    #region PropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    public void NotifyProperty([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    #region Submit Form
    public event EventHandler FormSubmitted;
    /// <summary>
    /// The write is awaited before unsubscribing and before FormSubmitted, so listeners run after
    /// the file is written.
    /// </summary>
    private async void SubmitForm(object sender, RoutedEventArgs e)
    {
        //Write the values that are not stored in the nem file
        if(_writeToNemFile) await BuroInformation.WriteBuroInfoToFile();

        //Remove this event so the values are not changed anymore.
        BuroInfoUnsub();

        //Move to the second form
        FormSubmitted?.Invoke(this, EventArgs.Empty);
    }
    #endregion
}
