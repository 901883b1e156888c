/*
 * Adds locked and unlocked release paths: Dispose(true) takes the shared write and read locks
 * before ReleaseNative, while Dispose(false) calls it without locking.
 */
using System;

public unsafe partial class IOElementHdf5CLI : IOElementCLI, IDisposable
{
    /// <summary>
    /// Static, so every instance shares these locks.
    /// </summary>
    static internal object read_monitor_ = new object();
    static internal object write_monitor_ = new object();

    //protect accesses in multithreading scenarios
    void CloseSynchronized()
    {
        lock (write_monitor_)
            lock (read_monitor_)
                ReleaseNative();
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            CloseSynchronized();
        }
        else
        {
            ReleaseNative();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
