using System.Windows.Forms;
using System.IO.MemoryMappedFiles;

namespace FendaRel
{
    /// <summary>
    /// Provides static methods to handle data buffers.
    /// </summary>
    public class DataBufferController
    {
        /// <summary>
        /// Holds the most recent buffer so that consumers registering late can fetch it through
        /// GetDataBuffer.
        /// </summary>
        private static IDataBuffer m_CurrentDataBuffer = null;
        public static event NewDataBufferReady OnNewDataBufferReady;

        private DataBufferController()
        {
        }

        /// <summary>
        /// Copies the event to a local first, so a handler removed on another thread cannot leave a
        /// null delegate between the check and the call.
        /// </summary>
        protected static void raise_OnNewDataBufferReady(IDataBuffer dataBuffer)
        {
            NewDataBufferReady evt = OnNewDataBufferReady;
            if (evt != null)
                evt(dataBuffer);
        }

        /// <summary>
        /// Returns the current data buffer.
        /// </summary>
        /// <returns>Current data buffer</returns>
        public static IDataBuffer GetDataBuffer ()
        {
            return m_CurrentDataBuffer;
        }

        /// <summary>
        /// Sets the current data buffer and raises the OnNewDataBufferReady event.
        /// Each devices that produces data buffers should call this method after every
        /// acquisition cycle.
        /// </summary>
        /// <param name="dataBuffer"></param>
        public static void SignalNewDataBufferReady (IDataBuffer dataBuffer)
        {
            // The buffer is stored before handlers run, so a handler calling GetDataBuffer already
            // sees the new buffer.
            m_CurrentDataBuffer = dataBuffer;
            // This check reads the event field twice without a local copy, unlike
            // raise_OnNewDataBufferReady.
            if (OnNewDataBufferReady != null)
                OnNewDataBufferReady (dataBuffer);          
        }
    }
}
