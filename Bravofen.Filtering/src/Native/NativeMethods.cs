using System;
using System.Runtime.InteropServices;

namespace Bravofen.Filtering.Native
{
    /// <summary>
    /// The filter state block that DigitalFilter holds a pointer to. It lives in unmanaged memory so that the
    /// filter can keep a pointer to its cancel flag; the work is done by the managed IirCascade it refers to.
    /// </summary>
    internal struct NativeBlock128
    {
        public IntPtr Cascade;
        public bool CancellationPending;
    }

    /// <summary>
    /// The filter engine's entry points, on top of a managed IirCascade.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        public static NativeBlock128* CreateFilter(IirCascade cascade)
        {
            var instance = (NativeBlock128*)Marshal.AllocHGlobal(sizeof(NativeBlock128));
            instance->Cascade = GCHandle.ToIntPtr(GCHandle.Alloc(cascade));
            instance->CancellationPending = false;
            return instance;
        }

        public static void DestroyFilter(NativeBlock128* instance)
        {
            GCHandle.FromIntPtr(instance->Cascade).Free();
            Marshal.FreeHGlobal((IntPtr)instance);
        }

        public static void InitializeFilter(NativeBlock128* instance, float[] initialSample) { Cascade(instance).Initialize(initialSample); }

        public static void ProcessFilter(NativeBlock128* instance, float[,] input, float[,] output, long sampleOffset, long sampleCount)
        {
            Cascade(instance).Process(input, output, sampleOffset, sampleCount, &instance->CancellationPending);
        }

        public static void ResetFilter(NativeBlock128* instance) { Cascade(instance).Reset(); }

        public static double GetFilterProgressPercentage(NativeBlock128* instance) { return Cascade(instance).Progress; }

        private static IirCascade Cascade(NativeBlock128* instance) { return (IirCascade)GCHandle.FromIntPtr(instance->Cascade).Target; }
    }
}
