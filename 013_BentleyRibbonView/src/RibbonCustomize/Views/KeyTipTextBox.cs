using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Bentley.RibbonView.RibbonCustomize.Views
{
    /// <summary>
    /// Text box for a key tip that lets through only single letters or digits.
    /// </summary>
    public class KeyTipTextBox : TextBox
    {
        public KeyTipTextBox()
            : base()
        {
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Escape)
            {
                return;     /// note not to count keystroke for cntrl-back space
            }
            // Key.ToString names keys like "A" or "D5", so any name longer than one character is
            // blocked unless the mapping below turns it into a digit.
            string lastKey = e.Key.ToString().ToLower();
            int key = (int)e.Key;
            //D0 = 34
            //D9 = 43
            if(key >= 74 && key <= 83)          //normal interpretaion for keypad
            {
                int keypadKeyNumber = key - 74;
                lastKey = keypadKeyNumber.ToString();
            }
            if (key >= 34 && key <= 43)     //found keytips as numeric are not legal - patch to D1 - D9 numbering from charater map!
            {
                // D0 to D9 (34 to 43) map to their digit; D5 is 39, and 39 - 34 gives "5".
                lastKey = (key - 34).ToString();
            }
            if (lastKey.Length > 1 || lastKey.Length <= 0)
            {
                e.Handled = true;            //cancels keystroke function
                return;
            }

            // A single character that is neither letter nor digit is blocked as well.
            if (!Char.IsLetterOrDigit(lastKey[0]))
            {
                e.Handled = true;               //cancels keystroke function
            }
        }
    }
}
