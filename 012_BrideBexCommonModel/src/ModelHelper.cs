/*
 * Copies every public writable property value of one T onto another through reflection;
 * reference-typed values are shared afterwards, not duplicated.
 */
using System.Reflection;

namespace BrideBex.Common.Model
{
    public static class ModelHelper<T>
    {
        public static void Update(T current, T other)
        {
            foreach (PropertyInfo pi in typeof(T).GetProperties())
            {
                if(!pi.CanWrite)
                {
                    continue;
                }

                var value = pi.GetValue(other, null);
                pi.SetValue(current, value, null);
            }
        }
    }
}
