using DirectShowLib;

namespace VideoCapture
{
    public partial class Capture
    {
        /// <summary>
        /// Adds the ASF writer for file_name to the graph of capture_graph_builder and sets it
        /// up with profile_; setupGraph then renders the video and audio capture streams into it.
        /// </summary>
        private IBaseFilter setupAsf(ICaptureGraphBuilder2 capture_graph_builder, string file_name)
        {
            IBaseFilter asf_writer;
            IFileSinkFilter file_sink;
            DsError.ThrowExceptionForHR(capture_graph_builder.SetOutputFileName(MediaSubType.Asf, file_name, out asf_writer, out file_sink));
            DsError.ThrowExceptionForHR(((IConfigAsfWriter)asf_writer).ConfigureFilterUsingProfileGuid(profile_.Guid));
            return asf_writer;
        }
    }
}
