using System;
using System.Runtime.InteropServices;

namespace MELSANIX
{
    /// <summary>
    /// Native memory of the detector's buffers: AllocateZeroed gives a zeroed block of the given
    /// number of bytes, Free releases it.
    /// </summary>
    internal static unsafe class NativeMemory
    {
        public static void* AllocateZeroed(ulong bytes)
        {
            IntPtr block = Marshal.AllocHGlobal((IntPtr)(long)bytes);
            byte* bytePointer = (byte*)block;
            for (ulong i = 0; i < bytes; i++)
                bytePointer[i] = 0;
            return bytePointer;
        }

        public static void Free(void* block)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }
}
