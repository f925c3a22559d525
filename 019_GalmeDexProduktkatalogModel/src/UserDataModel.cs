using Newtonsoft.Json;

namespace GalmeDex.Produktkatalog.Model
{
  /// <summary>
  /// The usage data that the palette posts when it closes.
  /// </summary>
  public class UserDataModel
  {
    public BuroInformationModel BuroInfo { get; set; } = new BuroInformationModel();

    public string AllplanCountryCode { get; set; } = string.Empty;

    public string SerializeObject(string pluginVersion)
    {
      return JsonConvert.SerializeObject(new { PluginVersion = pluginVersion, AllplanCountryCode, BuroInfo });
    }
  }
}
