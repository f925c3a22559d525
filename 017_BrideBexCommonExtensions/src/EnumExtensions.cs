using System;
using System.Linq;

namespace BrideBex.Common.Extensions.Enums
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The first attribute of type T on the enum value's field, or null when it has none.
        /// </summary>
        public static T GetAttributeOfType<T>(this Enum enumValue) where T : Attribute
        {
            var member = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault();
            return member?.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }
    }
}
