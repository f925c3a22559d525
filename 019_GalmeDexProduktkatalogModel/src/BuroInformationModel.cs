using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using BrideBex.Common.Settings;

namespace GalmeDex.Produktkatalog.Model
{
  /// <summary>
  /// The office information of the welcome form, kept in one file in the office standard folder.
  /// </summary>
  public class BuroInformationModel : INotifyPropertyChanged
  {
    private const string FILE_NAME = "BuroInformation.json";

    /// <summary>
    /// The office standard folder, which the host hands to the palette.
    /// </summary>
    public static string StdPath { get; set; } = string.Empty;

    public event PropertyChangedEventHandler PropertyChanged;

    public string LinkToLogo
    {
      get => linkToLogo;
      set
      {
        if (Equals(linkToLogo, value))
          return;

        linkToLogo = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(LinkToLogo)));
      }
    }
    private string linkToLogo;

    /// <summary>
    /// True when the file exists and every field in it is filled.
    /// </summary>
    public Task<bool> ReadBuroInformationFromFile()
    {
      string path = Path.Combine(StdPath, FILE_NAME);
      if (!File.Exists(path))
        return Task.FromResult(false);

      using (var settings = new FileSettings<BuroInformationModel>(path))
        LinkToLogo = settings.Load().LinkToLogo;

      return Task.FromResult(!string.IsNullOrEmpty(LinkToLogo));
    }

    public Task WriteBuroInfoToFile()
    {
      using (var settings = new FileSettings<BuroInformationModel>(Path.Combine(StdPath, FILE_NAME)))
        settings.Save(this);

      return Task.CompletedTask;
    }

    protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
