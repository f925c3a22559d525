/*
 * Maps each public property of a settings type to a string value under a per-user registry key,
 * skipping properties marked SettingsIgnore. The key is opened once in the constructor and held
 * until Dispose, so Load and Save must come before Dispose. Load converts the stored strings back
 * by property type, then applies attribute defaults.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
namespace BrideBex.Common.Settings
{
  public sealed class RegistrySettings<T> : ISettingsService<T> where T : new()
  {
  private const string COMPANY_NAME = "Northwind Labs";
  private readonly IEnumerable<string> keys;
  private readonly RegistryKey parentKey;
  public RegistrySettings(IEnumerable<string> keys)
  {
  this.keys = keys;
  this.parentKey = this.GetParentKey();
  }
  public void Dispose()
  {
  this.parentKey.Close();
  this.parentKey.Dispose();
  }
  public T Load()
  {
  T settings = new T();
  foreach (System.Reflection.PropertyInfo property in typeof (T).GetProperties())
  {
  if (!Attribute.IsDefined(property, typeof (SettingsIgnoreAttribute)))
  {
  // GetValue returns null for an absent name, which leaves that property at its constructor value.
  object storedValue = this.parentKey.GetValue(property.Name);
  if (storedValue != null)
  {
  object value = this.ToType(property.PropertyType, storedValue.ToString());
  property.SetValue(settings, value, null);
  }
  }
  }
  return DefaultValueUtil<T>.SetDefaultValues(settings);
  }
  public void Save(T settings)
  {
  foreach (System.Reflection.PropertyInfo property in typeof (T).GetProperties())
  {
  if (!Attribute.IsDefined(property, typeof (SettingsIgnoreAttribute)))
  {
  object value = property.GetValue(settings, null);
  // Null properties are not written, so any earlier stored value stays. Doubles use the round-trip
  // format with invariant culture so that ToType parses them back exactly.
  if (value != null)
  this.parentKey.SetValue(property.Name, value is double number ? number.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : value.ToString());
  }
  }
  }
  private RegistryKey GetParentKey()
  {
  // Opens the current user's Software key for writing; each entry in keys becomes a nested subkey,
  // created if absent. Every key above the last is closed once its subkey is open.
  using RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
  // The path is Software, then a fixed company subkey, then each entry of keys in order; for keys
  // A and B that makes four levels.
  RegistryKey subKey = softwareKey.CreateSubKey(COMPANY_NAME);
  foreach (string key in this.keys)
  {
  using RegistryKey parent = subKey;
  subKey = subKey.CreateSubKey(key);
  }
  return subKey;
  }
  private object ToType(Type valueType, string value)
  {
  object converted = value;
  if (valueType == typeof (string))
  converted = value;
  else if (valueType == typeof (DateTime))
  converted = Convert.ToDateTime(value);
  else if (valueType == typeof (Guid))
  converted = Guid.Parse(value);
  else if (valueType == typeof (int))
  converted = Convert.ToInt32(value);
  else if (valueType == typeof (char))
  converted = Convert.ToChar(value);
  else if (valueType == typeof (double))
  {
  double result;
  // A failed parse is ignored and yields 0.
  double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
  converted = result;
  }
  else if (valueType == typeof (bool))
  converted = value == null ? false : Convert.ToBoolean(value);
  else if (valueType == typeof (uint))
  converted = Convert.ToUInt32(value);
  // Types not listed above return the string unchanged.
  return converted;
  }
  }
}
