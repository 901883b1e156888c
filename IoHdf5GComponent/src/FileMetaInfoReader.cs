using FendaRel;

namespace IoHdf5GComponent
{
    /// <summary>
    /// Meta information of a hdf5 data file.
    /// </summary>
    public class Hdf5FileMetaInfo : DataFileMetaInfo
    {
    }

    /// <summary>
    /// Reads the meta information of the replay file an IoGComponent has open.
    /// </summary>
    internal static class FileMetaInfoReader
    {
        public static DataFileMetaInfo ReadMetaData(IoGComponent ioGComponent)
        {
            Hdf5FileMetaInfo metaInfo = new Hdf5FileMetaInfo();

            // Each section is opened, read and closed before the next one is opened.
            IOElementCLI io_element = ioGComponent.OpenReplayIOSection(IoHdf5GComponent.SECTIONNAME);
            try
            {
                // Each read must name the type that was serialized, because XmlSerializer is built
                // from it. A missing key throws, and the finally still closes the section.
                metaInfo.AcquisitionTaskDescription = (AcquisitionTaskDescription)io_element.read(IoHdf5GComponent.TASKDESCRIPTION, typeof(AcquisitionTaskDescription)); // xml codec
                metaInfo.DaqDeviceDescription = (DAQDeviceDescription)io_element.read(IoHdf5GComponent.DEVICEDESCRIPTION, typeof(DAQDeviceDescription));
                metaInfo.DaqDeviceCapabilities = (DAQDeviceCapabilities)io_element.read(IoHdf5GComponent.DEVICECAPABILITIES, typeof(DAQDeviceCapabilities));
                metaInfo.SubjectDescription = (SubjectDescription)io_element.read(IoHdf5GComponent.SUBJECTDESCRIPTION, typeof(SubjectDescription));
                metaInfo.SessionDescription = (SessionDescription)io_element.read(IoHdf5GComponent.SESSIONDESCRIPTION, typeof(SessionDescription));
                // The montage is written only when one was set while recording.
                if (io_element.contains(IoHdf5GComponent.ELECTRODEMONTAGEDEFINITION))
                {
                    metaInfo.ElectrodeMontageDefinition = (ElectrodeMontageDefinition)io_element.read(IoHdf5GComponent.ELECTRODEMONTAGEDEFINITION, typeof(ElectrodeMontageDefinition));
                }
            }
            finally
            {
                // The section is closed even when a read throws, so it isn't left open.
                io_element.close();
            }

            IOElementCLI version_element = ioGComponent.OpenReplayIOSection(IoHdf5GComponent.VERSIONSECTION);
            try
            {
                string version = null;
                // The version string is stored under a key with the same name as its section.
                version_element.read(IoHdf5GComponent.VERSIONSECTION, ref version);
                metaInfo.FileVersion = version;
            }
            finally
            {
                version_element.close();
            }

            return metaInfo;
        }
    }
}
