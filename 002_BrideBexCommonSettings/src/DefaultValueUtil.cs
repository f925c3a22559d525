using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
namespace BrideBex.Common.Settings
{
  /// <summary>
  /// Fills properties that carry a DefaultValueAttribute and are still null after loading.
  /// Value-type properties are never null, so they keep whatever was loaded.
  /// </summary>
  internal static class DefaultValueUtil<T> where T : new()
  {
  public static T SetDefaultValues(T settings)
  {
  foreach (PropertyInfo propertyInfo in ((IEnumerable<PropertyInfo>) typeof (T).GetProperties()).Where<PropertyInfo>((Func<PropertyInfo, bool>) (x => Attribute.IsDefined((MemberInfo) x, typeof (DefaultValueAttribute)))).ToArray<PropertyInfo>())
  {
  object[] customAttributes = propertyInfo.GetCustomAttributes(typeof (DefaultValueAttribute), false);
  if (customAttributes.Length != 0)
  {
  object obj = propertyInfo.GetValue((object) (T) settings, (object[]) null);
  if (obj == null)
  {
  // Only the first attribute is used; its value is assigned as is, with no conversion to the
  // property type.
  DefaultValueAttribute valueAttribute = (DefaultValueAttribute) ((IEnumerable<object>) customAttributes).First<object>();
  propertyInfo.SetValue((object) (T) settings, valueAttribute.Value, (object[]) null);
  }
  }
  }
  return settings;
  }
  }
}
