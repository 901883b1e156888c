using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One open section (HDF5 group). Sample blocks are [channel, sample] in memory and stored as
/// extendible chunked datasets of rows [sample, channel]; frame sets as [sample, channel, frame].
/// Scalars and XML text of objects are scalar datasets, replaced on each write.
/// </summary>
public unsafe partial class IOElementHdf5CLI
{
    private readonly IOControllerHdf5CLI controller_;
    private readonly string path_;
    /// <summary>
    /// After ReleaseNative this is -1, which marks the element as closed.
    /// </summary>
    private long group_;
    // rows per chunk of datasets created later (about one second of data)
    private ulong chunk_rows_ = 1024;

    internal IOElementHdf5CLI(IOControllerHdf5CLI controller, string path, long group)
    {
        controller_ = controller;
        path_ = path;
        group_ = group;
    }

    /// <summary>
    /// A second call returns early, so the group is closed and the controller released only once.
    /// </summary>
    void ReleaseNative()
    {
        if (group_ < 0)
            return;
        H5.H5Gclose(group_);
        group_ = -1;
        controller_.Release(path_);
    }

    public override void close() { CloseSynchronized(); }

    public override bool contains(string key)
    {
        // A negative result from H5Lexists is an error, and it counts as absent here.
        lock (read_monitor_)
            return H5.H5Lexists(group_, key, H5.P_DEFAULT) > 0;
    }

    public override ulong[] size(string key)
    {
        lock (read_monitor_)
        {
            long ds = H5.Check(H5.H5Dopen2(group_, key, H5.P_DEFAULT), "open", key);
            try { return Dims(ds); }
            finally { H5.H5Dclose(ds); }
        }
    }

    public override ulong getFileSize()
    {
        lock (read_monitor_)
            return controller_.FileSize(path_);
    }

    /// <summary>
    /// Rates of zero or less are ignored. The hint only affects datasets created after it. Example:
    /// a rate of 512 gives chunks of 512 rows.
    /// </summary>
    public override void giveTransferRateHint(int rate) { if (rate > 0) chunk_rows_ = (ulong)rate; }
    /// <summary>
    /// Rounded up; 250.2 becomes 251.
    /// </summary>
    public override void giveTransferRateHint(float rate) { giveTransferRateHint((int)Math.Ceiling(rate)); }

    // ---- sample blocks ----

    public override void write(string key, float[,] samples, ulong offset, ulong nr_samples) { Write2D(key, samples, offset, nr_samples, H5.NATIVE_FLOAT); }
    public override void write(string key, int[,] samples, ulong offset, ulong nr_samples) { Write2D(key, samples, offset, nr_samples, H5.NATIVE_INT); }
    public override void write(string key, ulong[,] samples, ulong offset, ulong nr_samples) { Write2D(key, samples, offset, nr_samples, H5.NATIVE_UINT64); }

    public override void read(string key, float[,] destination, ulong source_offset_samples, ulong nr_samples)
    {
        Read2D(key, destination, source_offset_samples, nr_samples, H5.NATIVE_FLOAT);
    }
    public override void readByRef(string key, ref float[,] destination, ulong source_offset_samples, ulong nr_samples)
    {
        destination = Read2D(key, destination, source_offset_samples, nr_samples, H5.NATIVE_FLOAT);
    }
    public override void readByRef(string key, ref int[,] destination, ulong source_offset_samples, ulong nr_samples)
    {
        destination = Read2D(key, destination, source_offset_samples, nr_samples, H5.NATIVE_INT);
    }
    public override void readByRef(string key, ref ulong[,] destination, ulong source_offset_samples, ulong nr_samples)
    {
        destination = Read2D(key, destination, source_offset_samples, nr_samples, H5.NATIVE_UINT64);
    }

    // writes columns 0..nr_samples-1 of [channel, sample] to rows offset.. of the dataset
    void Write2D<T>(string key, T[,] samples, ulong offset, ulong nr_samples, long type)
    {
        // Only the first nr_samples columns are written. Asking for more columns than the array
        // has throws. Example with 2 channels and 3 samples: rows = c0s0, c1s0, c0s1, c1s1, c0s2,
        // c1s2.
        int channels = samples.GetLength(0), n = (int)nr_samples;
        T[] rows = new T[n * channels];
        for (int s = 0; s < n; s++)
            for (int c = 0; c < channels; c++)
                rows[s * channels + c] = samples[c, s];
        // Everywhere in this class the write lock is taken before the read lock. Keeping that
        // order avoids a deadlock between writers.
        lock (write_monitor_)
            lock (read_monitor_)
                WriteBlock(key, type, rows, new[] { offset, 0ul }, new[] { nr_samples, (ulong)channels });
    }

