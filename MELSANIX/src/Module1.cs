using System;
using System.Runtime.InteropServices;

namespace MELSANIX
{
    /// <summary>
    /// Native memory of the detector's buffers: gd gives a zeroed block of the given number of
    /// bytes, gc releases it.
    /// </summary>
    internal static unsafe class Module1
    {
        public static void* gd(ulong bytes)
        {
            IntPtr block = Marshal.AllocHGlobal((IntPtr)(long)bytes);
            byte* bytePointer = (byte*)block;
            for (ulong i = 0; i < bytes; i++)
                bytePointer[i] = 0;
            return bytePointer;
        }

        public static void gc(void* block)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }
}
