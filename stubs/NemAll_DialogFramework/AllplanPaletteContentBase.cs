// Stand-in for the CAD host's dialog framework (NemAll_DialogFramework), which is not rebuilt here:
// only the members that the palettes call.
using System.Windows.Controls;

namespace WpfGuiHelpers
{
    /// <summary>
    /// Base of a palette page that the host shows in its palette.
    /// </summary>
    public class AllplanPaletteContentBase : UserControl
    {
        public bool HasSearchSupport { get; set; }

        public bool IsBreadcrumbForbidden { get; set; }

        /// <summary>
        /// The name under which the host knows this palette page.
        /// </summary>
        public virtual string GuiObjectCodeName => GetType().FullName;

        /// <summary>
        /// The host drops the page's content when it closes the palette.
        /// </summary>
        public void Dispose()
        {
            Content = null;
        }
    }
}
