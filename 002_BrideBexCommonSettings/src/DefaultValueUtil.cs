/*
 * Replaces null properties of a settings object with their DefaultValueAttribute values and
 * returns that same object; both settings stores call it after loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
namespace BrideBex.Common.Settings
{
  internal static class DefaultValueUtil<T> where T : new()
  {
  public static T SetDefaultValues(T settings)
  {
  foreach (PropertyInfo propertyInfo in typeof (T).GetProperties().Where(x => Attribute.IsDefined(x, typeof (DefaultValueAttribute))).ToArray())
  {
  object[] customAttributes = propertyInfo.GetCustomAttributes(typeof (DefaultValueAttribute), false);
  if (customAttributes.Length != 0)
  {
  object value = propertyInfo.GetValue(settings, null);
  // Boxed value types are never null, so only reference-type or empty nullable properties take
  // defaults.
  if (value == null)
  {
  DefaultValueAttribute valueAttribute = (DefaultValueAttribute) customAttributes.First();
  propertyInfo.SetValue(settings, valueAttribute.Value, null);
  }
  }
  }
  return settings;
  }
  }
}
