/*
 * Presents samples and acquisition metadata held by an IOElementCLI as a data buffer that can only
 * be read. The sample range and counts come from the first size entry of the "Samples" element.
 * Bulk reads pass a start offset and a count straight to that element. Metadata properties are
 * read from the element again on every access. Members that would stream, filter, trigger or write
 * throw instead.
 */
using FendaRel;

namespace IoHdf5GComponent {
    public class RandomAccessIoDataBuffer : IDataBuffer {
    /// <summary>
    /// Kept for the buffer's lifetime; every sample and metadata access goes through it.
    /// </summary>
    IOElementCLI io_element_;
        public RandomAccessIoDataBuffer(IOElementCLI io_element ){
            io_element_ = io_element;
    }
            /// <summary>
            /// Always reports MappedBuffer, and any assigned value is discarded.
            /// </summary>
            public virtual DataSource Source { get => DataSource.MappedBuffer; set { } }
            /// <summary>
            /// Always 0, so stored samples are numbered from zero; assigning throws.
            /// </summary>
            public virtual long LowestValidSampleNumber { get => 0; set { throw new System.Exception("RandomAccessIoDataBuffer not possible to set LowestValidSampleNumber"); } }
            public virtual long HighestValidSampleNumber {
                get {
                    if (io_element_.contains("Samples")) {
                        // The first size entry is the sample count, so 1000 stored samples give a
                        // highest valid number of 999, while an absent Samples element gives 0.
                        long sample_num = (long)io_element_.size("Samples")[0];
                        return sample_num -1 ;
                    } else {
                        return 0;
                    }
                }
                set { throw new System.Exception("RandomAccessIoDataBuffer not possible to set HighestValidSampleNumber"); }
            }
            /// <summary>
            /// Read from the element on every access, so repeated gets repeat the read; `as` yields
            /// null when the stored object is not a DAQDeviceDescription, and the two properties
            /// below behave the same way.
            /// </summary>
            public virtual DAQDeviceDescription DaqDeviceDescription { get => io_element_.read("DAQDeviceDescription", typeof(DAQDeviceDescription)) as DAQDeviceDescription; }

        public virtual AcquisitionTaskDescription TaskDescription { get => io_element_.read("AcquisitionTaskDescription", typeof(AcquisitionTaskDescription)) as AcquisitionTaskDescription; }

        public virtual DAQDeviceCapabilities DaqDeviceCapabilities { get => io_element_.read("DAQDeviceCapabilities", typeof(DAQDeviceCapabilities)) as DAQDeviceCapabilities; }

        /// <summary>
        /// Constant 1 whatever is stored; assigning throws.
        /// </summary>
        public virtual float BufferStatus { get => 1; set { throw new System.Exception("RandomAccessIoDataBuffer not possible to set Bufferstatus"); } }

        /// <summary>
        /// 2 &lt;&lt; 15 is 65536, fixed regardless of how many samples are stored.
        /// </summary>
        public virtual int ChannelBufferSize => 2 << 15; 


        public virtual void AddFilter(FilterFunction filter)
        {
                    throw new System.Exception("RandomAccessIoDataBuffer not possible to applie Filter");

        }

        /// <summary>
        /// Always 0, so callers treat the first stored sample as the current position.
        /// </summary>
        public virtual long GetActualSampleNumber()
        {
                    return  0; // assume file for now, as no streaming delt with
        }
        /// <summary>
        /// Uses the same size entry as HighestValidSampleNumber but does not first check that
        /// Samples exists.
        /// </summary>
        public virtual int  GetActualNumberOfSamples()
        {
        return  (int)io_element_.size("Samples")[0];  // assume file for now, as no streaming delt with
        }


        public virtual System.Threading.AutoResetEvent  GetTriggerEvent()
        {
                    throw new System.Exception("RandomAccessIoDataBuffer not possible send triggerevents");
        }
        
         public virtual float[,] Read(long start_sample_number, int number_of_samples) {
                // Starts as null and readByRef assigns the array, so the caller gets back whatever
                // the element supplied; start 100 with count 50 asks for samples 100 through 149.
                float[,] buffer=null;
                io_element_.readByRef("Samples", ref buffer, (ulong)start_sample_number, (ulong)number_of_samples);
               return buffer;
        }


        public virtual bool Read(float[,] buffer, long start_sample_number, int number_of_samples) {
                // Fills the caller's array in place; the result is always true, so it carries no
                // success information.
                io_element_.read("Samples", buffer,(ulong) start_sample_number, (ulong)number_of_samples);
               return true;
        }

        public virtual float Read(int channel_number , long sample_number)
        {
            throw new System.Exception("FIXXME> not implemented yet");
        }

        public virtual void SignalDataReady(long start_sample_number,  int number_of_samples)
        {
                    throw new System.Exception("RandomAccessIoDataBuffer not possible send triggerevents");
        }
        public virtual void Write(int channel_number, long sample_number, float value)
        {
            throw new System.Exception("FIXXME> not implemented yet");
        }
        public virtual void Write(double[,] samples, long start_sample_number, int number_of_samples)
        {
        throw new System.Exception("FIXXME> not implemented yet");
        }


        public virtual void Write(float[,] samples, long start_sample_number, int number_of_samples)
        {
            throw new System.Exception("FIXXME> not implemented yet");
        }
        public virtual void Reset()
        {
            HighestValidSampleNumber = 0;
            LowestValidSampleNumber = 0;

        }
    }
}
