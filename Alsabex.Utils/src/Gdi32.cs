/*
 * Copies a window's client area into a managed Image through GDI. It blits the window's device
 * context into a bitmap that is selected into a memory context, releases the native handles and
 * hands the pixels to GDI+. The User32 declarations supply the window DC and the client rectangle.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Alsabex.Utils
{
    public class Gdi32
    {
        /// <summary>
        /// Raster operation code that tells BitBlt to copy source pixels to the destination
        /// unchanged.
        /// </summary>
        public const int SRCCOPY = 0x00CC0020;

        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern bool BitBlt(System.IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, System.IntPtr hObjectSource, int nXSrc, int nYSrc, int dwRop);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap")]
        public static extern System.IntPtr CreateCompatibleBitmap(System.IntPtr hDC, int nWidth, int nHeight);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        public static extern System.IntPtr CreateCompatibleDC(System.IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        public static extern bool DeleteDC(System.IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(System.IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        public static extern System.IntPtr SelectObject(System.IntPtr hDC, System.IntPtr hObject);

        public static Image CaptureWindow(System.IntPtr handle)
        {
            System.IntPtr hdcSrc = User32.GetDC(handle);
            User32.RECT windowRect = new User32.RECT();
            User32.GetClientRect(handle, ref windowRect);

            // GetClientRect reports client coordinates, so left and top are 0; a 300 by 200 client
            // area gives width 300 and height 200.
            int width = windowRect.right - windowRect.left;
            int height = windowRect.bottom - windowRect.top;

            System.IntPtr hdcDest = CreateCompatibleDC(hdcSrc);
            System.IntPtr hBitmap = CreateCompatibleBitmap(hdcSrc, width, height);

            System.IntPtr hOld = SelectObject(hdcDest, hBitmap);
            System.Console.WriteLine(windowRect.left + " " + windowRect.top + " " + windowRect.bottom + " " + windowRect.right);
            BitBlt(hdcDest, 0, 0, width, height, hdcSrc, 0, 0, SRCCOPY);
            // The old object is selected back before DeleteDC, so the memory context is deleted
            // without the bitmap still selected in it.
            SelectObject(hdcDest, hOld);
            DeleteDC(hdcDest);
            User32.ReleaseDC(handle, hdcSrc);

            // FromHbitmap makes its own copy of the pixels, which is why the GDI bitmap can be
            // deleted straight afterwards.
            Image img = Image.FromHbitmap(hBitmap);
            DeleteObject(hBitmap);
            return img;
        }
    }
}
