using System.Windows;
using System.Windows.Controls;

namespace BrideBex.Themes;

public class BrideBexCard : ContentControl
{
   static BrideBexCard()
   {
      // Default style lookup uses this type as the key, so the theme needs a style targeting
      // BrideBexCard to give the card a template.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(BrideBexCard), new FrameworkPropertyMetadata(typeof(BrideBexCard)));
   }
}