    // fills destination[channel, 0..nr_samples-1]; allocates it if null, of other channels or too short
    T[,] Read2D<T>(string key, T[,] destination, ulong offset, ulong nr_samples, long type)
    {
        lock (read_monitor_)
        {
            // The channel count comes from the stored dataset, not from destination. A missing key
            // throws IOException here.
            int channels = (int)size(key)[1], n = (int)nr_samples;
            // A destination with the same channel count and at least n columns is reused. Its
            // columns from n onward are left untouched.
            if (destination == null || destination.GetLength(0) != channels || destination.GetLength(1) < n)
                destination = new T[channels, n];
            T[] rows = new T[n * channels];
            ReadBlock(key, type, rows, new[] { offset, 0ul }, new[] { nr_samples, (ulong)channels });
            for (int s = 0; s < n; s++)
                for (int c = 0; c < channels; c++)
                    destination[c, s] = rows[s * channels + c];
            return destination;
        }
    }

    // ---- frame sets: each frame [channel, sample], on disk [sample, channel, frame] ----

    public override void write(string key, float[][,] samples, ulong samples_offset, ulong frame_offset)
    {
        // Every frame must have the channel and sample counts of frame 0. An empty frame array
        // throws here.
        int frames = samples.Length, channels = samples[0].GetLength(0), n = samples[0].GetLength(1);
        float[] data = new float[n * channels * frames];
        for (int s = 0; s < n; s++)
            for (int c = 0; c < channels; c++)
                for (int f = 0; f < frames; f++)
                    data[(s * channels + c) * frames + f] = samples[f][c, s];
        lock (write_monitor_)
            lock (read_monitor_)
                WriteBlock(key, H5.NATIVE_FLOAT, data, new[] { samples_offset, 0ul, frame_offset },
                           new[] { (ulong)n, (ulong)channels, (ulong)frames });
    }

    public override void read(string key, float[][,] destination, ulong source_offset_samples, ulong nr_samples, ulong source_offset_frames, ulong nr_frames)
    {
        ReadFrames(key, destination, source_offset_samples, nr_samples, source_offset_frames, nr_frames);
    }

    public override void readByRef(string key, ref float[][,] destination, ulong source_offset_samples, ulong nr_samples, ulong source_offset_frames, ulong nr_frames)
    {
        // A new jagged array is always allocated here; the frames themselves are allocated in
        // ReadFrames.
        destination = new float[nr_frames][,];
        ReadFrames(key, destination, source_offset_samples, nr_samples, source_offset_frames, nr_frames);
    }

    void ReadFrames(string key, float[][,] destination, ulong sOff, ulong nS, ulong fOff, ulong nF)
    {
        lock (read_monitor_)
        {
            int channels = (int)size(key)[1], n = (int)nS, frames = (int)nF;
            float[] data = new float[n * channels * frames];
            ReadBlock(key, H5.NATIVE_FLOAT, data, new[] { sOff, 0ul, fOff }, new[] { nS, (ulong)channels, nF });
            for (int f = 0; f < frames; f++)
            {
                // Only null frames are allocated. An existing frame is reused as it is and must be
                // at least [channels, n].
                if (destination[f] == null)
                    destination[f] = new float[channels, n];
                for (int s = 0; s < n; s++)
                    for (int c = 0; c < channels; c++)
                        destination[f][c, s] = data[(s * channels + c) * frames + f];
            }
        }
    }

    // ---- scalars and objects ----

    public override void write(string key, int value) { WriteScalar(key, H5.NATIVE_INT, (IntPtr)(&value)); }
    public override void write(string key, long value) { WriteScalar(key, H5.NATIVE_INT64, (IntPtr)(&value)); }
    public override void write(string key, float value) { WriteScalar(key, H5.NATIVE_FLOAT, (IntPtr)(&value)); }

