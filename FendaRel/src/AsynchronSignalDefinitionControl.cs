/*
 * A Windows Forms row that edits one asynchronous signal's settings: an enable check box, a name
 * label, a description box, a colour button, and drop-downs for IO direction and edge detection.
 * Its properties convert between drop-down indices and the enum values. ShowSignal fills the row
 * from a description, ApplyTo writes the user-editable parts back, and SignalDefinition builds a
 * new description. A user click on the check box first raises the cancellable IsEnabledChanging
 * event, then commits through the IsEnabled setter, which raises IsEnabledChanged only on a real
 * change.
 */
using System;



using System.ComponentModel;


using System.Drawing;




using System.Resources;

using System.Runtime.CompilerServices;

using System.Windows.Forms;




namespace FendaRel
{
	public class AsynchronSignalDefinitionControl : UserControl
	{
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler IsEnabledChanged;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CancelEventHandler IsEnabledChanging;

		/// <summary>
		/// Shared by every instance of this control; it is created once in the static constructor.
		/// </summary>
		private static ColorDialog m_ColorDialog;

		/// <summary>
		/// The committed enable state. After a click the check box can briefly differ from it,
		/// until EnableCheckBox_Click reconciles the two.
		/// </summary>
		private bool m_IsEnabled;

		/// <summary>
		/// The colour as a packed ARGB int, in the form Color.ToArgb produces and Color.FromArgb
		/// reads.
		/// </summary>
		private int m_Color;

		private CheckBox m_EnableCheckBox;

		private Label m_NameLabel;

		private TextBox m_DescriptionTextBox;

		private Button m_ColorButton;

		private ComboBox m_IODirectionComboBox;

		private ComboBox m_EdgeDetectionComboBox;

		private Container components;

		/// <summary>
		/// Builds a new description on each read, so edits to the returned object do not reach the
		/// control.
		/// </summary>
		public AsynchronSignalDescription SignalDefinition
		{
			get
			 {
				return GetAsynchronSignalDescription();
			}
			 
		}

		public int Color
		{
			get
			 {
				return m_Color;
			}
			set
			 {
				SetColor(value);
			}
			 
		}

		public string Description
		{
			get
			 {
				return m_DescriptionTextBox.Text;
			}
			set
			 {
				m_DescriptionTextBox.Text = value;
			}
			 
		}

		public DigitalIODirection Direction
		{
			get
			 {
				DigitalIODirection result;

				// Any selection other than the "In" item yields Out.
				bool flag = m_IODirectionComboBox.SelectedItem.Equals("In");

				if (flag)
				 {
					result = DigitalIODirection.In;
				}
				 
				else
				 {
					result = DigitalIODirection.Out;
				} 

				return result;
			}
			set
			 {
				// Index 0 is "In" and 1 is "Out", following the item order in InitializeComponent.
				// Any value other than In, including InOut, selects "Out".
				int selectedIndex;

				bool flag = value == DigitalIODirection.In;

				if (flag)
				 {
					selectedIndex = 0;
				}
				 
				else
				 {
					selectedIndex = 1;
				} 

				m_IODirectionComboBox.SelectedIndex = selectedIndex;
			}
			 
		}

		public EdgeDetection Edge
		{
			get
			 {
				return GetEdgeDetection();
			}
			set
			 {
				SetEdgeDetection(value);
			}
			 
		}

		/// <summary>
		/// This only greys out the edge drop-down; Edge still reads and writes its selection.
		/// </summary>
		public bool EdgeDetectionEnabled
		{
			get
			 {
				return m_EdgeDetectionComboBox.Enabled;
			}
			set
			 {
				m_EdgeDetectionComboBox.Enabled = value;
			}
			 
		}

		public bool IsEnabled
		{
			get
			 {
				return m_IsEnabled;
			}
			set
			 {
				// The change flag is taken before the assignment, so the event fires only on a
				// real change. The check box is resynced either way.
				bool flag = value != m_IsEnabled;

				m_IsEnabled = value;

				m_EnableCheckBox.Checked = value;

				bool flag2 = flag;

				if (flag2)
				 {
					raise_IsEnabledChanged(this, new EventArgs());
				}
				 
			}
			 
		}

		/// <summary>
		/// Hides Control.Name. The setter updates both the control's Name and the visible label,
		/// but the getter reads only the label text.
		/// </summary>
		public new string Name
		{
			set
			 {
				base.Name = value;

				m_NameLabel.Text = value;
			}
			 
			get
			 {
				return m_NameLabel.Text;
			}
		 
		}

		public DigitalIODirection UserSelectableDirection
		{
			set
			 {
				SetUserSelectableDirection(value);
			}
			 
		}

		/// <summary>
		/// The dialog's full-open option is switched off, so it offers only the basic colour grid.
		/// </summary>
		static AsynchronSignalDefinitionControl()
		 {
			m_ColorDialog = null;

			m_ColorDialog = new ColorDialog();

			m_ColorDialog.AllowFullOpen = false;
		}

