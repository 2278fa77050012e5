/*
 * Declares user32 keyboard functions and a sequentially laid-out struct for native keyboard data;
 * IsKeyDown is built on GetKeyState.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Linear.Common.Utilities
{
    public class Win32
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern int GetKeyState(int nVirtKey);

        [DllImport("user32")]
        public static extern int GetKeyboardState(byte[] pbKeyState);

        public static bool IsKeyDown(Keys key)
        {
            // GetKeyState sets the high-order bit, 32768, while the key is held; the mask ignores
            // the low-order toggle bit.
            return (GetKeyState((int)key) & 32768) == 32768;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class KeyboardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

 
    }
}