    public override void read(string key, out int value) { int v; ReadScalar(key, H5.NATIVE_INT, (IntPtr)(&v)); value = v; }
    public override void read(string key, out long value) { long v; ReadScalar(key, H5.NATIVE_INT64, (IntPtr)(&v)); value = v; }
    public override void read(string key, out float value) { float v; ReadScalar(key, H5.NATIVE_FLOAT, (IntPtr)(&v)); value = v; }

    // UTF-8, stored null-terminated in a fixed-length string
    public override void write(string key, string value)
    {
        // The terminator is part of the stored size, so the reader can stop at it. Example: "abc"
        // is stored in 4 bytes.
        byte[] bytes = Encoding.UTF8.GetBytes(value + "\0");
        lock (write_monitor_)
            lock (read_monitor_)
            {
                // The copy is resized, so the library's shared C_S1 type is never changed.
                long type = H5.H5Tcopy(H5.C_S1);
                try
                {
                    H5.H5Tset_size(type, (UIntPtr)bytes.Length);
                    // Charset 1 marks the string as UTF-8.
                    H5.H5Tset_cset(type, 1);
                    fixed (byte* p = bytes)
                        WriteScalar(key, type, (IntPtr)p);
                }
                finally { H5.H5Tclose(type); }
            }
    }

    public override void read(string key, ref string value)
    {
        lock (read_monitor_)
        {
            long ds = H5.Check(H5.H5Dopen2(group_, key, H5.P_DEFAULT), "open", key);
            long type = H5.H5Dget_type(ds);
            try
            {
                // The buffer has the stored type's size, and reading with the file's own type
                // means no conversion takes place.
                byte[] bytes = new byte[(int)H5.H5Tget_size(type)];
                fixed (byte* p = bytes)
                    H5.Check(H5.H5Dread(ds, type, H5.S_ALL, H5.S_ALL, H5.P_DEFAULT, (IntPtr)p), "read", key);
                // The text ends at the first zero byte. If no zero byte is found, the whole buffer
                // is used.
                int end = Array.IndexOf(bytes, (byte)0);
                value = Encoding.UTF8.GetString(bytes, 0, end < 0 ? bytes.Length : end);
            }
            finally
            {
                H5.H5Tclose(type);
                H5.H5Dclose(ds);
            }
        }
    }

    // the object's XmlSerializer text
    public override void write(string key, object value)
    {
        StringWriter text = new StringWriter();
        new XmlSerializer(value.GetType()).Serialize(text, value);
        write(key, text.ToString());
    }

    public override object read(string key, Type type)
    {
        string text = null;
        read(key, ref text);
        return new XmlSerializer(type).Deserialize(new StringReader(text));
    }

    // ---- datasets ----

    void WriteScalar(string key, long type, IntPtr value)
    {
        lock (write_monitor_)
            lock (read_monitor_)
            {
                // The dataset is deleted and created again, so a later write may change its type
                // or size, for example a longer string.
                if (H5.H5Lexists(group_, key, H5.P_DEFAULT) > 0)
                    H5.Check(H5.H5Ldelete(group_, key, H5.P_DEFAULT), "replace", key);
                // 0 is H5S_SCALAR, a dataspace with a single element.
                long space = H5.H5Screate(0);
                long ds = H5.Check(H5.H5Dcreate2(group_, key, type, space, H5.P_DEFAULT, H5.P_DEFAULT, H5.P_DEFAULT), "create", key);
                H5.H5Sclose(space);
                try { H5.Check(H5.H5Dwrite(ds, type, H5.S_ALL, H5.S_ALL, H5.P_DEFAULT, value), "write", key); }
                finally { H5.H5Dclose(ds); }
            }
    }

    void ReadScalar(string key, long type, IntPtr value)
    {
        lock (read_monitor_)
        {
            long ds = H5.Check(H5.H5Dopen2(group_, key, H5.P_DEFAULT), "open", key);
            try { H5.Check(H5.H5Dread(ds, type, H5.S_ALL, H5.S_ALL, H5.P_DEFAULT, value), "read", key); }
            finally { H5.H5Dclose(ds); }
        }
    }

