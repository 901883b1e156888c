/*
 * Wraps a GDS client connection to one amplifier: it finds attached devices, connects by name,
 * reads and writes the device configuration, runs impedance and scaling calls, and streams
 * samples. Acquisition follows a fixed order: Connect records the name and counts trigger lines,
 * InitializeAcquisition pins a receive buffer, registers the native callbacks and starts
 * streaming, and each later WriteData call blocks on the event that the data-ready callback sets,
 * then copies the pinned buffer out. With digital IO enabled, WriteData also decodes trigger bits
 * from every scan and raises NewAsynchronSignal for each detected edge, using the descriptions
 * that SetDigitalIoSettings prepared. Impedance results cross threads the same way, through a
 * callback that fills fields and sets an event that GetImpedance waits on.
 */
using Bravofen.Devices.GNautilus;
using Bravofen.Gds.Client.API.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using FendaRel;
using Bravofen;
using System.Xml.Serialization;
using Bravofen.Devices;

namespace GNautilusComponent
{
    /// <summary>
    /// This class encapsulates the required GDS functionality needed to handle a g.Nautilus device.
    /// </summary>
    public class GNautilusDeviceWrapper
    {
        #region Constants

        /// <summary>
        /// Name passed to ServiceController when the GDSService property looks up the Windows
        /// service, so it must match the installed service name exactly.
        /// </summary>
        private const string GdsServiceName = "GDS";

        /// <summary>
        /// The Parameter ExclusiveSession provided by GDS only provides the information
        /// is any other client is already connected via the same remote port. There shouldn't be a limitation
        /// to communicate with the connected devices from another client so it's required to leave that value empty.
        /// </summary>
        private const bool GdsExclusiveSession = false;
        #endregion

        #region Event members

        /// <summary>
        /// The three callback delegates are held in fields for the lifetime of the wrapper. This
        /// keeps them reachable while native code may still call them; a delegate built inline at
        /// the registration call could be garbage collected while GDS still holds its pointer.
        /// </summary>
        private GdsClientApiLibraryWrapper.GdsResultCallback DataAcquisitionErrorCallback;
        private GdsClientApiLibraryWrapper.GdsCallback DataReadyCallback;
        private GNautilusGdsClientApiLibraryWrapper.ImpedanceMeasurementCallback ImpedanceReadyCallback;

        #endregion

        #region Members

        /// <summary>
        /// Auto-reset events hand signals from GDS callback threads to the thread that reads data
        /// or waits for impedances. Each Set releases one WaitOne and then resets itself.
        /// </summary>
        private AutoResetEvent _dataReadyEvent;
        private AutoResetEvent _impedanceReadyEvent;
        private ServiceController _gdsService;

        private ulong _connectionHandle;
        private IPEndPoint _remoteEndpoint;
        private IPEndPoint _localEndpoint;
        private string _deviceName;
        /// <summary>
        /// Holds raw sample values, 4 bytes each. It is pinned through _receiveBufferHandle while
        /// acquisition runs, and GDS writes into it directly through the pinned address.
        /// </summary>
        private byte[] _receiveBuffer;
        /// <summary>
        /// Both trigger buffers hold one entry per scan and are sized in AllocateBuffer.
        /// ProcessTrigger overwrites them for every trigger line, so they only hold data for the
        /// line processed last.
        /// </summary>
        private float[] _triggerBufferSingleChannel;
        private uint[] _triggerBufferCombined;
        private int _numberOfTriggerLines;
        private int _numberOfDigitalInputs;
        private int _numberOfDigitalOutputs;
        /// <summary>
        /// When true, edges on all trigger lines are reported as one event stream that uses the
        /// first entry of _asynchronSignalDescriptionList; when false, each line reports with its
        /// own description.
        /// </summary>
        protected bool _combineTriggerEvents;
        /// <summary>
        /// Total sample values the receive buffer can hold, counted across all channels of all
        /// scans, not in scans.
        /// </summary>
        private ulong _bufferSizeInSamples;
        private ulong[] _channelsPerDevice;
        /// <summary>
        /// Number of sample values in one scan, as reported by GDS in AllocateBuffer. One scan
        /// takes _scanSizeInSamples * 4 bytes.
        /// </summary>
        private ulong _scanSizeInSamples;
        private GCHandle _receiveBufferHandle;
        private double[] _impedances;
        private bool _impedanceMeasurementAborted;
        private GdsClientApiLibraryWrapper.GdsResult _impedanceMeasurementResult;
        private DigitalInputEdgeDetector _edgeDetector;
        protected List<AsynchronSignalDescription> _asynchronSignalDescriptionList;
        /// <summary>
        /// Returned by GetAttachedDevices when no rescan is requested. It is null until assigned.
        /// </summary>
        private DeviceInfo _deviceInfo;

        #endregion

        #region Events

        /// <summary>
        /// This event is raised when a new trigger was received from the device
        /// </summary>
        public event AsynchronSignalDelegate NewAsynchronSignal;

