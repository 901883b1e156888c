using System;
using System.Runtime.InteropServices;

namespace DllWrapper
{
    /// <summary>
    /// The property frame of olepro32 (Windows only), which shows the property pages of a filter
    /// or pin.
    /// </summary>
    public static class OlePro32Wrapper
    {
        [DllImport("olepro32.dll", CharSet = CharSet.Unicode)]
        public static extern int OleCreatePropertyFrame(IntPtr owner, int x, int y, string caption, int objects,
            [MarshalAs(UnmanagedType.Interface)] ref object unknowns, int pages, IntPtr pageClassIds, int locale,
            int reserved, IntPtr reservedPointer);
    }
}
