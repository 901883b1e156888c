using System.Windows.Forms;
using FendaRel;

namespace GHiAmpComponent
{
    /// <summary>
    /// Represents the method that will handle a change of a tool strip.
    /// </summary>
    /// <param name="toolStrip">Toolstrip control.</param>
    internal delegate void ToolStripChangedEventHandler(ToolStrip toolStrip);

    /// <summary>
    /// Represents the method that will handle output button.
    /// </summary>
    /// <param name="sender">Toolstrip button. </param>
    /// <param name="signalDescription">Corrisponding asynchron signaldescription.</param>
    internal delegate void DigitalOutButtonClickedEventHandler(ToolStripButton sender, AsynchronSignalDescription signalDescription);
}
