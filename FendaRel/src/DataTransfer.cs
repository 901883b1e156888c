using System;
using System.Threading;
using System.ComponentModel;


namespace FendaRel
{
    /// <summary>
    /// Copies data from a data buffer and copies that data into a target object using
    /// a transfer delegate method. 
    /// </summary>
    public class DataTransfer
    {

#region Private Fields
        /// <summary>
        /// Buffer used to hold data temporarily. Used by transfer delegate.
        /// It's size is LocalBufferSize times the sampling frequency.
        /// </summary>
        float[,] m_LocalDataBuffer;
        /// <summary>
        /// Data buffer that provides data.
        /// </summary>
        IDataBuffer m_DataBuffer;
        /// <summary>
        /// True if background thread is transferring data.
        /// </summary>
        volatile bool m_Transferring;
        /// <summary>
        /// True if background thread has been started.
        /// </summary>
        volatile bool m_TransferStarted;
        /// <summary>
        /// Sample number transferred last.
        /// </summary>
        long m_PreviousSampleNumber;
        /// <summary>
        /// Lowest sample number of the last transfer.
        /// </summary>
        long m_LowestSampleNumber;
        /// <summary>
        /// Highest sample number of the last transfer.
        /// </summary>
        long m_HighestSampleNumber;
        /// <summary>
        /// Number of samples that should be transferred to target, if target method
        /// uses a data buffer.
        /// </summary>
        int m_NumberOfSamples;
        /// <summary>
        /// Buffer size of a single channel in local buffer.
        /// </summary>
        int m_ChannelBufferSize;
        /// <summary>
        /// Method that is called when data is transfered.
        /// </summary>
        TransferTargetDelegate m_TargetDelegate;
        /// <summary>
        /// Private instance of transfer delegate that will call actual target delegate 
        /// in case we use a Windows.Forms.
        /// </summary>
        TransferDelegate m_TransferDelegate;
        /// <summary>
        /// Thread used of asynchronous transfer.
        /// </summary>
        Thread m_TransferThread;
        /// <summary>
        /// Object on which Invoke will be called in case we transfer to a windows form.
        /// </summary>
        ISynchronizeInvoke m_SynchronizationObject;
#endregion

#region Properties
        /// <summary>
        /// Size of local buffer in seconds.
        /// This refers to the amount of time the buffer can keep the acquired 
        /// data. This value will be used during data transfer. 
        /// </summary>
        public int LocalBufferSize
        {
            get { return m_LocalBufferSize; }
            set { m_LocalBufferSize = value; }
        }
        int m_LocalBufferSize;

        /// <summary>
        /// Frequency at which reading thread should check for new data.
        /// </summary>
        public int TransferFrequency
        {
            get { return m_TransferFrequency; }
            set { m_TransferFrequency = value; }
        }
        int m_TransferFrequency;

        public string ClientName
        {
            get { return m_ClientName; }
            set { m_ClientName = value; }
        }
        string m_ClientName;

        /// <summary>
        /// Lowest sample number of the last transfer.
        /// </summary>
        public long LowestSampleNumber
        {
            get { return m_LowestSampleNumber; }
        }

        /// <summary>
        /// Highest sample number of the last transfer.
        /// </summary>
        public long HighestSampleNumber
        {
            get { return m_HighestSampleNumber; }
        }
        #endregion

#region Events
        public event DataMissedDelegate OnDataMissed;
#endregion

#region Event Handler Methods
        protected void raise_OnDataMissed (long sampleNumber)
        {
            DataMissedDelegate evt = OnDataMissed;
            if (evt != null)
                evt (sampleNumber);
        }
#endregion

        #region Constructors
        /// <summary>
        /// Defaults: the local buffer holds 3 seconds of data and the source is polled every 30 ms.
        /// </summary>
        public DataTransfer()
        {
            m_Transferring = false;
            m_TransferStarted = false;
            m_LowestSampleNumber = 0;
            m_HighestSampleNumber = 0;

            m_LocalBufferSize = 3; /// in seconds
            m_TransferFrequency = 30; /// in milliseconds
            /// create the transfer delegate that will be used if target is a windows form
            m_TransferDelegate = new TransferDelegate (Transfer);
        }
        #endregion
        #region Methods

        /// <summary>
        /// Registers a method that will be called when data is transfered.
        /// </summary>
        /// <param name="transferTargetdelegate">Method to be called for data transfer.</param>
        public void RegisterTargetMethod(TransferTargetDelegate transferTargetdelegate)
        {
            m_TargetDelegate = transferTargetdelegate;
        }

