using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TA.Recorder.Standard
{
    /// <summary>The keys a recorded keystroke text names, such as [ENTER] or [CTRL DOWN].</summary>
    public class KeyStrokeEvent
    {
        private static readonly Dictionary<string, Keys> keys = CreateKeys();

        private static Dictionary<string, Keys> CreateKeys()
        {
            Dictionary<string, Keys> table = new Dictionary<string, Keys>(StringComparer.OrdinalIgnoreCase)
            {
                { "ENTER", Keys.Enter }, { "TAB", Keys.Tab }, { "ESC", Keys.Escape }, { "SPACE", Keys.Space },
                { "BACKSPACE", Keys.Back }, { "DELETE", Keys.Delete }, { "INSERT", Keys.Insert },
                { "HOME", Keys.Home }, { "END", Keys.End }, { "PAGE UP", Keys.PageUp }, { "PAGE DOWN", Keys.PageDown },
                { "UP ARROW", Keys.Up }, { "DOWN ARROW", Keys.Down }, { "LEFT ARROW", Keys.Left }, { "RIGHT ARROW", Keys.Right },
                { "CTRL DOWN", Keys.ControlKey }, { "CTRL UP", Keys.ControlKey }, { "SHIFT DOWN", Keys.ShiftKey }, { "SHIFT UP", Keys.ShiftKey },
                { "ALT DOWN", Keys.Menu }, { "ALT UP", Keys.Menu }, { "WIN", Keys.LWin }, { "CAPS LOCK", Keys.CapsLock },
                { "NUM LOCK", Keys.NumLock }, { "PRINT SCREEN", Keys.PrintScreen },
            };
            for (int i = 1; i <= 12; i++)
                table["F" + i] = Keys.F1 + (i - 1);
            return table;
        }

        /// <summary>
        /// The key code the text names, written in brackets when bracketed is set; 0 when it names
        /// no key.
        /// </summary>
        public int GetKeyFromChar(string text, bool bracketed)
        {
            if (text == null)
                return 0;
            if (bracketed)
            {
                if (text.Length < 2 || text[0] != '[' || text[text.Length - 1] != ']')
                    return 0;
                text = text.Substring(1, text.Length - 2);
            }
            Keys key;
            return keys.TryGetValue(text.Trim(), out key) ? (int)key : 0;
        }
    }
}
