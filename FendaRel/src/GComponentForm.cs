using System.Windows.Forms;		

namespace FendaRel
{
	/// <summary>
	/// Specialised GComponentForm class. Used by GComponentConfigurator.
	/// </summary>
	public class GComponentForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// The component this form belongs to, assigned by the caller. It is not set by the form
        /// itself.
        /// </summary>
        private GComponent m_TargetGComponent;

        public GComponent TargetGComponent
        {
			get
			{
                return this.m_TargetGComponent;
			}
			set
			{
                m_TargetGComponent = value;
			}
		}

        /// <summary>
		/// This method is called by GComponent Configurator during startup.
		/// If a form wants to do some Initialization before loading of other components 
		/// yet after the Configurator has initialized. This method gets called internally
		/// during startup.
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// This method is called by GComponent Configurator during startup.
		/// After all other components are loaded and before the form is actually shown
		/// the GComponentConfigurator PreLoads all GComponents. PreShow method is called during this
		/// preload phase so that any GComponent forms can to finish any pre-window loading prior to 
		/// window show().
		/// </summary>
		public virtual void PreShow()
		{
		}
		
	}
}