        /// <summary>
        /// Sets the source buffer. The source buffer is the one that will be used
        /// to copy data from.
        /// </summary>
        /// <param name="dataBuffer">Source buffer that will supplie the data.</param>
        public void SetSourceBuffer (IDataBuffer dataBuffer)
        {
            // Call this after any change to LocalBufferSize, because the local buffer size is
            // worked out only here.
            m_DataBuffer = dataBuffer;
            /// calculate necessary backupbuffer size
            /// this ensures that data will be backup'd latest with
            /// delay of m_LocalBufferSize
            int buffSize = dataBuffer.TaskDescription.SamplingFrequency * m_LocalBufferSize;
            m_ChannelBufferSize = (int)buffSize;
            /// allocate local buffer
            m_LocalDataBuffer = new float[m_DataBuffer.TaskDescription.NumberOfAcquiredChannels,(int)(buffSize)];
        }

        /// <summary>
        /// Sets the synchronization object. The synchronization object 
        /// used to call asynchronously the transfer delegate method
        /// if object is of type Form.
        /// </summary>
        /// <param name="synchronizationObject">Synchronization object, must be derived from Form.</param>
        public void SetSynchronizationObject(ISynchronizeInvoke synchronizationObject)
        {
            m_SynchronizationObject = synchronizationObject;
        }

        /// <summary>
        /// Starts the data transfer. Creates a seperate thread and starts transferring the data.
        /// </summary>
        public void Start()
        {
            // Without a source buffer, Start does nothing and no thread is created.
            if (m_DataBuffer == null)
                return;
            m_NumberOfSamples = 0;
            m_TransferStarted = true;
            m_Transferring = true;
            m_HighestSampleNumber = m_DataBuffer.HighestValidSampleNumber;
            m_LowestSampleNumber = m_DataBuffer.LowestValidSampleNumber;
            // Only samples acquired after Start are transferred; data already in the buffer is
            // skipped.
            m_PreviousSampleNumber = m_DataBuffer.HighestValidSampleNumber;

            // Sample numbers seem to start at 1, so an empty buffer (highest 0) starts reading
            // from sample 1.
            if (m_PreviousSampleNumber == 0)
                m_PreviousSampleNumber = 1;
            
            Thread previousThread = m_TransferThread;
            m_TransferThread = new Thread (new ThreadStart (delegate
            {
                try
                {
                    if (previousThread != null)
                        previousThread.Join();
                }
                catch (ThreadInterruptedException)
                {
                    previousThread.Join();
                    return;
                }
                TransferThreadMethod();
            }));
            // Background thread, so an unstopped transfer does not keep the process alive.
            m_TransferThread.IsBackground = true;
            m_TransferThread.Name = m_ClientName;
            m_TransferThread.Priority = ThreadPriority.Normal;
            m_TransferThread.Start();
            string threadName = m_ClientName;
            Logger.GetInstance().LogMessage ("Thread started: " + threadName);
        }

        /// <summary>
        /// Waits until the background thread has ended, e.g. after Stop.
        /// </summary>
        public void Join()
        {
            Thread transferThread = m_TransferThread;
            if (transferThread != null)
                transferThread.Join();
        }

        /// <summary>
        /// Indicates whether the back ground thread is still running
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Reports busy while any of the flags is set or the thread is alive. After Stop,
                // m_TransferStarted is cleared even if the thread is still running.
                if (!m_TransferStarted && !m_Transferring && (m_TransferThread == null || !m_TransferThread.IsAlive))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Stops the thread passively, this means it waits for the thread to terminate itself
        /// by setting the private field m_Transferring to false.
        /// </summary>
        public void Stop()
        {
            if (m_TransferStarted)
            {
                try
                {
                    m_Transferring = false;
                    // Waits at most one polling interval for the loop to see the cleared flag and
                    // exit.
                    m_TransferThread.Join(m_TransferFrequency);

                    string threadName = m_ClientName;
                    Logger.GetInstance().LogMessage("Thread stopped: " + threadName);
                    
                    // The comparison is an exact match on the combined state, so only a background
                    // thread that is sleeping, waiting or joining is interrupted. The interrupt
                    // ends the Sleep, and the thread method catches it.
                    if (m_TransferThread.ThreadState == (ThreadState.WaitSleepJoin
                            |ThreadState.Background))
                    {
                        m_TransferThread.Interrupt();
                        m_TransferThread.Join(m_TransferFrequency);
                        threadName = m_ClientName;
                        Logger.GetInstance().LogMessage("Thread Interrupted: " + threadName);
                    }

                    // Samples that arrived after the last cycle are transferred once more, on the
                    // calling thread after the worker has ended, so data acquired just before Stop
                    // still reaches the target.
                    if (!m_TransferThread.IsAlive && m_PreviousSampleNumber < m_DataBuffer.HighestValidSampleNumber)
                    {
                        TransferMethod();
                    }
                }
                finally
                {
                    m_TransferStarted = false;
                }
            }
        }
        #endregion

#region Private Methods
        /// <summary>
        /// This method will be called from a Form.Invoke in case the transfer target is a Form.
        /// </summary>
        private void Transfer()
        {
            // Runs on the thread of the synchronization object; m_NumberOfSamples and the local
            // buffer are those of the current cycle.
            m_TargetDelegate (m_LocalDataBuffer, m_NumberOfSamples);
        }