        /// <summary>
        /// This method triggers the NewAsynchronSignal event
        /// </summary>
        /// <param name="asynchronSignal"></param>
        protected void OnNewAsynchronSignal(AsynchronSignal asynchronSignal)
        {
            // Checking for null first prevents a NullReferenceException when nothing has
            // subscribed to the event.
            if (NewAsynchronSignal != null)
            {
                NewAsynchronSignal(this, asynchronSignal);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// identifier name of the device
        /// </summary>
        public string CategoryName
        {
            get { return "GNautilusComponent"; }
        }

        public string NiceName
        {
            get { return "g.Nautilus"; }
        }

        /// <summary>
        /// The endpoint of the g.GDS server
        /// </summary>
        public IPEndPoint RemoteEndpoint
        {
            get { return _remoteEndpoint; }
        }

        /// <summary>
        /// The local endpoint of g.GDS
        /// </summary>
        public IPEndPoint LocalEndpoint
        {
            get { return _localEndpoint; }
        }

        /// <summary>
        /// Handle/ID of the library connection
        /// </summary>
        public ulong ConnectionHandle
        {
            get { return _connectionHandle; }
        }

        /// <summary>
        /// The type of the device
        /// </summary>
        public DeviceTypes DeviceType
        {
            get { return DeviceTypes.gNautilus; }
        }

        /// <summary>
        /// The version of the device
        /// </summary>
        public FendaRel.Version DeviceVersion
        {
            // Every call builds a new Version 1.0 object; the value does not come from the device.
            get { return new FendaRel.Version(1, 0); }
        }

        /// <summary>
        /// The name of the selected G.Nautilus
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
        }

        public int NumberOfTriggerLines
        {
            get { return _numberOfTriggerLines; }
        }

        public int NumberOfDigitalInputs
        {
            get { return _numberOfDigitalInputs; }
        }

        public int NumberOfDigitalOutputs
        {
            get { return _numberOfDigitalOutputs; }
        }

        /// <summary>
        /// Gets the receive buffer.
        /// </summary>
        public byte[] ReceiveBuffer
        {
            get { return _receiveBuffer; }
        }

        #region GDS Service
        /// <summary>
        /// Creates the ServiceController on first use and calls Refresh on later uses, so Status
        /// reflects the current service state rather than a cached one. Any exception, for example
        /// when the service is not installed, leaves the field null, and callers must handle a null
        /// result.
        /// </summary>
        private ServiceController GDSService
        {
            get
            {
                try
                {
                    if (_gdsService == null)
                    {
                        _gdsService = new ServiceController(GdsServiceName);
                    }
                    else
                    {
                        _gdsService.Refresh();
                    }
                }
                catch
                {
                    _gdsService = null;
                }

                return _gdsService;
            }
        }
        #endregion
        #endregion

        #region Constants
        /// <summary>
        /// Defines the GDS acquisition timeout
        /// </summary>
        private TimeSpan _acquisitionTimeOut = new TimeSpan(0, 0, 1);
        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public GNautilusDeviceWrapper()
        {
            // The delegates are bound to this instance's handlers here, before any GDS call can
            // register them in ConnectCallbacks or StartImpedanceMeasurement.
            DataAcquisitionErrorCallback = new GdsClientApiLibraryWrapper.GdsResultCallback(OnDataAcquisitionError);
            DataReadyCallback = new GdsClientApiLibraryWrapper.GdsCallback(OnDataReadyCallback);
            ImpedanceReadyCallback = new GNautilusGdsClientApiLibraryWrapper.ImpedanceMeasurementCallback(OnImpedanceReadyCallback);

            _dataReadyEvent = new AutoResetEvent(false);
            _impedanceMeasurementAborted = false;
            _impedanceMeasurementResult = new GdsClientApiLibraryWrapper.GdsResult();
            _impedanceReadyEvent = new AutoResetEvent(false);

            // Both endpoints are loopback addresses with fixed ports, so only a GDS server on the
            // same machine is reached; the getters return these same objects.
            _remoteEndpoint = new IPEndPoint(IPAddress.Loopback, 50223);
            _localEndpoint = new IPEndPoint(IPAddress.Loopback, 50224);

            _edgeDetector = new DigitalInputEdgeDetector();
        }

        /// <summary>
        /// Checks if the GDS service is up and running.
        /// </summary>
        public void AssertGDSIsAlive()
        {
            var gdsServer = GDSService;
            // Any status other than Running, including StartPending or Paused, counts as not
            // alive. A missing service, seen here as null, is rejected the same way.
            if (gdsServer == null || gdsServer.Status != ServiceControllerStatus.Running)
            {
                // The ConnectionLost error code lets callers treat a stopped service like a
                // dropped connection.
                throw new GdsException(GdsClientApiLibraryWrapper.ErrorCodes.ConnectionLost, "g.Nautilus devices cannot be operated because the g.NEEDaccess Server is currently not running. Please ensure that g.NEEDaccess Server is installed and the 'GDS' service is running properly.");
            }
        }

        /// <summary>
        /// Connects to the specified G.Nautilus via GDS
        /// </summary>
        /// <param name="DeviceName">The name of the G.Nautilus device</param>
        public bool Connect(string DeviceName)
        {
            try
            {
                // The name is stored before connecting because InitializeProperties queries
                // channel and IO data by _deviceName.
                _deviceName = DeviceName;
                bool clientCountExceeded;
                // Only one device name is sent, so the handle covers this single device. The
                // clientCountExceeded output is received but not examined.
                _connectionHandle = GdsClientApiLibraryWrapper.Connect(RemoteEndpoint, LocalEndpoint, new string[] { DeviceName }, GdsExclusiveSession, out clientCountExceeded);
                Logger.GetInstance().LogMessage(string.Format("g.Nautilus: Connected to {0} ", DeviceName));
                // Runs inside the try block, so a failure while reading channels or digital IOs
                // also makes Connect return false and clears the handle and name.
                InitializeProperties();
                return true;
            }
            catch
            {
                // Every exception lands here. The handle is set to 0 and the name to null, so
                // later calls carry no stale connection data.
                Logger.GetInstance().LogMessage(string.Format("g.Nautilus: Failed connecting to {0} ", DeviceName));
                _connectionHandle = 0;
                _deviceName = null;
                return false;
            }
        }

        private void InitializeProperties()
        {
            GetAvailableAnalogChannels();
            GetNumberDigitalIOs();
        }

        /// <summary>
        /// Disconnects from the device
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                // The handle is passed by ref, so GDS may change it. The finally block then forces
                // it to 0 whatever happened.
                GdsClientApiLibraryWrapper.Disconnect(ref _connectionHandle);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Runs on both success and failure, so after Disconnect the wrapper always looks
                // disconnected, even if the GDS call threw.
                _connectionHandle = 0;
                _deviceName = null;
            }
        }