		/// <summary>
		/// Both drop-downs get a selection before any getter can read them. m_IsEnabled copies the
		/// check box's initial unchecked state. If setup throws, the base control is disposed
		/// before the exception is rethrown.
		/// </summary>
		public AsynchronSignalDefinitionControl()
		 {

			try

			 {
				InitializeComponent();

				Direction = DigitalIODirection.In;

				Edge = EdgeDetection.RaisingEdge;

				m_IsEnabled = m_EnableCheckBox.Checked;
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
		/// The order of items in the two combo boxes fixes the indices that the Direction, Edge and
		/// UserSelectableDirection code relies on.
		/// </summary>
		private void InitializeComponent()
		 {
			m_EnableCheckBox = new CheckBox();

			m_NameLabel = new Label();

			m_DescriptionTextBox = new TextBox();

			m_ColorButton = new Button();

			m_IODirectionComboBox = new ComboBox();

			m_EdgeDetectionComboBox = new ComboBox();

			SuspendLayout();

			//----------------------------
			// m_EnableCheckBox
			//----------------------------
		        
			m_EnableCheckBox.AutoSize = true;

			m_EnableCheckBox.Location = new Point(3, 9);

			m_EnableCheckBox.Name = "m_EnableCheckBox";

			m_EnableCheckBox.Size = new Size(15, 14);

			m_EnableCheckBox.TabIndex = 1;

			m_EnableCheckBox.UseVisualStyleBackColor = true;

			m_EnableCheckBox.Click += new EventHandler(EnableCheckBox_Click);
			
			//----------------------------
			// m_NameLabel
			//----------------------------
			
			m_NameLabel.AutoSize = true;

			m_NameLabel.Location = new Point(24, 9);

			m_NameLabel.Name = "m_NameLabel";

			m_NameLabel.Size = new Size(24, 13);

			m_NameLabel.TabIndex = 2;

			m_NameLabel.Text = "DI1";

			//----------------------------
			// m_DescriptionTextBox
			//----------------------------
			
			m_DescriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			m_DescriptionTextBox.Location = new Point(130, 5);

			m_DescriptionTextBox.Name = "m_DescriptionTextBox";

			m_DescriptionTextBox.Size = new Size(90, 20);

			m_DescriptionTextBox.TabIndex = 3;
			
			//----------------------------
			// m_ColorButton
			//----------------------------
			
			m_ColorButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			m_ColorButton.Location = new Point(235, 4);

			m_ColorButton.Name = "m_ColorButton";

			m_ColorButton.Size = new Size(49, 23);

			m_ColorButton.TabIndex = 4;

			m_ColorButton.Text = "Color";

			m_ColorButton.UseVisualStyleBackColor = true;

			m_ColorButton.Click += new EventHandler(ColorButton_Click);
			
			//----------------------------
			// m_IODirectionComboBox
			//----------------------------
			
			m_IODirectionComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			m_IODirectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			m_IODirectionComboBox.FormattingEnabled = true;

			m_IODirectionComboBox.Items.AddRange(new object[]
			{
				"In",
				"Out"
			});

			m_IODirectionComboBox.Location = new Point(299, 5);

			m_IODirectionComboBox.Name = "m_IODirectionComboBox";

			m_IODirectionComboBox.Size = new Size(110, 21);

			m_IODirectionComboBox.TabIndex = 5;
			
			//----------------------------
			// m_EdgeDetectionComboBox
			//----------------------------
			
			m_EdgeDetectionComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			m_EdgeDetectionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			m_EdgeDetectionComboBox.FormattingEnabled = true;

			m_EdgeDetectionComboBox.Items.AddRange(new object[]
			{
				"Rising",
				"Falling",
				"Rising+Falling"
			});

			m_EdgeDetectionComboBox.Location = new Point(424, 5);

			m_EdgeDetectionComboBox.Name = "m_EdgeDetectionComboBox";

			m_EdgeDetectionComboBox.Size = new Size(110, 21);

			m_EdgeDetectionComboBox.TabIndex = 6;
			
			//----------------------------
			// AsynchronSignalDefinitionControl
			//----------------------------
			
			AutoScaleDimensions = new SizeF(6f, 13f);

			AutoScaleMode = AutoScaleMode.Font;

			Controls.Add(m_EdgeDetectionComboBox);

			Controls.Add(m_IODirectionComboBox);

			Controls.Add(m_ColorButton);

			Controls.Add(m_DescriptionTextBox);

			Controls.Add(m_NameLabel);

			Controls.Add(m_EnableCheckBox);

			Name = "AsynchronSignalDefinitionControl";

			Size = new Size(538, 30);

			ResumeLayout(false);

			PerformLayout();
		}

		/// <summary>
		/// Shows a signal's description: name, description, colour, direction, edge and state.
		/// </summary>
		public void ShowSignal(AsynchronSignalDescription description)
		 {
			// IsEnabled is set last, so any IsEnabledChanged handler sees the other fields already
			// shown.
			Name = description.Name;

			Description = description.Description;

			Color = description.Color;

			Direction = description.Direction;

			Edge = description.Edge;

			IsEnabled = description.IsEnabled;
		}

		/// <summary>
		/// Writes what a user sets in the row (state, edge, colour and description) into the
		/// signal's description.
		/// </summary>
		public void ApplyTo(AsynchronSignalDescription description)
		 {
			// Name and Direction are not written back.
			description.IsEnabled = IsEnabled;

			description.Edge = Edge;

			description.Color = m_Color;

			description.Description = Description;
		}

		private AsynchronSignalDescription GetAsynchronSignalDescription()
		 {
			AsynchronSignalDescription result = new AsynchronSignalDescription();

			result.Name = Name;

			result.Description = Description;

			result.Color = m_Color;

			result.Direction = Direction;

			result.Edge = Edge;

			result.IsEnabled = IsEnabled;

			return result;
		}

		private EdgeDetection GetEdgeDetection()
		 {
			// Index 0 maps to Rising and 1 to Falling. In the default branch, 2 maps to
			// Rising+Falling, and no selection (-1) falls back to RaisingEdge.
			int selectedIndex = m_EdgeDetectionComboBox.SelectedIndex;

			int num = selectedIndex;

			EdgeDetection result;

			switch (num)
			 {
			case 0:
				result = EdgeDetection.RaisingEdge;
				break;
			case 1:
				result = EdgeDetection.FallingEdge;
				break;
			default:
				result = ((selectedIndex == 2) ? EdgeDetection.RaisingFallingEdge : EdgeDetection.RaisingEdge);
				break;
			}

			return result;
		}

		private void SetColor(int color)
		 {
			// The int is read as packed ARGB; for example, -16777216 (0xFF000000) is opaque black.
			Color backColor = System.Drawing.Color.FromArgb(color);

			m_ColorButton.BackColor = backColor;

			m_Color = color;
		}

		private void SetEdgeDetection(EdgeDetection detection)
		 {
			// An unlisted value leaves the current selection unchanged.
			switch (detection)
			 {
			case EdgeDetection.RaisingEdge:
				m_EdgeDetectionComboBox.SelectedIndex = 0;
				return;
			case EdgeDetection.FallingEdge:
				m_EdgeDetectionComboBox.SelectedIndex = 1;
				return;
			case EdgeDetection.RaisingFallingEdge:
				m_EdgeDetectionComboBox.SelectedIndex = 2;
				return;
			default:
				return;
			}
		}

		private void SetUserSelectableDirection(DigitalIODirection direction)
		 {
			// In or Out fixes the selection and locks the drop-down. InOut only unlocks it and
			// keeps the current selection.
			switch (direction)
			 {
			case DigitalIODirection.In:
				m_IODirectionComboBox.SelectedIndex = 0;
				m_IODirectionComboBox.Enabled = false;
				return;
			case DigitalIODirection.Out:
				m_IODirectionComboBox.SelectedIndex = 1;
				m_IODirectionComboBox.Enabled = false;
				return;
			case DigitalIODirection.InOut:
				m_IODirectionComboBox.Enabled = true;
				return;
			default:
				return;
			}
		}

		protected void raise_IsEnabledChanged(object sender, EventArgs e)
		 {
			// The handler is copied to a local before the null check, so an unsubscribe between
			// the check and the call cannot null it.
			var eventHandler = this.IsEnabledChanged;

			var eventHandler2 = eventHandler;

			bool flag = eventHandler2 != null;

			if (flag)
			 {
				eventHandler2.Invoke(sender, e);
			}
		}

		protected void raise_IsEnabledChanging(object sender, CancelEventArgs e)
		 {
			// Every handler receives the same CancelEventArgs, so any one of them can set Cancel.
			var cancelEventHandler = this.IsEnabledChanging;

			var cancelEventHandler2 = cancelEventHandler;

			bool flag = cancelEventHandler2 != null;

			if (flag)
			 {
				cancelEventHandler2.Invoke(sender, e);
			}
		}

		private void ColorButton_Click(object sender, EventArgs e)
		 {
			// Cancelling the dialog leaves the colour as it was. On OK, the button and m_Color are
			// updated here directly rather than through SetColor.
			bool flag = m_ColorDialog.ShowDialog() == DialogResult.OK;

			if (flag)
			 {
				Color backColor = m_ColorDialog.Color;

				m_ColorButton.BackColor = backColor;

				Color color = m_ColorDialog.Color;

				m_Color = color.ToArgb();
			}

		}

		private void EnableCheckBox_Click(object sender, EventArgs e)
		 {
			// By the time Click runs, the check box has already toggled. Example: m_IsEnabled is
			// false and the user checks the box (Checked is true). If a handler cancels, isEnabled
			// becomes false, and the setter unchecks the box without raising IsEnabledChanged.
			CancelEventArgs cancelEventArgs = new CancelEventArgs(false);

			bool flag = m_IsEnabled != m_EnableCheckBox.Checked;

			if (flag)
			 {
				raise_IsEnabledChanging(this, cancelEventArgs);

				bool isEnabled;

				bool cancel = cancelEventArgs.Cancel;

				if (cancel)
				 {
					isEnabled = !m_EnableCheckBox.Checked;
				}
				 
				else
				 {
					isEnabled = m_EnableCheckBox.Checked;
				} 

				bool isEnabled2 = isEnabled;

				IsEnabled = isEnabled2;
			}

		}

	}

}