        /// <summary>
        /// Backround thread method that will be continously executed. The purpose of this
        /// method is to check if new data is available in the data buffer. If data is available
        /// it copies the data in a local array buffer and calls either the transfer delegate method
        /// directly or it calls the Invoke method of the provided form, depending if the target
        /// is form or not.
        /// </summary>
        private void TransferThreadMethod()
        {
            // An interrupt from Stop ends the loop quietly through the catch below.
            try
            {
                while (m_Transferring && m_TransferThread == Thread.CurrentThread)
                {
                    TransferMethod();

                    Thread.Sleep(m_TransferFrequency);
                }
            }
            catch (ThreadInterruptedException)
            {
            }
        }

        /// <summary>
        /// Copies samples from m_PreviousSampleNumber up to the current highest valid sample into
        /// the local buffer, passes them to the target, then moves forward by the number actually
        /// sent.
        /// </summary>
        private void TransferMethod()
        {
            long highestSampleNumber = m_DataBuffer.HighestValidSampleNumber;

            // A highest sample number of 0 means no data yet, so nothing is done.
            if (highestSampleNumber != 0)
            {
                long previousSampleNumber = m_PreviousSampleNumber;
                if (highestSampleNumber > previousSampleNumber)
                {
                    long numberOfSamplesToCopy = highestSampleNumber - previousSampleNumber;
                    m_NumberOfSamples = (int)numberOfSamplesToCopy;
                    int maxBufferSize = m_ChannelBufferSize;
                    // Capped at the local buffer size. Example: 5000 new samples with a
                    // 3000-sample buffer sends 3000 now and the other 2000 on later cycles, since
                    // the position moves only by what was sent.
                    if (numberOfSamplesToCopy > maxBufferSize)
                    {
                        m_NumberOfSamples = maxBufferSize;
                    }

                    bool readSuccessful = m_DataBuffer.Read(m_LocalDataBuffer, previousSampleNumber,
                        m_NumberOfSamples);
                    // A failed read raises OnDataMissed with the start sample, but the target is
                    // still called with the local buffer and the position still moves forward.
                    if (readSuccessful == false)
                    {
                        Logger.GetInstance().LogMessage("DataBuffer: samples not valid! ClientName: " + m_ClientName);
                        Logger.GetInstance().LogMessage("HighestSampleNumber: " + m_DataBuffer.HighestValidSampleNumber);
                        Logger.GetInstance().LogMessage("LowestSampleNumber: " + m_DataBuffer.LowestValidSampleNumber);
                        Logger.GetInstance().LogMessage("RequestedSamples From: " + m_PreviousSampleNumber + " to : " +
                            (m_NumberOfSamples + m_PreviousSampleNumber));
                        long sampleNumberCopy = m_PreviousSampleNumber;

                        DataMissedDelegate evt = OnDataMissed;
                        if (evt != null)
                            evt(sampleNumberCopy);
                    }

                    ///
                    /// Check if Windows.Forms should be updated
                    ///
                    if (m_SynchronizationObject != null)
                    {
                        try
                        {
                            // Invoke blocks until the target has run on the UI thread, so the
                            // local buffer is not overwritten during the call. Only
                            // OverflowException is caught; other exceptions from the target end
                            // the transfer thread.
                            m_SynchronizationObject.Invoke(m_TransferDelegate, null);
                        }
                        catch (OverflowException e)
                        {
                            string errorClientName = m_ClientName;
                            Logger.GetInstance().LogMessage("Error while submitting data to : " + errorClientName + " Exception: " + e.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            m_TargetDelegate(m_LocalDataBuffer, m_NumberOfSamples);
                        }
                        catch (OverflowException e)
                        {
                            string errorClientName = m_ClientName;
                            Logger.GetInstance().LogMessage("Error while submitting data to : " + errorClientName + " Exception: " + e.Message);
                        }
                    }

                    // Example: previous 100 and 50 samples sent give lowest 100 and highest 150,
                    // and the next read starts at 150.
                    long previousSampleNumberCopy = m_PreviousSampleNumber;
                    /// copy
                    m_LowestSampleNumber = previousSampleNumberCopy;
                    /// calc number of samples for local buffer
                    long targetSampleNumber = m_NumberOfSamples + previousSampleNumberCopy;
                    m_HighestSampleNumber = targetSampleNumber;
                    /// store the current sample number for next cycle
                    m_PreviousSampleNumber = targetSampleNumber;
                }
            }
        }
#endregion
    }
    #region Delegates
    /// <summary>
    /// Transfer delegate used if the target is a windows form.
    /// </summary>
    public delegate void TransferDelegate();

    /// <summary>
    /// Transfer delegate used if the target is not a windows form.
    /// </summary>
    /// <param name="readBuffer">Data that has been read.</param>
    /// <param name="numberOfSamples">Number of samples to transfer.</param>
    public delegate void TransferTargetDelegate(float[,] readBuffer, int numberOfSamples);

    #endregion
}
