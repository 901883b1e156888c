using System;
using System.Collections.Generic;

namespace FendaRel
{
    using System;
    using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// This class controls the display color of a WaveformView line
	/// </summary>
	/// <status>made</status>
    public class AsynchronSignalColorController
    {

		#region private members
        /// <summary>
        /// Most recently switched-on signal is first; its colour wins while several toggles are
        /// active.
        /// </summary>
        private LinkedList<AsynchronSignalDescription> m_ActiveToggleSignals;
		private Color m_BaseColor;
		private System.Drawing.Pen m_BasePen;
		private System.Drawing.Pen m_CurrentDrawingPen;

		/// <summary>
		/// All instances share the singleton controller, and IDs are resolved against it.
		/// </summary>
		private AsynchronSignalController m_AsynchronSignalController;

		/// <summary>
		/// Monitor for locking.
		/// </summary>
		private object m_Monitor;
		#endregion

		#region public properties
        /// <summary>
        /// Provides the current display color.
        /// </summary>
        public System.Drawing.Color CurrentColor
        {
            get
            {
                return GetCurrentColor();
            }
        }

        public System.Drawing.Pen CurrentDrawingPen
        {
            get
            {
                return GetCurrentDrawingPen();
            }
        }
        /// <summary>
        /// Provides the pen for the base color.
        /// </summary>
        public System.Drawing.Pen BaseColorPen
        {
            get
            {
                return m_BasePen;
            }
        }
        /// <summary>
        /// Provides the base color.
        /// </summary>
        public System.Drawing.Color BaseColor
        {
            get
            {
                return m_BaseColor;
            }
        }
		#endregion

		#region constructor
        public AsynchronSignalColorController()
        {
            m_ActiveToggleSignals = new LinkedList<AsynchronSignalDescription>();
            m_AsynchronSignalController = AsynchronSignalController.GetInstance();

			m_CurrentDrawingPen = new System.Drawing.Pen(Color.Black);
            m_Monitor = new Object();
        }
		#endregion

		#region public methods
        public void AsynchronToggleSignalReceived(AsynchronSignal signal)
        {
            // Throws NullReferenceException when the ID is unknown, because the description is
            // used without a null check.
            AsynchronSignalDescription signalDescriptor = m_AsynchronSignalController.GetAsynchronSignalDescription(signal.DescriptionID);

            if (signalDescriptor.IsToggleSignal)
            {
                // Alles sperren.
                Monitor.Enter(m_Monitor);

                // Value 1 switches the toggle on, 0 switches it off; any other value is ignored.
                switch (signal.Value)
                {
                    case 1:
                        // Signal am Anfang hinzuf¸gen.
                        m_ActiveToggleSignals.AddFirst(signalDescriptor);
                        break;

                    case 0:
                        m_ActiveToggleSignals.Remove(signalDescriptor);
                        break;

                    default:
                        break;
                }
                //Freigabe
                Monitor.Exit(m_Monitor);
            }
        }
        /// <summary>
        /// Changes the current color. The color to return when
        /// no toggle signals are active and the color for the pen.
        /// </summary>
        /// <param name="newColor">New base color.</param>
        public void ColorChange(Color newColor)
        {
            m_BaseColor = newColor;
            m_BasePen = new Pen(newColor);
        }
        /// <summary>
        /// Determines if a given signal is a toggle signal.
        /// </summary>
        /// <returns>Flag indication if the signal is a toggle signal.</returns>
        public bool IsToggleSignal(AsynchronSignal signal)
        {
            // Throws if no description is registered for the ID.
            return m_AsynchronSignalController.GetAsynchronSignalDescription(signal.DescriptionID).IsToggleSignal ? true : false;
        }
        /// <summary>
        /// Removes all active toggle signals.
        /// </summary>
        public void Reset()
        {
            // Not done under m_Monitor, unlike the colour lookups.
            m_ActiveToggleSignals.Clear();
        }
        /// <summary>
        /// Sets all toggle signals in the provided LinkedList as active.
        /// </summary>
        /// <param name="toggleSignals">LinkedList containing all active toggle signals.</param>
        public void SetActivatedToggleSignals(LinkedList<AsynchronSignalDescription> toggleSignals)
        {
            // Takes over the caller's list by reference, so later changes on either side are
            // shared.
            m_ActiveToggleSignals = toggleSignals;
        }
		#endregion

		#region private methods
        private Color GetCurrentColor()
        {
            Monitor.Enter(m_Monitor);

            // Es sind keine ToggleSignale gesetzt.
            if (m_ActiveToggleSignals.Count == 0)
            {
                Monitor.Exit(m_Monitor);
                // Before ColorChange is called, the base colour is default(Color) and the base pen
                // is null.
                return m_BaseColor;
            }
            // Es gibt min. 1 aktives ToggleSignal.
            // Farbe bassierend auf dem zuletzt aktiven Toggle-Signal
			Color currentColor = Color.FromArgb(m_ActiveToggleSignals.First.Value.Color);
            Monitor.Exit(m_Monitor);
            
			return currentColor;
        }

        private Pen GetCurrentDrawingPen()
        {
            Monitor.Enter(m_Monitor);

            // Es sind keine ToggleSignale gesetzt.
            if (m_ActiveToggleSignals.Count == 0)
            {
                Monitor.Exit(m_Monitor);
                return m_BasePen;
            }
            // Es gibt min. 1 aktives ToggleSignal.
            // Farbe bassierend auf dem zuletzt aktiven Toggle-Signal
			Color currentColor = Color.FromArgb(m_ActiveToggleSignals.First.Value.Color);
			// The same pen object is recoloured and returned on every call, so callers must not
			// dispose it or keep it expecting its colour to stay fixed.
			m_CurrentDrawingPen.Color = currentColor;
            Monitor.Exit(m_Monitor);

			return m_CurrentDrawingPen;
        }
		#endregion

    }
}
