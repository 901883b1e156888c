using System.Windows.Forms;

namespace FendaRel
{
	/// <summary>
	/// A component that offers its own tool strip for the main window to merge.
	/// </summary>
	public interface IToolStripProvider
	{
		ToolStrip GetToolStrip();
		event ToolStripChangedDelegate ToolStripChanged;
	}

	/// <summary>
	/// A component that takes the electrode montage the user loads.
	/// </summary>
	public interface IElectrodeMontageSupport
	{
		void SetElectrodeMontage(ElectrodeMontageDefinition montage);
	}
}
