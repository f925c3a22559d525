// Stand-in for the CAD host's dialog framework (NemAll_DialogFramework), which is not rebuilt here:
// only the members that the palettes call.
using System;

namespace NemAll_DialogFramework
{
    /// <summary>
    /// Names the root under which the host looks up an assembly's translations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class TranslationRootAttribute : Attribute
    {
        public TranslationRootAttribute(string root)
        {
            Root = root;
        }

        public string Root { get; }
    }
}
