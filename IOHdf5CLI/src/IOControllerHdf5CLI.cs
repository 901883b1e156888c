using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Opens sections (HDF5 groups) of files as IOElementCLI. A file stays open while any of its
/// elements is open, so further sections of it can be opened meanwhile (per-path reference count).
/// </summary>
public partial class IOControllerHdf5CLI
{
    class OpenFile { public long id; public int refs; }
    private readonly Dictionary<string, OpenFile> files_ = new Dictionary<string, OpenFile>();

    /// <summary>Opens an existing section of an existing file; throws IOException if either is missing.</summary>
    public IOElementCLI openReadOnly(string file, string section)
    {
        return Open(file, section, H5.F_ACC_RDONLY);
    }

    /// <summary>Creates the file (truncating it) or, if it is open here, replaces the section.</summary>
    public IOElementCLI openOverWrite(string file, string section)
    {
        return Open(file, section, H5.F_ACC_TRUNC);
    }

    /// <summary>Opens an existing file and the section, creating the section if needed.</summary>
    public IOElementCLI openReadWrite(string file, string section)
    {
        return Open(file, section, H5.F_ACC_RDWR);
    }

    IOElementCLI Open(string file, string section, uint mode)
    {
        string path = Path.GetFullPath(file);
        lock (IOElementHdf5CLI.write_monitor_)
            lock (IOElementHdf5CLI.read_monitor_)
            {
                OpenFile f;
                if (!files_.TryGetValue(path, out f))
                {
                    long id = mode == H5.F_ACC_TRUNC ? H5.H5Fcreate(path, H5.F_ACC_TRUNC, H5.P_DEFAULT, H5.P_DEFAULT)
                                                     : H5.H5Fopen(path, mode, H5.P_DEFAULT);
                    files_[path] = f = new OpenFile { id = H5.Check(id, "open file", path) };
                }
                f.refs++;
                try
                {
                    bool exists = H5.H5Lexists(f.id, section, H5.P_DEFAULT) > 0;
                    if (exists && mode == H5.F_ACC_TRUNC)
                    {
                        H5.Check(H5.H5Ldelete(f.id, section, H5.P_DEFAULT), "delete section", section);
                        exists = false;
                    }
                    long group = exists || mode == H5.F_ACC_RDONLY
                        ? H5.H5Gopen2(f.id, section, H5.P_DEFAULT)
                        : H5.H5Gcreate2(f.id, section, H5.P_DEFAULT, H5.P_DEFAULT, H5.P_DEFAULT);
                    return new IOElementHdf5CLI(this, path, H5.Check(group, "open section", section));
                }
                catch
                {
                    Release(path);
                    throw;
                }
            }
    }

    /// <summary>Called by an element on close; the file is closed with its last element.</summary>
    internal void Release(string path)
    {
        OpenFile f;
        if (files_.TryGetValue(path, out f) && --f.refs == 0)
        {
            files_.Remove(path);
            H5.H5Fclose(f.id);
        }
    }

    internal ulong FileSize(string path)
    {
        ulong size;
        H5.Check(H5.H5Fget_filesize(files_[path].id, out size), "file size", path);
        return size;
    }

    void ReleaseNative()
    {
        lock (IOElementHdf5CLI.write_monitor_)
            lock (IOElementHdf5CLI.read_monitor_)
            {
                foreach (OpenFile f in files_.Values)
                    H5.H5Fclose(f.id);
                files_.Clear();
            }
    }
}
