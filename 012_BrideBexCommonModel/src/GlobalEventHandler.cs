/*
 * Registers class-wide WPF handlers for every TextBox: gaining focus selects all its text, and
 * releasing Return pushes its Text binding to the source. Nothing is hooked until RegisterEvents
 * is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrideBex.Common.Model
{
    public class GlobalEventHandler
    {
        /// <summary>
        /// Only Return triggers a source update; any other key is ignored.
        /// </summary>
        private readonly IEnumerable<Key> UPDATE_KEYS = new[] { Key.Return };

        public void RegisterEvents()
        {
            RegisterTextBoxSelection();
        }

        private void RegisterTextBoxSelection()
        {
            EventManager.RegisterClassHandler(typeof(TextBox), TextBox.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
            EventManager.RegisterClassHandler(typeof(TextBox), TextBox.KeyUpEvent, new RoutedEventHandler(TextBox_KeyUpEvent));
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void TextBox_KeyUpEvent(object sender, RoutedEventArgs e)
        {
            var keyEventArgs = e as KeyEventArgs;

            // Key-up events whose arguments are not KeyEventArgs, or whose key is not listed,
            // leave the binding untouched.
            if (keyEventArgs == null || !UPDATE_KEYS.Contains(keyEventArgs.Key))
            {
                return;
            }

            // Any exception from the update, such as a failed conversion, is swallowed and the key
            // press has no further effect.
            try
            {
                var bindingExpression = (sender as TextBox).GetBindingExpression(TextBox.TextProperty);
                // A TextBox without a Text binding yields null here, so nothing happens.
                bindingExpression?.UpdateSource();
            }
            catch (Exception)
            {
            }
        }
    }
}
