/*
 * A thin separator line with one AsynchronSignalDefinitionControl row below it. The row's settings
 * are passed through as this control's own properties, and IsEnabled is also exposed as
 * CombineTriggerEvents. The inner row's enable events are re-raised as
 * CombineTriggerEventsChanging and CombineTriggerEventsChanged, with this control as the sender.
 * The same CancelEventArgs object is passed along, so a cancel set by an outer subscriber reaches
 * the inner row's click handler. The edge drop-down starts disabled.
 */
using System;



using System.ComponentModel;


using System.Drawing;




using System.Resources;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

using System.Windows.Forms;




namespace FendaRel
{
	public class AsynchronSignalInterpretationControl : UserControl
	{
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler CombineTriggerEventsChanged;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CancelEventHandler CombineTriggerEventsChanging;

		private Label lblSeparator;

		private AsynchronSignalDefinitionControl combinedSignalDefinition;

		private Container components;

		/// <summary>
		/// This is the same state as IsEnabled; both read and write the inner row's enable flag.
		/// </summary>
		public bool CombineTriggerEvents
		{
			get
			 {
				return combinedSignalDefinition.IsEnabled;
			}
			set
			 {
				combinedSignalDefinition.IsEnabled = value;
			}
			 
		}

		public AsynchronSignalDescription CombinedSignalDefinition
		{
			get
			 {
				return combinedSignalDefinition.SignalDefinition;
			}
			// Direction goes through UserSelectableDirection, so In or Out locks the drop-down and
			// InOut unlocks it. IsEnabled is set last, so change events arrive after the other
			// fields.
			set
			 {
				combinedSignalDefinition.Description = value.Description;

				combinedSignalDefinition.Color = value.Color;

				combinedSignalDefinition.UserSelectableDirection = value.Direction;

				combinedSignalDefinition.Edge = value.Edge;

				combinedSignalDefinition.Name = value.Name;

				combinedSignalDefinition.IsEnabled = value.IsEnabled;
			}
			 
		}

		public int Color
		{
			get
			 {
				return combinedSignalDefinition.Color;
			}
			set
			 {
				combinedSignalDefinition.Color = value;
			}
			 
		}

		public string Description
		{
			get
			 {
				return combinedSignalDefinition.Description;
			}
			set
			 {
				combinedSignalDefinition.Description = value;
			}
			 
		}

		public DigitalIODirection Direction
		{
			get
			 {
				return combinedSignalDefinition.Direction;
			}
			// This sets the selection even while the drop-down is locked.
			set
			 {
				combinedSignalDefinition.Direction = value;
			}
			 
		}

		public EdgeDetection Edge
		{
			get
			 {
				return combinedSignalDefinition.Edge;
			}
			set
			 {
				combinedSignalDefinition.Edge = value;
			}
			 
		}

		public bool EdgeDetectionEnabled
		{
			get
			 {
				return combinedSignalDefinition.EdgeDetectionEnabled;
			}
			set
			 {
				combinedSignalDefinition.EdgeDetectionEnabled = value;
			}
			 
		}

		public bool IsEnabled
		{
			get
			 {
				return combinedSignalDefinition.IsEnabled;
			}
			set
			 {
				combinedSignalDefinition.IsEnabled = value;
			}
			 
		}

		public new string Name
		{
			get
			 {
				return combinedSignalDefinition.Name;
			}
			set
			 {
				combinedSignalDefinition.Name = value;
			}
			 
		}

		public DigitalIODirection UserSelectableDirection
		{
			set
			 {
				combinedSignalDefinition.UserSelectableDirection = value;
			}
			 
		}

		/// <summary>
		/// If setup throws, the base control is disposed before the exception is rethrown.
		/// </summary>
		public AsynchronSignalInterpretationControl()
		 {

			try

			 {
				InitializeComponent();
			}

			catch

			 {
				base.Dispose(true);

				throw ;
			}




		}

		protected override void Dispose(bool disposing)
		 {

			try

			 {
				bool flag = disposing && components != null;

				if (flag)
				 {
					components.Dispose();
				}
			}

			finally

			 {
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Assigning the inner row's Name goes through its hiding property, so its label shows
		/// "combinedSignalDefinition" until a caller sets Name. Setting IsEnabled to false raises
		/// nothing, since the row starts disabled and the handlers are attached afterwards.
		/// </summary>
		private void InitializeComponent()
		 {
			lblSeparator = new Label();

			combinedSignalDefinition = new AsynchronSignalDefinitionControl();

			SuspendLayout();

			//----------------------------
			// lblSeparator
			//----------------------------
			
			lblSeparator.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

			lblSeparator.BorderStyle = BorderStyle.Fixed3D;

			lblSeparator.Location = new Point(0, 0);

			lblSeparator.Name = "lblSeparator";

			lblSeparator.Size = new Size(538, 2);

			lblSeparator.TabIndex = 0;
			
			//----------------------------
			// combinedSignalDefinition
			//----------------------------
			
			combinedSignalDefinition.Color = default(int);

			combinedSignalDefinition.Description = "";

			combinedSignalDefinition.Direction = DigitalIODirection.In;

			combinedSignalDefinition.Edge = EdgeDetection.RaisingEdge;

			combinedSignalDefinition.EdgeDetectionEnabled = false;

			combinedSignalDefinition.IsEnabled = false;

			combinedSignalDefinition.Location = new Point(0, 3);

			combinedSignalDefinition.Name = "combinedSignalDefinition";

			combinedSignalDefinition.Size = new Size(538, 30);

			combinedSignalDefinition.TabIndex = 1;

			combinedSignalDefinition.IsEnabledChanging += new CancelEventHandler(combinedSignalDefinition_IsEnabledChanging);

			combinedSignalDefinition.IsEnabledChanged += new EventHandler(combinedSignalDefinition_IsEnabledChanged);
			
			//----------------------------
			// AsynchronSignalInterpretationControl
			//----------------------------
			
			AutoScaleDimensions = new SizeF(6f, 13f);

			AutoScaleMode = AutoScaleMode.Font;

			Controls.Add(combinedSignalDefinition);

			Controls.Add(lblSeparator);

			Name = "AsynchronSignalInterpretationControl";

			Size = new Size(538, 33);

			ResumeLayout(false);
		}

		/// <summary>
		/// The handler is copied to a local before it is invoked, so an unsubscribe cannot null it
		/// between the check and the call.
		/// </summary>
		protected void raise_CombineTriggerEventsChanged(object sender, EventArgs e)
		 {
			var eventHandler = this.CombineTriggerEventsChanged;

			var eventHandler2 = eventHandler;

			bool flag = eventHandler2 != null;

			if (flag)
			 {
				eventHandler2.Invoke(sender, e);
			}
		}

		protected void raise_CombineTriggerEventsChanging(object sender, CancelEventArgs e)
		 {
			var cancelEventHandler = this.CombineTriggerEventsChanging;

			var cancelEventHandler2 = cancelEventHandler;

			bool flag = cancelEventHandler2 != null;

			if (flag)
			 {
				cancelEventHandler2.Invoke(sender, e);
			}
		}

		private void combinedSignalDefinition_IsEnabledChanged(object sender, EventArgs e)
		 {
			raise_CombineTriggerEventsChanged(this, e);
		}

		/// <summary>
		/// Forwarding the same args object is what lets an outer cancel stop the inner row from
		/// enabling.
		/// </summary>
		private void combinedSignalDefinition_IsEnabledChanging(object sender, CancelEventArgs e)
		 {
			raise_CombineTriggerEventsChanging(this, e);
		}

	}

}
