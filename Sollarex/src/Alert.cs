using System.Runtime.InteropServices;

namespace Sollarex {
    internal class Alert {
        #region Static Standard Display\Interaction Methods
        [DllImport("user32.dll")]
        public static extern int MessageBox(System.IntPtr hWnd, string text, string caption, int options);
        /// <summary>
        /// MB_OK is 0, so the options select a plain single-button box.
        /// </summary>
        private static long MB_OK = 0x00000000, MB_YESNO = 0x00000004, MB_DEFBUTTON2 = 0x00000100;
        private static int IDOK = 0x1, IDYES = 0x6, IDNO = 0x7;

        /// <summary>
        /// Shows a modal Win32 message box with no owner window and the caption "Alert". It returns
        /// true when MessageBox reports IDOK, and false if the call fails and returns 0.
        /// </summary>
        public static bool Show(string Message) {
            return MessageBox(System.IntPtr.Zero, Message
                , "Alert", (int)MB_OK) == IDOK;
        }
        #endregion
    }
}
