/*
 * Marks a property that the registry store neither loads nor saves.
 */
using System;
namespace BrideBex.Common.Settings
{
  public class SettingsIgnoreAttribute : Attribute
  {
  public SettingsIgnoreAttribute()
  {
  }
  }
}
