/*
 * Declares an abstract element that stores and loads data by string key. Subclasses can check for
 * a key, get its size, close the element and hint a transfer rate. Data can be written and read as
 * scalars, strings, boxed objects, 2D arrays, or jagged arrays of 2D float arrays with sample and
 * frame offsets. The readByRef overloads take the destination by reference. Also gives
 * IOControllerHdf5CLI the standard Dispose pattern around ReleaseNative.
 */
using System;

public abstract class IOElementCLI
{
    public abstract bool contains(string key);
    public abstract ulong[] size(string key);
    public abstract void close();
    public abstract ulong getFileSize();
    public abstract void giveTransferRateHint(int rate);
    public abstract void giveTransferRateHint(float rate);

    //float[][,]
    public abstract void write(string key, float[][,] samples, ulong samples_offset, ulong frame_offset);
    //uint32[,]
    public abstract void write(string key, ulong[,] samples, ulong offset, ulong nr_samples);
    public abstract void write(string key, int[,] samples, ulong offset, ulong nr_samples);
    //float[,]
    public abstract void write(string key, float[,] samples, ulong offset, ulong nr_samples);
    public abstract void write(string key, object value);
    public abstract void write(string key, string value);
    public abstract void write(string key, int value);
    public abstract void write(string key, long value);
    public abstract void write(string key, float value);

    //float[][,]
    public abstract void read(string key, float[][,] destination, ulong source_offset_samples, ulong nr_samples, ulong source_offset_frames, ulong nr_frames);
    //float[,]
    public abstract void read(string key, float[,] destination, ulong source_offset_samples, ulong nr_samples);
    /// <summary>
    /// Returns a boxed object whose kind the caller picks through type, so the result must be cast.
    /// </summary>
    public abstract object read(string key, Type type);
    /// <summary>
    /// Takes value by ref, unlike the int, long and float overloads that use out, so the caller
    /// must assign the string before the call.
    /// </summary>
    public abstract void read(string key, ref string value);
    public abstract void read(string key, out int value);
    public abstract void read(string key, out long value);
    public abstract void read(string key, out float value);

    //float[][,]
    public abstract void readByRef(string key, ref float[][,] destination, ulong source_offset_samples, ulong nr_samples, ulong source_offset_frames, ulong nr_frames);
    //uint32[,]
    public abstract void readByRef(string key, ref ulong[,] destination, ulong source_offset_samples, ulong nr_samples);
    //int[,]
    public abstract void readByRef(string key, ref int[,] destination, ulong source_offset_samples, ulong nr_samples);
    //float[,]
    public abstract void readByRef(string key, ref float[,] destination, ulong source_offset_samples, ulong nr_samples);
}

//IOController

public unsafe partial class IOControllerHdf5CLI : IDisposable
{
    protected virtual void Dispose(bool disposing)
    {
        // Ignores the disposing flag, so every path through Dispose releases in the same way.
        ReleaseNative();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
