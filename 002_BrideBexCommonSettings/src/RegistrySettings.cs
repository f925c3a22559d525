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
  T obj1 = new T();
  foreach (System.Reflection.PropertyInfo property in typeof (T).GetProperties())
  {
  if (!Attribute.IsDefined((System.Reflection.MemberInfo) property, typeof (SettingsIgnoreAttribute)))
  {
  // Values are read as stored and converted from their string form; a property with no registry
  // value keeps the constructor's value.
  object obj2 = this.parentKey.GetValue(property.Name);
  if (obj2 != null)
  {
  object obj3 = this.ToType(property.PropertyType, obj2.ToString());
  property.SetValue((object) (T) obj1, obj3, (object[]) null);
  }
  }
  }
  T settings = DefaultValueUtil<T>.SetDefaultValues(obj1);
  return settings;
  }
  public void Save(T settings)
  {
  foreach (System.Reflection.PropertyInfo property in typeof (T).GetProperties())
  {
  if (!Attribute.IsDefined((System.Reflection.MemberInfo) property, typeof (SettingsIgnoreAttribute)))
  {
  object obj = property.GetValue((object) (T) settings, (object[]) null);
  if (obj != null)
  this.parentKey.SetValue(property.Name, obj is double number ? number.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : obj.ToString());
  }
  }
  }
  private RegistryKey GetParentKey()
  {
  // Opens the current user's Software key for writing; each entry in keys becomes a nested subkey,
  // created if absent. Every key above the last is closed once its subkey is open.
  using RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
  RegistryKey subKey = softwareKey.CreateSubKey(COMPANY_NAME);
  foreach (string key in this.keys)
  {
  using RegistryKey parent = subKey;
  subKey = subKey.CreateSubKey(key);
  }
  return subKey;
  }
  /// <summary>
  /// Types not listed fall through and stay strings, which makes SetValue throw for other property
  /// types.
  /// </summary>
  private object ToType(Type valueType, string value)
  {
  object type = (object) value;
  if (valueType == typeof (string))
  type = (object) value;
  else if (valueType == typeof (DateTime))
  type = (object) Convert.ToDateTime(value);
  else if (valueType == typeof (Guid))
  type = (object) Guid.Parse(value);
  else if (valueType == typeof (int))
  type = (object) Convert.ToInt32(value);
  else if (valueType == typeof (char))
  type = (object) Convert.ToChar(value);
  else if (valueType == typeof (double))
  {
  double result;
  // A value that fails to parse leaves result at 0 rather than throwing.
  double.TryParse(value, System.Globalization.NumberStyles.Any, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out result);
  type = (object) result;
  }
  else if (valueType == typeof (bool))
  type = value == null ? (object) false : (object) Convert.ToBoolean(value);
  else if (valueType == typeof (uint))
  type = (object) Convert.ToUInt32(value);
  return type;
  }
  }
}
