// Stand-in for the CAD host's dialog framework (NemAll_DialogFramework), which is not rebuilt here:
// only the members that the palettes call.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AllplanWpfControls
{
    /// <summary>
    /// The button row at the foot of a palette; each button is made and shown when it is first asked
    /// for.
    /// </summary>
    public class AllplanStandardDialogBar : StackPanel
    {
        public enum SDBButtonType
        {
            btnOk,
            btnCancel,
            OK,
            OKCancel,
        }

        private readonly Dictionary<SDBButtonType, Button> buttons = new Dictionary<SDBButtonType, Button>();

        public AllplanStandardDialogBar()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Right;
        }

        public Button this[SDBButtonType type]
        {
            get
            {
                if (!buttons.TryGetValue(type, out Button button))
                {
                    bool cancel = type == SDBButtonType.btnCancel || type == SDBButtonType.OKCancel;
                    button = new Button { Content = cancel ? "Abbrechen" : "OK", MinWidth = 75, Margin = new Thickness(4) };
                    buttons[type] = button;
                    Children.Add(button);
                }

                return button;
            }
        }
    }
}
