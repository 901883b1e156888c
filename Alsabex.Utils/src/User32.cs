/*
 * Declares the user32 window and device-context calls that Gdi32.CaptureWindow uses to get and
 * release a window's DC and read its client size.
 */
using System.Runtime.InteropServices;

namespace Alsabex.Utils
{
    public class User32
    {
        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        public static extern System.IntPtr GetDesktopWindow();

        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        public static extern System.IntPtr GetWindowDC(System.IntPtr hWnd);

        /// <summary>
        /// Every DC obtained here must be given back through ReleaseDC with the same window handle,
        /// as CaptureWindow does.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDC")]
        public static extern System.IntPtr GetDC(System.IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern System.IntPtr ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern System.IntPtr GetWindowRect(System.IntPtr hWnd, ref RECT rect);

        [DllImport("user32.dll", EntryPoint = "GetClientRect")]
        public static extern System.IntPtr GetClientRect(System.IntPtr hWnd, ref RECT rect);

        /// <summary>
        /// Fields are in left, top, right, bottom order to match the native rectangle layout that
        /// is passed by ref.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
