/*
 * Attached properties let a TextBox template show a hint, a suffix and a clear button, and read a
 * HasText flag that stays current while MonitorText is true. Setting MonitorText to true hooks one
 * shared static TextChanged handler and computes HasText at once. Setting it to false unhooks that
 * handler. The static constructor binds ClearTextCommand on the TextBox class, so a command source
 * inside a TextBox, such as a template button, clears that box when it raises the command.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrideBex.Themes;

public static class TextBoxAssist
{
   public static readonly DependencyProperty HintProperty =
      DependencyProperty.RegisterAttached(
         "Hint",
         typeof(string),
         typeof(TextBoxAssist),
         new FrameworkPropertyMetadata(string.Empty)
      );

   public static readonly DependencyProperty SuffixProperty =
      DependencyProperty.RegisterAttached(
         "Suffix",
         typeof(string),
         typeof(TextBoxAssist),
         new FrameworkPropertyMetadata(string.Empty)
      );

   public static readonly DependencyProperty HintForegroundProperty =
      DependencyProperty.RegisterAttached(
         "HintForeground",
         typeof(Brush),
         typeof(TextBoxAssist),
         new FrameworkPropertyMetadata(Brushes.Gray)
      );

   /// <summary>
   /// HasText is an ordinary settable attached property. It only follows the text while MonitorText
   /// is true on a TextBox; otherwise it keeps its last value, which starts as false.
   /// </summary>
   public static readonly DependencyProperty HasTextProperty =
   DependencyProperty.RegisterAttached(
      "HasText",
      typeof(bool),
      typeof(TextBoxAssist),
      new PropertyMetadata(false));

   /// <summary>
   /// The change callback returns without effect on anything that is not a TextBox.
   /// </summary>
   public static readonly DependencyProperty MonitorTextProperty =
      DependencyProperty.RegisterAttached(
         "MonitorText",
         typeof(bool),
         typeof(TextBoxAssist),
         new PropertyMetadata(false, OnMonitorTextChanged));

   public static readonly DependencyProperty ShowClearButtonProperty =
      DependencyProperty.RegisterAttached(
         "ShowClearButton", 
         typeof(bool), 
         typeof(TextBoxAssist), 
         new FrameworkPropertyMetadata(false));

   public static readonly RoutedUICommand ClearTextCommand = 
      new("Clear Text", "ClearText", typeof(TextBoxAssist));

   static TextBoxAssist()
   {
      // A class-level binding covers every TextBox without per-instance bindings, because the
      // routed command bubbles up from its source to the nearest enclosing TextBox.
      CommandManager.RegisterClassCommandBinding(typeof(TextBox),
         new CommandBinding(ClearTextCommand, (s, e) =>
         {
            if (s is TextBox tb) 
            { 
               tb.Clear(); 
            }
         }));
   }

   public static void SetHint(DependencyObject element, string value)
      => element.SetValue(HintProperty, value);

   public static string GetHint(DependencyObject element)
      => (string)element.GetValue(HintProperty);

   public static void SetSuffix(DependencyObject element, string value)
      => element.SetValue(SuffixProperty, value);

   public static string GetSuffix(DependencyObject element)
      => (string)element.GetValue(SuffixProperty);

   public static void SetHintForeground(DependencyObject element, Brush value)
      => element.SetValue(HintForegroundProperty, value);

   public static Brush GetHintForeground(DependencyObject element)
      => (Brush)element.GetValue(HintForegroundProperty);

   public static bool GetHasText(DependencyObject obj)
      => (bool)obj.GetValue(HasTextProperty);

   public static void SetHasText(DependencyObject obj, bool value)
      => obj.SetValue(HasTextProperty, value);

   public static bool GetMonitorText(DependencyObject obj)
      => (bool)obj.GetValue(MonitorTextProperty);

   public static void SetMonitorText(DependencyObject obj, bool value)
      => obj.SetValue(MonitorTextProperty, value);

   private static void OnMonitorTextChanged(DependencyObject d,
                                            DependencyPropertyChangedEventArgs e)
   {
      if (d is TextBox tb)
      {
         // The callback runs only when the value actually changes, so setting true twice does not
         // subscribe the handler twice.
         if ((bool)e.NewValue)
         {
            tb.TextChanged += Tb_TextChanged;
            // TextChanged does not fire for text that is already present, so a box preloaded with
            // "abc" gets HasText true here rather than waiting for an edit.
            UpdateHasText(tb);
         }
         else
         {
            tb.TextChanged -= Tb_TextChanged;
         }
      }
   }

   private static void Tb_TextChanged(object sender, TextChangedEventArgs e)
   {
      if (sender is TextBox tb)
         UpdateHasText(tb);
   }

   /// <summary>
   /// Null or empty text gives false, and a single space gives true, since only emptiness is
   /// checked.
   /// </summary>
   private static void UpdateHasText(TextBox tb)
      => SetHasText(tb, !string.IsNullOrEmpty(tb.Text));

   public static void SetShowClearButton(DependencyObject element, bool value) { element.SetValue(ShowClearButtonProperty, value); }

   public static bool GetShowClearButton(DependencyObject element)
   {
      return (bool)element.GetValue(ShowClearButtonProperty);
   }
}
