/*
 * Keeps settings in one JSON file, read and written whole with Json.NET; a missing file is read as
 * an empty object, so properties come from T's constructor plus attribute defaults.
 */
using Newtonsoft.Json;
using System.IO;
namespace BrideBex.Common.Settings
{
  public sealed class FileSettings<T> : ISettingsService<T> where T : new()
  {
  private string path;
  public FileSettings(string path) => this.path = path;
  public void Dispose()
  {
  }
  public T Load()
  {
  string json = "{}";
  if (File.Exists(this.path))
  {
  using (StreamReader streamReader = new StreamReader(this.path))
  json = streamReader.ReadToEnd();
  }
  return DefaultValueUtil<T>.SetDefaultValues(JsonConvert.DeserializeObject<T>(json));
  }
  public void Save(T settings)
  {
  FileInfo fileInfo = new FileInfo(this.path);
  // Creates the parent directory first so the writer can open the path.
  if (!fileInfo.Directory.Exists)
  Directory.CreateDirectory(fileInfo.Directory.FullName);
  string json = JsonConvert.SerializeObject(settings);
  using (StreamWriter streamWriter = new StreamWriter(this.path))
  streamWriter.Write(json);
  }
  }
}
