/*
 * Registers class-wide WPF handlers so that every TextBox selects all its text when it gets focus
 * or mouse capture, reacts to Return and Escape, and every ComboBox toggles its dropdown on a left
 * mouse release. RegisterClassHandler attaches to the type and not to one instance, so once
 * RegisterEvents has run the handlers reach every TextBox and ComboBox in the process. Unregister
 * has an empty body, so nothing here detaches them again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalmeDex.Produktkatalog.View
{
    internal static class GlobalEventHandler
    {
        /// <summary>
        /// Only releases of these two keys get past the early return in TextBox_KeyUpEvent; every
        /// other key release is ignored.
        /// </summary>
        private static readonly Key[] UPDATE_KEYS = new[]
        {
            Key.Return,
            Key.Escape,
        };

        public static void RegisterEvents()
        {
            RegisterTextBoxSelection();
        }

        public static void Unregister()
        {
        }

        private static void RegisterTextBoxSelection()
        {
            // input fields
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.KeyUpEvent, new RoutedEventHandler(TextBox_KeyUpEvent));
            // dropdown menus
            EventManager.RegisterClassHandler(typeof(ComboBox), UIElement.MouseLeftButtonUpEvent, new RoutedEventHandler(ComboBox_MouseUpEvent));
            // fixes mouse click in input field
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotMouseCaptureEvent, new RoutedEventHandler(OnGotMouseCapture), true);
        }

        /// <summary>
        /// Selecting everything on focus means the first keystroke replaces the field's content
        /// instead of being inserted into it.
        /// </summary>
        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// This handler is registered with handledEventsToo set, so it runs even after the TextBox
        /// has marked the capture event handled itself. It acts only when OriginalSource is a
        /// TextBox.
        /// </summary>
        private static void OnGotMouseCapture(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }

        private static void TextBox_KeyUpEvent(object sender, RoutedEventArgs e)
        {
            // KeyUpEvent was registered through a plain RoutedEventHandler, so the arguments
            // arrive as the base type and must be cast back before the key can be read.
            if (e is not KeyEventArgs keyEventArgs)
            {
                return;
            }

            // only update on special keys
            if (!UPDATE_KEYS.Contains(keyEventArgs.Key))
            {
                return;
            }

            if (sender is not TextBox textBox)
            {
                return;
            }

            // An exception from the source update or from the focus move is swallowed, so a key
            // release never raises an error.
            try
            {
                if (keyEventArgs.Key == Key.Return)
                {
                    // Return pushes the current text to the binding source at once, without
                    // waiting for the binding's own update trigger. With no binding on Text,
                    // GetBindingExpression gives null and nothing happens.
                    textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                }
                else if (keyEventArgs.Key == Key.Escape)
                {
                    // Escape moves focus to the next element; the typed text is left as it is.
                    textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch
            {
            }
        }

        private static void ComboBox_MouseUpEvent(object sender, RoutedEventArgs e)
        {
            if (e is not MouseEventArgs)
            {
                return;
            }

            if (sender is not ComboBox comboBox)
            {
                return;
            }

            if (comboBox.IsDropDownOpen)
            {
                comboBox.IsDropDownOpen = false;
            }
            else
            {
                comboBox.IsDropDownOpen = true;
            }

            // Marking the event handled stops later handlers in the route that ignore handled
            // events, so this toggle is the only reaction to the click.
            e.Handled = true;
        }
    }
}
