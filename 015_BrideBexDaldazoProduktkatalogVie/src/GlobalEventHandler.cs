/*
 * Installs application-wide WPF class handlers: every TextBox selects all its text on focus or
 * mouse capture, commits its Text binding on Return and moves focus onward on Escape, while every
 * ComboBox toggles its drop-down on a left-button release. RegisterEvents wires all four through
 * RegisterTextBoxSelection.
 */
namespace BrideBex.Daldazo.Produktkatalog.View
{
  using System;
  using System.Linq;

  using Key = System.Windows.Input.Key;
  using RoutedEventArgs = System.Windows.RoutedEventArgs;
  using RoutedEventHandler = System.Windows.RoutedEventHandler;
  using KeyEventArgs = System.Windows.Input.KeyEventArgs;
  using MouseEventArgs = System.Windows.Input.MouseEventArgs;
  using EventManager = System.Windows.EventManager;
  using UIElement = System.Windows.UIElement;
  using TextBox = System.Windows.Controls.TextBox;
  using ComboBox = System.Windows.Controls.ComboBox;
  using TraversalRequest = System.Windows.Input.TraversalRequest;
  using FocusNavigationDirection = System.Windows.Input.FocusNavigationDirection;
  using Binding = System.Windows.Data.Binding;
  using BindingExpression = System.Windows.Data.BindingExpression;

  internal static class GlobalEventHandler
  {
    #region Public Methods and Operators

    public static void RegisterEvents()
    {
      RegisterTextBoxSelection();
    }

    public static void Unregister()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only these keys are acted on by TextBox_KeyUpEvent; any other key returns before the sender
    /// is examined.
    /// </summary>
    private static readonly Key[] UPDATE_KEYS = new[] { Key.Return, Key.Escape };
    private static void RegisterTextBoxSelection()
    {
      EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
      EventManager.RegisterClassHandler(typeof(TextBox), UIElement.KeyUpEvent, new RoutedEventHandler(TextBox_KeyUpEvent));
      EventManager.RegisterClassHandler(typeof(ComboBox), UIElement.MouseLeftButtonUpEvent, new RoutedEventHandler(ComboBox_MouseUpEvent));

      // Passing true runs the handler even when the TextBox has already marked the capture event
      // handled, so clicking into the box still ends with all text selected.
      EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotMouseCaptureEvent, new RoutedEventHandler(OnGotMouseCapture), true);
    }

    private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      var textBox = sender as TextBox;
      textBox?.SelectAll();
    }

    private static void OnGotMouseCapture(object sender, RoutedEventArgs e)
    {
      // Uses OriginalSource rather than sender, so the select-all only happens when the TextBox
      // itself took the capture.
      if (e.OriginalSource is TextBox tb) tb.SelectAll();
    }

    private static void TextBox_KeyUpEvent(object sender, RoutedEventArgs e)
    {
      if(e is not KeyEventArgs keyEventArgs) return;
      if(!UPDATE_KEYS.Contains(keyEventArgs.Key)) return;

      var textbox = sender as TextBox;
      if(textbox is null) return;

      try
      {
        if(keyEventArgs.Key == Key.Return)
        {
            // Return pushes the current Text into the bound source immediately; a TextBox without
            // a binding on Text is left alone.
            var bindingExpression = textbox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }
        }

        else if(keyEventArgs.Key == Key.Escape)
        {
          // Escape moves focus to the next element in tab order.
          textbox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
      }
      catch 
      {
      }
    }

    private static void ComboBox_MouseUpEvent(object sender, RoutedEventArgs e)
    {
      if(e is not MouseEventArgs) return;

      var comboBox = sender as ComboBox;
      if(comboBox is null) return;

      if (comboBox.IsDropDownOpen)
      {
        comboBox.IsDropDownOpen = false;
      }
      else
      {
        comboBox.IsDropDownOpen = true;
      }
      // Marking the event handled stops it from reaching handlers further along the route.
      e.Handled = true;
    }

    #endregion
  }
}
