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
    public class NaturalOrderComparer : IComparer<object>
    {
        public int Compare(object a, object b)
        {
            var left = a.ToString();
            var right = b.ToString();

            var digitRuns = new Regex(@"\d+");
            var leftNumbers = digitRuns.Matches(left);
            var rightNumbers = digitRuns.Matches(right);
            if (leftNumbers.Count > 0 && rightNumbers.Count > 0)
            {
                for (var i = 0; i < Math.Min(leftNumbers.Count, rightNumbers.Count); i++)
                {
                    if (leftNumbers[i].Success && rightNumbers[i].Success)
                    {
                        if (leftNumbers[i].Groups[0].Value != rightNumbers[i].Groups[0].Value)
                        {
                            // The first digit run of another number decides, e.g. "A10" vs "A9"
                            // compares 10 to 9 and returns positive; runs such as "02" and "2" go
                            // on to the string comparison. int.Parse throws on runs beyond int range.
                            var result = int.Parse(leftNumbers[i].Groups[0].Value).CompareTo(int.Parse(rightNumbers[i].Groups[0].Value));
                            if (result != 0)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            return left.CompareTo(right);
        }
    }
}
