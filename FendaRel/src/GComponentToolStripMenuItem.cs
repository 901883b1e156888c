/*
 * A ToolStrip menu item that carries two plain, settable references: the GComponent it targets and
 * its MenuDescription. Neither is read or checked here.
 */
using System.Windows.Forms;

namespace FendaRel
{
	/// <summary>
	/// Specialised GComponentToolStripMenuItem class. 
	/// </summary>
	public class GComponentToolStripMenuItem : ToolStripMenuItem
	{
        private GComponent m_TargetGComponent;
        private MenuDescription m_MenuDescription;

        public GComponent TargetGComponent
        {
			get
			{
                return this.m_TargetGComponent;
			}
			set
			{
                this.m_TargetGComponent = value;
			}
		}

        public MenuDescription MenuDescription
        {
            get 
            { 
                return this.m_MenuDescription; 
            }
            set 
            { 
                this.m_MenuDescription = value; 
            }
        }

    }
}
