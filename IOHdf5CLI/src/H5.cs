using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The HDF5 C API calls the wrapper uses (libhdf5 1.10: hid_t = long, hsize_t = ulong, size_t =
/// UIntPtr). "hdf5" and "dl" are mapped to the installed libraries by IOHdf5CLI.dll.config.
/// </summary>
internal static class H5
{
    const string Lib = "hdf5";
    // The same library as the dllmap target; opened again only to read its exported type ids.
    const string LibFile = "libhdf5_serial.so.103";

    /// <summary>
    /// In the HDF5 C API, H5P_DEFAULT and H5S_ALL are both 0.
    /// </summary>
    public const long P_DEFAULT = 0, S_ALL = 0;
    public const uint F_ACC_RDONLY = 0, F_ACC_RDWR = 1, F_ACC_TRUNC = 2;
    /// <summary>
    /// This is H5S_UNLIMITED, the all-ones hsize_t. It is used as the maximum extent of a dataset
    /// that can grow.
    /// </summary>
    public const ulong S_UNLIMITED = ulong.MaxValue;

    /// <summary>
    /// These ids are global variables in the library, not constants, so they are read at run time
    /// after H5open.
    /// </summary>
    public static readonly long NATIVE_FLOAT, NATIVE_INT, NATIVE_INT64, NATIVE_UINT64, C_S1, CLS_DATASET_CREATE;

    static H5()
    {
        // H5open must come first. The global type ids hold valid values only after the library is
        // initialised.
        H5open();
        // Errors are reported by return codes and thrown as IOException, not printed.
        H5Eset_auto2(0, IntPtr.Zero, IntPtr.Zero);
        // Mode 2 is RTLD_NOW. Opening a library that is already loaded gives the same instance, so
        // the ids read are the ones the calls below accept.
        IntPtr lib = dlopen(LibFile, 2);
        // dlsym gives the address of the global variable, and ReadInt64 reads the hid_t stored
        // there.
        Func<string, long> id = name => Marshal.ReadInt64(dlsym(lib, name));
        NATIVE_FLOAT = id("H5T_NATIVE_FLOAT_g");
        NATIVE_INT = id("H5T_NATIVE_INT_g");
        NATIVE_INT64 = id("H5T_NATIVE_INT64_g");
        NATIVE_UINT64 = id("H5T_NATIVE_UINT64_g");
        C_S1 = id("H5T_C_S1_g");
        CLS_DATASET_CREATE = id("H5P_CLS_DATASET_CREATE_ID_g");
    }

    /// <summary>
    /// Non-negative ids and status codes pass through unchanged. Example: Check(-1, "open", "x")
    /// throws "HDF5: open failed for 'x'".
    /// </summary>
    public static long Check(long result, string what, string name)
    {
        if (result < 0)
            throw new IOException("HDF5: " + what + " failed for '" + name + "'");
        return result;
    }

    [DllImport("dl")] static extern IntPtr dlopen(string file, int mode);
    [DllImport("dl")] static extern IntPtr dlsym(IntPtr handle, string name);

    [DllImport(Lib)] static extern int H5open();
    [DllImport(Lib)] static extern int H5Eset_auto2(long estack, IntPtr func, IntPtr data);

    [DllImport(Lib)] public static extern long H5Fcreate(string name, uint flags, long fcpl, long fapl);
    [DllImport(Lib)] public static extern long H5Fopen(string name, uint flags, long fapl);
    [DllImport(Lib)] public static extern int H5Fclose(long file);
    [DllImport(Lib)] public static extern int H5Fget_filesize(long file, out ulong size);

    [DllImport(Lib)] public static extern long H5Gcreate2(long loc, string name, long lcpl, long gcpl, long gapl);
    [DllImport(Lib)] public static extern long H5Gopen2(long loc, string name, long gapl);
    [DllImport(Lib)] public static extern int H5Gclose(long group);

    [DllImport(Lib)] public static extern int H5Lexists(long loc, string name, long lapl);
    [DllImport(Lib)] public static extern int H5Ldelete(long loc, string name, long lapl);

    [DllImport(Lib)] public static extern long H5Screate(int type);
    [DllImport(Lib)] public static extern long H5Screate_simple(int rank, ulong[] dims, ulong[] maxdims);
    [DllImport(Lib)] public static extern int H5Sget_simple_extent_ndims(long space);
    [DllImport(Lib)] public static extern int H5Sget_simple_extent_dims(long space, ulong[] dims, ulong[] maxdims);
    [DllImport(Lib)] public static extern int H5Sselect_hyperslab(long space, int op, ulong[] start, ulong[] stride, ulong[] count, ulong[] block);
    [DllImport(Lib)] public static extern int H5Sclose(long space);

    [DllImport(Lib)] public static extern long H5Pcreate(long cls);
    [DllImport(Lib)] public static extern int H5Pset_chunk(long plist, int rank, ulong[] dims);
    [DllImport(Lib)] public static extern int H5Pclose(long plist);

    [DllImport(Lib)] public static extern long H5Tcopy(long type);
    [DllImport(Lib)] public static extern int H5Tset_size(long type, UIntPtr size);
    [DllImport(Lib)] public static extern int H5Tset_cset(long type, int cset);
    /// <summary>
    /// size_t maps to UIntPtr. A result of 0 means the call failed.
    /// </summary>
    [DllImport(Lib)] public static extern UIntPtr H5Tget_size(long type);
    [DllImport(Lib)] public static extern int H5Tclose(long type);

    [DllImport(Lib)] public static extern long H5Dcreate2(long loc, string name, long type, long space, long lcpl, long dcpl, long dapl);
    [DllImport(Lib)] public static extern long H5Dopen2(long loc, string name, long dapl);
    [DllImport(Lib)] public static extern long H5Dget_space(long dataset);
    [DllImport(Lib)] public static extern long H5Dget_type(long dataset);
    [DllImport(Lib)] public static extern int H5Dset_extent(long dataset, ulong[] size);
    [DllImport(Lib)] public static extern int H5Dwrite(long dataset, long memType, long memSpace, long fileSpace, long xfer, IntPtr buf);
    [DllImport(Lib)] public static extern int H5Dread(long dataset, long memType, long memSpace, long fileSpace, long xfer, IntPtr buf);
    [DllImport(Lib)] public static extern int H5Dclose(long dataset);
}