    // writes the block at start, creating the dataset or growing it as far as needed
    void WriteBlock(string key, long type, Array data, ulong[] start, ulong[] count)
    {
        // An empty block never creates a dataset, so contains stays false for a key that was only
        // written with zero samples.
        if (data.Length == 0)
            return;
        int rank = count.Length;
        ulong[] end = new ulong[rank];
        // Example: start {1000, 0} and count {256, 8} give end {1256, 8}.
        for (int i = 0; i < rank; i++)
            end[i] = start[i] + count[i];
        long ds;
        if (H5.H5Lexists(group_, key, H5.P_DEFAULT) > 0)
        {
            ds = H5.Check(H5.H5Dopen2(group_, key, H5.P_DEFAULT), "open", key);
            ulong[] dims = Dims(ds);
            bool grow = false;
            for (int i = 0; i < rank; i++)
                if (end[i] > dims[i]) { dims[i] = end[i]; grow = true; }
            if (grow && H5.H5Dset_extent(ds, dims) < 0)
            {
                H5.H5Dclose(ds);
                H5.Check(-1, "extend", key);
            }
        }
        else
        {
            ulong[] max = new ulong[rank], chunk = (ulong[])count.Clone();
            for (int i = 0; i < rank; i++)
                max[i] = H5.S_UNLIMITED;
            // A 2-D chunk is chunk_rows_ rows of all channels. Any other rank is treated as a
            // frame set, chunked one frame deep.
            if (rank == 2) chunk[0] = chunk_rows_; else chunk[2] = 1;
            // The first extent is end, not count, so a first write at an offset also creates the
            // rows before it. Unlimited maximum extents need chunking, which is why the chunk
            // property is set.
            long space = H5.H5Screate_simple(rank, end, max), dcpl = H5.H5Pcreate(H5.CLS_DATASET_CREATE);
            H5.H5Pset_chunk(dcpl, rank, chunk);
            ds = H5.H5Dcreate2(group_, key, type, space, H5.P_DEFAULT, dcpl, H5.P_DEFAULT);
            H5.H5Pclose(dcpl);
            H5.H5Sclose(space);
            // The check comes after the property list and the space are closed, so they are
            // released even when create fails.
            H5.Check(ds, "create", key);
        }
        Transfer(ds, key, type, data, start, count, true);
    }

    void ReadBlock(string key, long type, Array data, ulong[] start, ulong[] count)
    {
        if (data.Length == 0)
            return;
        // No range check is done here. A block past the stored extent fails in the hyperslab
        // selection and throws.
        long ds = H5.Check(H5.H5Dopen2(group_, key, H5.P_DEFAULT), "open", key);
        Transfer(ds, key, type, data, start, count, false);
    }

    // moves one hyperslab between data and the dataset, then closes the dataset
    static void Transfer(long ds, string key, long type, Array data, ulong[] start, ulong[] count, bool write)
    {
        // The memory space has the shape count. data must hold exactly the product of count
        // elements, in row-major order.
        long file = H5.H5Dget_space(ds), mem = H5.H5Screate_simple(count.Length, count, null);
        // The array is pinned so the garbage collector can't move it during the native call.
        GCHandle pin = GCHandle.Alloc(data, GCHandleType.Pinned);
        try
        {
            // Op 0 is H5S_SELECT_SET. A null stride and block both mean 1.
            H5.Check(H5.H5Sselect_hyperslab(file, 0, start, null, count, null), "select", key);
            IntPtr p = pin.AddrOfPinnedObject();
            H5.Check(write ? H5.H5Dwrite(ds, type, mem, file, H5.P_DEFAULT, p)
                           : H5.H5Dread(ds, type, mem, file, H5.P_DEFAULT, p), write ? "write" : "read", key);
        }
        finally
        {
            // Transfer owns ds and always closes it, including when the transfer fails.
            pin.Free();
            H5.H5Sclose(mem);
            H5.H5Sclose(file);
            H5.H5Dclose(ds);
        }
    }

    static ulong[] Dims(long ds)
    {
        long space = H5.H5Dget_space(ds);
        // A negative ndims is an error, and it gives an empty dims array.
        ulong[] dims = new ulong[Math.Max(0, H5.H5Sget_simple_extent_ndims(space))];
        H5.H5Sget_simple_extent_dims(space, dims, null);
        H5.H5Sclose(space);
        return dims;
    }
}
