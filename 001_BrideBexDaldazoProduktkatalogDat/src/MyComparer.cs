using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BrideBex.Daldazo.Produktkatalog.Data
{
    /// <summary>
    /// Orders strings by their embedded digit runs compared as numbers, so "Option 2" sorts before
    /// "Option 10"; falls back to ordinal-free string comparison when the numbers match or either
    /// side has none.
    /// </summary>
    public class MyComparer : IComparer<object>
    {
        public int Compare(object a, object b)
        {
            var n = a.ToString();
            var x = b.ToString();

            var regx = new Regex(@"\d+");
            var aa = regx.Matches(n);
            var bb = regx.Matches(x);
            if (aa.Count > 0 && bb.Count > 0)
            {
                for (var i = 0; i < Math.Min(aa.Count, bb.Count); i++)
                {
                    if (aa[i].Success && bb[i].Success)
                    {
                        if (aa[i].Groups[0].Value != bb[i].Groups[0].Value)
                        {
                            // The first digit run of another number decides, e.g. "A10" vs "A9"
                            // compares 10 to 9 and returns positive; runs such as "02" and "2" go
                            // on to the string comparison. int.Parse throws on runs beyond int range.
                            var result = int.Parse(aa[i].Groups[0].Value).CompareTo(int.Parse(bb[i].Groups[0].Value));
                            if (result != 0)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            return n.CompareTo(x);
        }
    }
}
