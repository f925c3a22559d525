/*
 * Contract shared by the file and registry stores: load, save, dispose.
 */
using System;
namespace BrideBex.Common.Settings
{
  public interface ISettingsService<T> : IDisposable where T : new()
  {
  T Load();
  void Save(T settings);
  }
}