        public DeviceInfo GetAttachedDevices(bool rescan)
        {
            // When no rescan is requested and _deviceInfo holds a value, that value is returned
            // without contacting GDS.
            if (!rescan && _deviceInfo != null)
            {
                return _deviceInfo;
            }

            DeviceInfo deviceInfo = new DeviceInfo();
            List<string> devicenames = new List<string>();
            deviceInfo.CategoryName = CategoryName;
            deviceInfo.NiceName = NiceName;
            // One device at most, which matches Connect passing a single name.
            deviceInfo.MaxNumberOfDevices = 1;
            deviceInfo.Classification = GComponentClassification.DaqBoardBased;

            try
            {
                // GDS returns groups of connected devices; the nested loops flatten them and keep
                // only names whose type is GNautilus.
                List<GdsClientApiLibraryWrapper.DeviceConnectionInfo> connectedDevices = GdsClientApiLibraryWrapper.GetConnectedDevices(RemoteEndpoint, LocalEndpoint);
                foreach (GdsClientApiLibraryWrapper.DeviceConnectionInfo connectedDevice in connectedDevices)
                {
                    foreach (GdsClientApiLibraryWrapper.DeviceInfo deviceInfoElement in connectedDevice.ConnectedDevices)
                    {
                        if (deviceInfoElement.DeviceType == GdsClientApiLibraryWrapper.GdsDeviceType.GNautilus)
                        {
                            devicenames.Add(deviceInfoElement.Name);
                        }
                    }
                }

                deviceInfo.DeviceNames = devicenames;
                // Null means either that GDS reported no groups or that the call threw. If groups
                // exist but none holds a matching device, the result is not null and carries an
                // empty name list.
                return connectedDevices.Count > 0 ? deviceInfo : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the descriptor from stored configuration without contacting GDS, adding each
        /// device configuration's SerialNumber as a device name.
        /// </summary>
        public DeviceInfo CreateDeviceInfo(ComponentConfiguration configuration)
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.CategoryName = CategoryName;
            deviceInfo.Classification = GComponentClassification.DaqBoardBased;
            deviceInfo.NiceName = NiceName;
            deviceInfo.MaxNumberOfDevices = 1;
            foreach (ComponentDeviceConfiguration gNautilusConfiguration in configuration.DeviceConfiguration)
            {
                deviceInfo.DeviceNames.Add(gNautilusConfiguration.BasicConfiguration.SerialNumber);
            }
            return deviceInfo;
        }

        public int NumberOfAvailableAnalogChannels()
        {
            try
            {
                // GDS returns one flag per channel slot, and only true flags are counted. For
                // example, flags {true, false, true} give 2. Any exception, including one thrown
                // when not connected, yields 0.
                return GNautilusGdsClientApiLibraryWrapper.GetAvailableChannels(_connectionHandle, _deviceName).Count(x => x == true);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Requests the available analog channels of a device from GDS
        /// </summary>
        public List<ushort> GetAvailableAnalogChannels()
        {
            List<ushort> retVal = new List<ushort>();
            // The loop bound calls NumberOfAvailableAnalogChannels on every pass, so N channels
            // cost N+1 GDS queries. The result numbers channels from 1, for example 3 channels
            // give {1, 2, 3}.
            for (ushort i = 0; i < NumberOfAvailableAnalogChannels(); i++)
            {
                retVal.Add((ushort)(i + 1));
            }
            return retVal;
        }

        public void GetNumberDigitalIOs()
        {
            // The cast requires GDS to return an array of channel structures. If it returns a
            // different collection type, an InvalidCastException is thrown.
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusDigitalIoChannel[] channels = (GNautilusGdsClientApiLibraryWrapper.GdsGNautilusDigitalIoChannel[])GNautilusGdsClientApiLibraryWrapper.GetAvailableDigitalIOs(_connectionHandle, _deviceName);
            // Inputs and outputs are set to zero here and every returned IO channel is counted as
            // a trigger line, so NumberOfTriggerLines drives ProcessTrigger and the size check in
            // SetDigitalIoSettings.
            _numberOfDigitalInputs = 0;
            _numberOfDigitalOutputs = 0;

            //Both, digital inputs AND trigger lines
            _numberOfTriggerLines = channels.Count();
        }

        /// <summary>
        /// Requests the supported samplingrates of a device from GDS
        /// </summary>
        public List<uint> GetAvailableSamplingrates()
        {
            List<uint> retVal = null;
            try
            {
                retVal = GNautilusGdsClientApiLibraryWrapper.GetSupportedSamplingRates(_connectionHandle, _deviceName);
            }
            catch (Exception e)
            {
                // Any GDS failure is rethrown as a DeviceException with the original as the inner
                // exception, unlike the channel count, which turns failures into 0.
                throw new FendaRel.DeviceException("g.Nautilus: Couldn't read available sampling rates: ", e);
            }

            return retVal;
        }

        public SerializableDictionary<string, uint> GetChannelNames2Idx()
        {
            Dictionary<uint, string> dictNames = GNautilusGdsClientApiLibraryWrapper.GetChannelNames(_connectionHandle, _deviceName);

            SerializableDictionary<string, uint> names = new SerializableDictionary<string, uint>();
            // ElementAt on a Dictionary walks it from the start on each call, so entries are
            // visited in the dictionary's enumeration order.
            for (int i = 0; i < dictNames.Count(); i++)
            {
                // 'BravofenUnicornMatlabDevices' cannot export names with an embedded \0 when trying to set them on the device
                // This catches the case and replaces such names on the fly
                string value = dictNames.ElementAt(i).Value.Replace("\0", "");
                // GDS keys are 0-based and the returned indexes are 1-based; for example, GDS
                // entry {0: "Cz\0"} becomes {"Cz": 1}.
                names.Add(value, (uint)(dictNames.ElementAt(i).Key + 1));
            }

            return names;
        }

        public SerializableDictionary<uint, string> GetIdx2ChannelNames()
        {
            Dictionary<uint, string> dictNames = GNautilusGdsClientApiLibraryWrapper.GetChannelNames(_connectionHandle, _deviceName);

            SerializableDictionary<uint, string> names = new SerializableDictionary<uint, string>();
            for (int i = 0; i < dictNames.Count(); i++)
            {
                // 'BravofenUnicornMatlabDevices' cannot export names with an embedded \0 when trying to set them on the device
                // This catches the case and replaces such names on the fly
                string value = dictNames.ElementAt(i).Value.Replace("\0", "");
                // Same 0-based to 1-based shift as GetChannelNames2Idx, with index as key and name
                // as value; {2: "Pz"} becomes {3: "Pz"}.
                names.Add((uint)(dictNames.ElementAt(i).Key + 1), value);
            }

            return names;
        }

        public FilterInfo[] GetAvailableBandpassFilters()
        {
            GdsClientApiLibraryWrapper.GdsFilterInfo[] listBPFilters = GNautilusGdsClientApiLibraryWrapper.GetBandpassFilters(_connectionHandle, _deviceName);
            // The array gets one extra slot. The loop starts at -1, so slot 0 holds the entry
            // built for index -1 and slots 1..n hold GDS filters 0..n-1; for example, 3 GDS
            // filters yield 4 entries.
            FilterInfo[] outputBPFilters = new FilterInfo[listBPFilters.Count() + 1];

            for (int i = -1; i < listBPFilters.Count(); i++)
            {
                outputBPFilters[i + 1] = GdsFilterToBravofenDevicesFilterInfo(listBPFilters, i);
            }

            return outputBPFilters;
        }

        public FilterInfo[] GetAvailableNotchFilters()
        {
            GdsClientApiLibraryWrapper.GdsFilterInfo[] listNFilters = GNautilusGdsClientApiLibraryWrapper.GetNotchFilters(_connectionHandle, _deviceName);
            // Same layout as the bandpass list: slot 0 is built from index -1, followed by the GDS
            // notch filters in order.
            FilterInfo[] outputNFilters = new FilterInfo[listNFilters.Count() + 1];
            for (int i = -1; i < listNFilters.Count(); i++)
            {
                outputNFilters[i + 1] = GdsFilterToBravofenDevicesFilterInfo(listNFilters, i);
            }

            return outputNFilters;
        }

        /// <summary>
        /// Return the available/supported network channels
        /// </summary>
        /// <returns></returns>
        public List<uint> GetAvailableNetworkChannels()
        {
            return GNautilusGdsClientApiLibraryWrapper.GetSupportedNetworkChannels(_connectionHandle, _deviceName);
        }

        /// <summary>
        /// Return the available/supported sensitivities
        /// </summary>
        /// <returns></returns>
        public List<double> GetAvailableSensitivities()
        {
            return GNautilusGdsClientApiLibraryWrapper.GetSupportedSensitivities(_connectionHandle, _deviceName);
        }

        /// <summary>
        /// Return the available/supported input signals
        /// </summary>
        public List<GNautilusDeviceConfiguration.InputSignals> GetAvailableInputSources()
        {
            List<GNautilusGdsClientApiLibraryWrapper.InputSignal> lstSources = GNautilusGdsClientApiLibraryWrapper.GetSupportedInputSources(_connectionHandle, _deviceName);
            List<GNautilusDeviceConfiguration.InputSignals> retVal = new List<GNautilusDeviceConfiguration.InputSignals>();
            for (int i = 0; i < lstSources.Count(); i++)
            {
                // Converts through ushort and int, so the numeric values of the GDS input signal
                // enum must match those of GNautilusDeviceConfiguration.InputSignals.
                retVal.Add((GNautilusDeviceConfiguration.InputSignals)(int)((ushort)lstSources[i]));
            }

            return retVal;
        }

        /// <summary>
        /// Returns the digital IO settings
        /// </summary>
        public IList<GNautilusGdsClientApiLibraryWrapper.GdsGNautilusDigitalIoChannel> GetDigitalIOs()
        {
            return GNautilusGdsClientApiLibraryWrapper.GetAvailableDigitalIOs(_connectionHandle, _deviceName);
        }

        /// <summary>
        /// Gets the current state of the G.Nautilus
        /// </summary>
        /// <returns></returns>
        public GNautilusDeviceConfiguration GetConfiguration()
        {
            GNautilusDeviceConfiguration gampConfig = new GNautilusDeviceConfiguration();
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration gdsGAmpConfig = new GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration();

            // Every configuration GDS returns is cast and the last one wins. If GDS returns none,
            // the default-constructed structure from above is converted. An entry of another
            // device type throws InvalidCastException.
            foreach (GdsClientApiLibraryWrapper.GdsConfiguration config in GdsClientApiLibraryWrapper.GetConfiguration(_connectionHandle))
            {
                gdsGAmpConfig = (GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration)config.DeviceConfiguration;
            }
            return GdsConfigurationToBravofenAmplifierConfiguration(gdsGAmpConfig);
        }

        /// <summary>
        /// Sets the current configuration
        /// </summary>
        /// <param name="gampConfig">Requested configuration</param>
        public void SetConfiguration(GNautilusDeviceConfiguration gampConfig)
        {
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration gdsGAmpConfig = new GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration();
            // The converter builds its own object, so the instance created on the previous line is
            // replaced without being used.
            gdsGAmpConfig = BravofenAmplifierConfigurationToGdsConfiguration(gampConfig);

            GdsClientApiLibraryWrapper.GdsConfiguration gdsDevice = new GdsClientApiLibraryWrapper.GdsConfiguration();

            gdsDevice.DeviceConfiguration = gdsGAmpConfig;
            gdsDevice.DeviceInfo = new GdsClientApiLibraryWrapper.DeviceInfo();
            gdsDevice.DeviceInfo.DeviceType = GdsClientApiLibraryWrapper.GdsDeviceType.GNautilus;
            // GDS finds the target device by _deviceName, so the wrapper must be connected before
            // SetConfiguration is called.
            gdsDevice.DeviceInfo.Name = _deviceName;

            GdsClientApiLibraryWrapper.GdsConfiguration[] gdsConfig = { gdsDevice };
            GdsClientApiLibraryWrapper.SetConfiguration(_connectionHandle, gdsConfig);
        }

        /// <summary>
        /// Converts the PInvoke Configuration to GDS API compliant GAmpConfiguration
        /// </summary>
        /// <param name="gdsNautilusDeviceConfig"></param>
        /// <returns></returns>
        public GNautilusDeviceConfiguration GdsConfigurationToBravofenAmplifierConfiguration(GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration gdsNautilusDeviceConfig)
        {
            GNautilusDeviceConfiguration gampConfig = new GNautilusDeviceConfiguration();

            // Scalar settings are copied one to one. Channel data is converted below because its
            // indexes are shifted and its filter indexes are expanded.
            gampConfig.AccelerationData = gdsNautilusDeviceConfig.AccelerationData;
            gampConfig.BatteryLevel = gdsNautilusDeviceConfig.BatteryLevel;
            gampConfig.CAR = gdsNautilusDeviceConfig.CAR;
            gampConfig.Counter = gdsNautilusDeviceConfig.Counter;
            gampConfig.DigitalIOs = gdsNautilusDeviceConfig.DigitalIOs;
            gampConfig.LinkQuality = gdsNautilusDeviceConfig.LinkQualityInformation;
            gampConfig.NetworkChannel = gdsNautilusDeviceConfig.NetworkChannel;
            gampConfig.NoiseReduction = gdsNautilusDeviceConfig.NoiseReduction;
            gampConfig.NumberOfScans = gdsNautilusDeviceConfig.NumberOfScans;

            gampConfig.SampleRate= gdsNautilusDeviceConfig.SamplingRate;
            gampConfig.ValidationIndicator = gdsNautilusDeviceConfig.ValidationIndicator;

            gampConfig.SerialNumber = _deviceName;

            gampConfig.InputSignal = (GNautilusDeviceConfiguration.InputSignals)(int)((ushort)gdsNautilusDeviceConfig.InputSignal);

            // The filter tables are fetched from GDS on every conversion, so each channel's filter
            // index can be expanded into a full FilterInfo.
            GdsClientApiLibraryWrapper.GdsFilterInfo[] bpFilters = GNautilusGdsClientApiLibraryWrapper.GetBandpassFilters(_connectionHandle, _deviceName);
            GdsClientApiLibraryWrapper.GdsFilterInfo[] NFilters = GNautilusGdsClientApiLibraryWrapper.GetNotchFilters(_connectionHandle, _deviceName);

            SerializableDictionary<ushort, GNautilusAnalogChannelConfiguration> dictConfig = new SerializableDictionary<ushort, GNautilusAnalogChannelConfiguration>();

            for (ushort i = 0; i < gdsNautilusDeviceConfig.Channels.Count(); i++)
            {
                GNautilusAnalogChannelConfiguration gampAnalogChannelConfiguration = new GNautilusAnalogChannelConfiguration();
                // Acquire and Available both come from Enabled. A disabled channel therefore also
                // reads as unavailable after this conversion.
                gampAnalogChannelConfiguration.Acquire = gdsNautilusDeviceConfig.Channels[i].Enabled;
                gampAnalogChannelConfiguration.Available = gdsNautilusDeviceConfig.Channels[i].Enabled;
                gampAnalogChannelConfiguration.Sensitivity = gdsNautilusDeviceConfig.Channels[i].Sensitivity;
                gampAnalogChannelConfiguration.Used4CAR = gdsNautilusDeviceConfig.Channels[i].UsedForCAR;
                gampAnalogChannelConfiguration.UsedForNoiseReduction = gdsNautilusDeviceConfig.Channels[i].UsedForNoiseReduction;
                // The stored GDS index is passed unchanged, so the resulting FilterInfo.Index is a
                // GDS array position, not a slot in the arrays returned by
                // GetAvailableBandpassFilters.
                gampAnalogChannelConfiguration.BandpassFilter = GdsFilterToBravofenDevicesFilterInfo(bpFilters, gdsNautilusDeviceConfig.Channels[i].BandpassFilterIndex);
                gampAnalogChannelConfiguration.NotchFilter = GdsFilterToBravofenDevicesFilterInfo(NFilters,gdsNautilusDeviceConfig.Channels[i].NotchFilterIndex);
                // Shifts the 0-based GDS partner channel to the 1-based numbering used for keys. A
                // GDS value of 3 becomes 4, and -1 becomes 0.
                gampAnalogChannelConfiguration.BipolarFilter = (uint)(gdsNautilusDeviceConfig.Channels[i].BipolarChannel + 1);
                // Dictionary keys are 1-based channel numbers, so GDS channel 0 is stored under
                // key 1.
                dictConfig.Add((ushort)(i+1), gampAnalogChannelConfiguration);
            }

            gampConfig.AnalogChannelsConfiguration = dictConfig;
            return gampConfig;
        }

        /// <summary>
        /// Converts the GNautilusDeviceConfiguration to GDS API compliant GNautilusDeviceConfiguration
        /// </summary>
        /// <param name="gampConfig"></param>
        /// <returns></returns>
        public GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration BravofenAmplifierConfigurationToGdsConfiguration(GNautilusDeviceConfiguration gampConfig)
        {
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration gdsDeviceConfig = new GNautilusGdsClientApiLibraryWrapper.GdsGNautilusConfiguration();

            gdsDeviceConfig.AccelerationData = gampConfig.AccelerationData;
            gdsDeviceConfig.BatteryLevel = gampConfig.BatteryLevel;
            gdsDeviceConfig.CAR = gampConfig.CAR;
            gdsDeviceConfig.Counter = gampConfig.Counter;
            gdsDeviceConfig.DigitalIOs = gampConfig.DigitalIOs;
            gdsDeviceConfig.InputSignal = (GNautilusGdsClientApiLibraryWrapper.InputSignal)(ushort)gampConfig.InputSignal;
            // The configuration is always sent with IsSlave false.
            gdsDeviceConfig.IsSlave = false;
            gdsDeviceConfig.LinkQualityInformation = gampConfig.LinkQuality;
            gdsDeviceConfig.NetworkChannel = gampConfig.NetworkChannel;
            gdsDeviceConfig.NoiseReduction = gampConfig.NoiseReduction;
            gdsDeviceConfig.NumberOfScans = gampConfig.NumberOfScans;
            gdsDeviceConfig.SamplingRate = gampConfig.SampleRate;
            gdsDeviceConfig.ValidationIndicator = gampConfig.ValidationIndicator;

            // Channels config
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusChannelConfiguration[] gdsChannelConfig = new GNautilusGdsClientApiLibraryWrapper.GdsGNautilusChannelConfiguration[64];

            for (int i = 0; i < 64; i++)
            {
                // Entries are taken by position in dictionary enumeration order (ElementAt), not
                // by their 1-based key. The dictionary's order must therefore match channel order
                // for each setting to land on the right channel.
                if (i < gampConfig.AnalogChannelsConfiguration.Count())
                {
                    gdsChannelConfig[i].Enabled = gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.Acquire;
                    gdsChannelConfig[i].Sensitivity = gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.Sensitivity;
                    gdsChannelConfig[i].UsedForCAR = gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.Used4CAR;
                    gdsChannelConfig[i].UsedForNoiseReduction = gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.UsedForNoiseReduction;
                    gdsChannelConfig[i].BandpassFilterIndex = BravofenDevicesFilterInfoToGdsFilter(gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.BandpassFilter);
                    gdsChannelConfig[i].NotchFilterIndex = BravofenDevicesFilterInfoToGdsFilter(gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.NotchFilter);
                    // Reverses the +1 shift from reading: a BipolarFilter of 4 becomes GDS channel
                    // 3, and 0 becomes -1.
                    gdsChannelConfig[i].BipolarChannel = ((int)gampConfig.AnalogChannelsConfiguration.ElementAt(i).Value.BipolarFilter)-1;
                }
                else
                {
                    // Slots without a configured channel are filled with neutral values: disabled,
                    // sensitivity 1, no filters (-1) and no bipolar partner (-1).
                    gdsChannelConfig[i].Enabled = false;
                    gdsChannelConfig[i].Sensitivity = 1;
                    gdsChannelConfig[i].UsedForCAR = false;
                    gdsChannelConfig[i].UsedForNoiseReduction = false;
                    gdsChannelConfig[i].BandpassFilterIndex = -1;
                    gdsChannelConfig[i].NotchFilterIndex = -1;
                    gdsChannelConfig[i].BipolarChannel = -1;
                }
            }
            gdsDeviceConfig.Channels = gdsChannelConfig;
            return gdsDeviceConfig;
        }

        private FilterInfo GdsFilterToBravofenDevicesFilterInfo(GdsClientApiLibraryWrapper.GdsFilterInfo[] gdsfilterInfo, int index)
        {
            FilterInfo filterInfo = new FilterInfo();
            filterInfo.Index = index;
            // Only an index other than FilterInfo.NoFilterIndex is looked up in the GDS array. Any
            // other out-of-range index throws IndexOutOfRangeException. Without a lookup, only
            // Index is set on the returned FilterInfo.
            if (filterInfo.Index != FilterInfo.NoFilterIndex)
            {
                filterInfo.Order = gdsfilterInfo[index].Order;
                filterInfo.SampleRate = gdsfilterInfo[index].SamplingRate;
                // Converts the type through byte and int, so the GDS filter type ids must share
                // numeric values with FilterTypes.
                filterInfo.Type = (Bravofen.Devices.FilterTypes)(int)((byte)gdsfilterInfo[index].TypeId);
                filterInfo.LowerCutoffFrequency = (float)gdsfilterInfo[index].LowerCutoffFrequency;
                filterInfo.UpperCutoffFrequency = (float)gdsfilterInfo[index].UpperCutoffFrequency;
            }
            return filterInfo;
        }

        private int BravofenDevicesFilterInfoToGdsFilter(FilterInfo bravofenDevicesFilter)
        {
            int index;
            // The "no filter" marker maps to -1, the value the channel defaults use for an
            // unfiltered slot. Any other index passes through unchanged as a GDS array position.
            if (bravofenDevicesFilter.Index == FilterInfo.NoFilterIndex)
            {
                index = -1;
            }
            else
            {
                index = bravofenDevicesFilter.Index;
            }
            return index;
        }

        public static float CalculateNotchFilterFrequency(FilterInfo filter)
        {
            // A notch filter's centre is the midpoint of its cutoffs; for example, cutoffs 48 and
            // 52 Hz give 50 Hz.
            return (filter.UpperCutoffFrequency + filter.LowerCutoffFrequency) / 2.0f;
        }

        /// <summary>
        /// Allocates the receive buffer
        /// </summary>
        /// <remarks>
        /// When OnDataReady event fires, it tells us how much samples are
        /// available in that request. We use a big fixed sized buffer to read the sample.
        /// </remarks>
        /// <param name="bufferSizeInSeconds"></param>
        /// <param name="sampleRate"></param>
        public void AllocateBuffer(uint bufferSizeInSeconds, uint sampleRate)
        {
            // Asks GDS for the scan layout of the current configuration, so SetConfiguration must
            // run before this for the size to match what will be streamed.
            GdsClientApiLibraryWrapper.GetDataInfo(_connectionHandle, 1, out _channelsPerDevice, out _scanSizeInSamples);

            // Worked size: 2 seconds at 250 Hz with 10 values per scan gives 5000 values and a
            // 20000-byte buffer. The two uint arguments are multiplied together before the ulong
            // factor is applied.
            _bufferSizeInSamples = bufferSizeInSeconds * sampleRate * _scanSizeInSamples;
            _receiveBuffer = new byte[_bufferSizeInSamples * 4];

            // Retrieve the address of the pinned buffer. This pointer will be passed to GDS to store the recorded data.
            _receiveBufferHandle = GCHandle.Alloc(_receiveBuffer, GCHandleType.Pinned);

            // With the example above, 5000 / 10 gives 500 scans, so each trigger buffer holds one
            // entry per scan of the receive buffer.
            ulong scans = _bufferSizeInSamples / _scanSizeInSamples;
            _triggerBufferSingleChannel = new float[scans];
            _triggerBufferCombined = new uint[scans];
        }

        /// <summary>
        /// Connects the GDS callbacks
        /// </summary>
        /// <param name="DataReadyThresholdInMs"></param>
        /// <param name="sampleRate"></param>
        public void ConnectCallbacks(int DataReadyThresholdInMs, uint sampleRate)
        {
            GdsClientApiLibraryWrapper.SetDataAcquisitionErrorCallback(_connectionHandle, DataAcquisitionErrorCallback, IntPtr.Zero);
            // Converts the threshold from milliseconds to scans, rounding up: 100 ms at 250 Hz
            // gives 25 scans, and 33 ms at 250 Hz gives 8.25, rounded up to 9.
            GdsClientApiLibraryWrapper.SetDataReadyCallback(_connectionHandle, DataReadyCallback, (ulong)Math.Ceiling(((double)DataReadyThresholdInMs / 1000) * sampleRate), IntPtr.Zero);
        }

        /// <summary>
        /// Starts the acquisition
        /// </summary>
        public void StartStreaming()
        {
            // Clears any signal left from an earlier run, so the first GetData waits for data from
            // this run.
            _dataReadyEvent.Reset();

            // Acquisition is started before streaming. StopStreaming undoes the two calls in
            // reverse order.
            GdsClientApiLibraryWrapper.StartAcquisition(_connectionHandle);
            GdsClientApiLibraryWrapper.StartStreaming(_connectionHandle);
        }

        /// <summary>
        /// Reads signal and transfers it to the specified buffer
        /// </summary>
        /// <returns></returns>
        private ulong GetData()
        {
            // Waits at most one second (_acquisitionTimeOut). If no data-ready callback arrives in
            // that time, reading fails with a DeviceException that names the device.
            if (!_dataReadyEvent.WaitOne(_acquisitionTimeOut))
            {
                throw new FendaRel.DeviceException(string.Format("Read still pending. Check the connection of device {0}.", this.DeviceName));
            }

            // Reads from the device at index 0 into the pinned buffer, with the buffer size in
            // sample values as the limit. The returned count is treated as a number of scans by
            // WriteData.
            return GdsClientApiLibraryWrapper.GetData(_connectionHandle, 0, _receiveBufferHandle.AddrOfPinnedObject(), _bufferSizeInSamples);
        }

        /// <summary>
        /// Stops the acquisition
        /// </summary>
        public void StopStreaming()
        {
            GdsClientApiLibraryWrapper.StopStreaming(_connectionHandle);
            GdsClientApiLibraryWrapper.StopAcquisition(_connectionHandle);

            // Releases the pin taken in AllocateBuffer. Calling StopStreaming again without a new
            // AllocateBuffer frees an unallocated handle, which throws InvalidOperationException.
            _receiveBufferHandle.Free();
        }

        /// <summary>
        /// Applies the digital IO settings
        /// </summary>
        /// <param name="deviceConfiguration">The device configuration holding the digital IO settings</param>
        /// <remarks>This method uses the digital input signal names/descriptions for the trigger signal names/descriptions</remarks>
        public List<AsynchronSignalDescription> SetDigitalIoSettings(ComponentDeviceConfiguration deviceConfiguration)
        {
            List<AsynchronSignalDescription> input = deviceConfiguration.DigitalIoSettings;
            bool enabledTriggers = false;
            _combineTriggerEvents = deviceConfiguration.CombinedTriggerSettings.IsEnabled;
            // The settings list needs at least one entry per trigger line (inputs and outputs are
            // zero after connecting). A shorter or null list returns an empty result, leaving the
            // device configuration and the previous description list untouched;
            // _combineTriggerEvents has already been updated by then.
            if (input == null || (input.Count < (NumberOfDigitalInputs + NumberOfDigitalOutputs + NumberOfTriggerLines)))
            {
                return new List<AsynchronSignalDescription>();
            }
            _asynchronSignalDescriptionList = new List<AsynchronSignalDescription>();

            List<AsynchronSignalDescription> triggers = new List<AsynchronSignalDescription>();
            for (int i = 0; i < input.Count; i++)
            {
                // Collects every trigger description and notes whether at least one is enabled;
                // that flag becomes the configuration's DigitalIOs switch.
                if (input[i].IsTrigger==true)
                {
                    triggers.Add(input[i]);
                    if (input[i].IsEnabled)
                    {
                        enabledTriggers = true;
                    }
                }
            }

            ((GNautilusDeviceConfiguration)deviceConfiguration.BasicConfiguration).DigitalIOs = enabledTriggers;
            // Writes the whole basic configuration to the device, so this call needs a live
            // connection and changes more than the digital IO flag.
            SetConfiguration((GNautilusDeviceConfiguration)deviceConfiguration.BasicConfiguration);
            if (enabledTriggers)
            {
                // The edge detector only receives new descriptions when at least one trigger is
                // enabled; otherwise it keeps whatever it had before.
                _edgeDetector.SetTriggerLineDescriptions(triggers);
            }

            if (_combineTriggerEvents)
            {
                // In combined mode the combined-trigger settings go first, because ProcessTrigger
                // reports combined events with element 0. The non-trigger entries follow; Except
                // also drops duplicate entries.
                _asynchronSignalDescriptionList.Add(deviceConfiguration.CombinedTriggerSettings);
                _asynchronSignalDescriptionList.AddRange(input.Except(triggers));
            }

            else {
                // In separate mode the caller's own list object is stored, so later changes to
                // that list are seen here. ProcessTrigger reads this list by trigger-line
                // position.
                _asynchronSignalDescriptionList = input;
            }
            return _asynchronSignalDescriptionList;
        }

        /// <summary>
        /// Processes the trigger data
        /// </summary>
        /// <param name="dataBuffer">The received data</param>
        /// <param name="numberOfScans">The number of scans in the buffer</param>
        /// <param name="bytesPerScan">The bytes per scan</param>
        /// <param name="digitalIOOffsetBytes">The digital IO offset in bytes</param>
        /// <param name="currentSampleNumber">The sample number of the first scan in the data buffer</param>
        /// <param name="sampleRate">The sample rate of the recording</param>
        public void ProcessTrigger(byte[] dataBuffer, ulong numberOfScans, ulong bytesPerScan, int digitalIOOffsetBytes, ulong currentSampleNumber, uint sampleRate)
        {
            List<int> triggersSent = new List<int>();
            // for each trigger line ...
            for (int triggerChannel = 0; triggerChannel < NumberOfTriggerLines; triggerChannel++)
            {
                uint flag = (uint)(1 << triggerChannel);
                // ... extract the individual trigger line out of the data buffer ...
                for (ulong scan = 0; scan < numberOfScans; scan++)
                {
                    // Byte position of the trigger value in a scan. With 40 bytes per scan and
                    // offset 36, scan 3 reads bytes 156..159.
                    int triggerIndex = (int)((long)(scan * bytesPerScan) + digitalIOOffsetBytes);
                    uint triggerValue = (uint)BitConverter.ToSingle(dataBuffer, triggerIndex);
                    _triggerBufferCombined[scan] = triggerValue;
                    // Isolates this line as 1.0 when its bit is set and 0.0 otherwise, giving the
                    // edge detector a single-line signal.
                    _triggerBufferSingleChannel[scan] = Convert.ToSingle((_triggerBufferCombined[scan] & flag) != 0);
                }

                // ... and use its buffer to detect edges
                if (_edgeDetector.DetectTrigger(_triggerBufferSingleChannel, 0, (int)numberOfScans, triggerChannel + 1))
                {
                    #region Raise asynchron events for all detected trigger edges
                    foreach (int edgeIndex in _edgeDetector.DetectedTriggerSignals)
                    {
                        AsynchronSignal trigger = new AsynchronSignal();
                        // Absolute time from the sample count: edge 25 in a block starting at
                        // sample 1000 at 250 Hz gives 1025 / 250 = 4.1 s, that is 41,000,000
                        // ticks.
                        trigger.TimeOfOccurence = new TimeSpan((long)((((ulong)((long)currentSampleNumber + edgeIndex)) / (double)sampleRate) * TimeSpan.TicksPerSecond));
                        trigger.SampleNumberOfOccurence = currentSampleNumber + (ulong)edgeIndex;
                        if (_combineTriggerEvents == false)
                        {
                            // Separate mode takes the description at the line's position, so the
                            // list's first entries must describe trigger lines in line order. The
                            // reported value is the line level after the edge, 0 or 1.
                            trigger.DescriptionID = _asynchronSignalDescriptionList.ElementAt(triggerChannel).ID;
                            trigger.Value = (int)_triggerBufferSingleChannel[edgeIndex];
                            OnNewAsynchronSignal(trigger);
                        }
                        else if (!triggersSent.Contains(edgeIndex))
                        {
                            triggersSent.Add(edgeIndex);
                            trigger.DescriptionID = _asynchronSignalDescriptionList[0].ID;
                            // Combined events carry the whole trigger word at that scan instead of
                            // one line's level.
                            trigger.Value = (int)_triggerBufferCombined[edgeIndex];
                            OnNewAsynchronSignal(trigger);
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Writes data to the specified data buffer
        /// </summary>
        /// <returns></returns>
        public ulong WriteData(DataBuffer dataBuffer, ulong currentSampleNumber, ulong bytesPerScan, uint sampleRate, bool digitalIOEnabled, int digitalIOOffset)
        {
            // Blocks until the data-ready callback fires or the timeout throws, so a lost
            // connection surfaces here as a DeviceException.
            ulong receivedScans = GetData();

            // don't write anything if none was received
            if (receivedScans > 0)
            {
                // if we request digital IO, we will also receive trigger signal. So we have to process them
                if (digitalIOEnabled)
                {
                    // Trigger decoding reads the same bytes before they are copied out, and needs
                    // trigger buffers sized by AllocateBuffer.
                    ProcessTrigger(_receiveBuffer, receivedScans, bytesPerScan, digitalIOOffset, currentSampleNumber, sampleRate);
                }

                // Copies only the bytes of the received scans; with 40 bytes per scan, 25 scans
                // copy 1000 bytes starting at offset 0.
                dataBuffer.Write(_receiveBuffer, 0L, (long)(receivedScans * bytesPerScan), 1);
            }

            return receivedScans;
        }

        /// <summary>
        /// Allocates the required memory, connects the callbacks, and starts the acquisition
        /// </summary>
        /// <param name="bufferSizeInSeconds">The buffersize in seconds</param>
        /// <param name="DataReadyThresholdInMs">The GDS gate value in milliseconds</param>
        /// <param name="sampleRate">The samplerate</param>
        public ulong InitializeAcquisition(uint bufferSizeInSeconds, int DataReadyThresholdInMs, uint sampleRate)
        {
            // Order matters: the buffer must exist before streaming starts, and the callbacks must
            // be registered before data arrives.
            AllocateBuffer(bufferSizeInSeconds, sampleRate);
            ConnectCallbacks(DataReadyThresholdInMs, sampleRate);
            StartStreaming();

            // Returns the byte size of one scan, 4 bytes per value; 10 values per scan give 40.
            return _scanSizeInSamples * 4;
        }

        /// <summary>
        /// Starts the impedance measurement
        /// </summary>
        public void StartImpedanceMeasurement()
        {
            // Resets the event and the result fields before starting, so a later GetImpedance
            // waits for this measurement rather than an earlier one.
            _impedanceReadyEvent.Reset();

            _impedanceMeasurementAborted = false;
            _impedanceMeasurementResult = new GdsClientApiLibraryWrapper.GdsResult();

            GNautilusGdsClientApiLibraryWrapper.StartImpedanceMeasurement(_connectionHandle, _deviceName, ImpedanceReadyCallback, IntPtr.Zero);
        }

        /// <summary>
        /// Stops the impedance measurement
        /// </summary>
        public void StopImpedanceMeasurement()
        {
            GNautilusGdsClientApiLibraryWrapper.StopImpedanceMeasurement(_connectionHandle, _deviceName, true);
        }

        /// <summary>
        /// Gets the impedance values
        /// </summary>
        /// <returns>The impedance values</returns>
        public double[] GetImpedance()
        {
            // Waits without a timeout. If the callback never fires, for example because it comes
            // with another handle or device name, the calling thread stays blocked.
            _impedanceReadyEvent.WaitOne();

            // An aborted measurement is checked first and always throws, with the message from
            // GDS.
            if (_impedanceMeasurementAborted)
            {
                throw new FendaRel.DeviceException(_impedanceMeasurementResult.ErrorMessage);
            }
            // A failed result also throws, except when its code is OperationAborted; in that case
            // the stored impedances are returned.
            if (!_impedanceMeasurementResult && _impedanceMeasurementResult.ErrorCode != GdsClientApiLibraryWrapper.ErrorCodes.OperationAborted)
            {
                throw new FendaRel.DeviceException(_impedanceMeasurementResult.ErrorMessage);
            }

            double[] xx = _impedances;
            // The field is cleared after reading, so each measurement's values are handed out only
            // once.
            _impedances = null;

            return xx;
        }

        public CalibrationValues Calibrate()
        {
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling scaling = GNautilusGdsClientApiLibraryWrapper.Calibrate(_connectionHandle, _deviceName);
            return GDSScalingtoGampScaling(scaling);
        }

        public CalibrationValues GetScaling()
        {
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling scaling = GNautilusGdsClientApiLibraryWrapper.GetScaling(_connectionHandle, _deviceName);
            return GDSScalingtoGampScaling(scaling);
        }

        public void SetScaling(CalibrationValues  scaling)
        {
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling gdsScaling = GampScalingtoGDSScaling(scaling);
            GNautilusGdsClientApiLibraryWrapper.SetScaling(_connectionHandle, _deviceName, gdsScaling);
        }

        public void ResetScaling()
        {
            GNautilusGdsClientApiLibraryWrapper.ResetScaling(_connectionHandle, _deviceName);
        }

        public CalibrationValues GDSScalingtoGampScaling(GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling gdsScaling)
        {
            GNautilusLibraryWrapper.GtNautilusCalibration gtGampScaling = new GNautilusLibraryWrapper.GtNautilusCalibration();
            gtGampScaling.Factor = gdsScaling.Factor;
            gtGampScaling.Offset = gdsScaling.Offset;
            // GDS scaling is copied into the library calibration structure. Only Factor and Offset
            // are carried across.
            return new GNautilusCalibrationValues(gtGampScaling);
        }

        public GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling GampScalingtoGDSScaling(CalibrationValues gAmpCalibrationValues)
        {
            GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling gdsScaling = new GNautilusGdsClientApiLibraryWrapper.GdsGNautilusScaling();
            // The cast throws InvalidCastException unless the values are
            // GNautilusCalibrationValues, the type GDSScalingtoGampScaling produces.
            var castedCalbVal = (GNautilusCalibrationValues)gAmpCalibrationValues;
            gdsScaling.Factor = castedCalbVal.Scaling.Factor;
            gdsScaling.Offset = castedCalbVal.Scaling.Offset;
            return gdsScaling;
        }
        #endregion

        #region Event handling methods

        /// <summary>
        /// Called if an async data acquisition fails
        /// </summary>
        /// <param name="connectionHandle">GDS connection handle</param>
        /// <param name="error">The GdsResult containing the error</param>
        /// <param name="userData">User data pointer</param>
        private void OnDataAcquisitionError(ulong connectionHandle, GdsClientApiLibraryWrapper.GdsResult error, IntPtr userData)
        {
            // Errors for other connection handles are ignored. Errors for this handle are only
            // logged; no event is signaled and no exception is raised here.
            if (connectionHandle == _connectionHandle)
            {
                if (error.ErrorCode == GdsClientApiLibraryWrapper.ErrorCodes.ConnectionLost)
                {
                    Logger.GetInstance().LogMessage(string.Format("g.Nautilus: Acquisition died ({0})", error.ErrorMessage));
                    return;
                }
                Logger.GetInstance().LogMessage(string.Format("g.Nautilus: {0} (error code #{1})", error.ErrorMessage, (int)error.ErrorCode));
            }
        }

        /// <summary>
        /// Called when data is available.
        /// Resumes the thread that waits for data.
        /// </summary>
        /// <param name="connectionHandle">The GDS connection handle.</param>
        /// <param name="userData">The user data.</param>
        private void OnDataReadyCallback(ulong connectionHandle, IntPtr userData)
        {
            // Ignores the handle argument and wakes the thread waiting in GetData. Several
            // callbacks before that wait collapse into a single signal.
            _dataReadyEvent.Set();
        }

        /// <summary>
        /// Called when the impedance measurement is finished and impedance values are available
        /// </summary>
        /// <param name="connectionHandle">GDS connection handle</param>
        /// <param name="deviceName">The device on which the impedance measurement was performed</param>
        /// <param name="impedances">The measured impedances</param>
        /// <param name="aborted">Specifies whether the acquisition was aborted</param>
        /// <param name="result">Result of the impedance measurement</param>
        /// <param name="userData">User data pointer</param>
        private void OnImpedanceReadyCallback(ulong connectionHandle, string deviceName, double[] impedances, bool aborted, GdsClientApiLibraryWrapper.GdsResult result, IntPtr userData)
        {
            // Results for another connection or device are dropped, so GetImpedance keeps waiting
            // for a matching callback.
            if (connectionHandle != this.ConnectionHandle || deviceName != this.DeviceName)
            {
                return;
            }

            _impedanceMeasurementAborted = aborted;
            _impedanceMeasurementResult = result;
            _impedances = impedances;

            // The fields are written before Set, so the thread released in GetImpedance reads this
            // measurement's values.
            _impedanceReadyEvent.Set();
        }
        #endregion
    }
}
