/*
 * A header row of five fixed captions (Name, Description, Color Sel., IO Direction, Edge
 * Detection). They are placed at x offsets close to the columns of
 * AsynchronSignalDefinitionControl rows.
 */
using System.ComponentModel;


using System.Drawing;




using System.Resources;

using System.Windows.Forms;




namespace FendaRel
{
	public class AsynchronSignalTitelControl : UserControl
	{
		private Container components;

		public AsynchronSignalTitelControl()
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

		private void InitializeComponent()
		 {
			Label label = new Label();

			Label label2 = new Label();

			Label label3 = new Label();

			Label label4 = new Label();

			Label label5 = new Label();

			SuspendLayout();

			//--------------------
			// label1
			//--------------------

			label.AutoSize = true;

			label.Location = new Point(1, 4);

			label.Name = "label1";

			label.Size = new Size(35, 13);

			label.TabIndex = 12;

			label.Text = "Name";
			
			//--------------------
			// label2
			//--------------------

			label2.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

			label2.AutoSize = true;

			label2.Location = new Point(127, 4);

			label2.Name = "label2";

			label2.Size = new Size(60, 13);

			label2.TabIndex = 13;

			label2.Text = "Description";
			
			//--------------------
			// label3
			//--------------------

			label3.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

			label3.AutoSize = true;

			label3.Location = new Point(233, 4);

			label3.Name = "label3";

			label3.Size = new Size(52, 13);

			label3.TabIndex = 14;

			label3.Text = "Color Sel.";
			
			//--------------------
			// label4
			//--------------------

			label4.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

			label4.AutoSize = true;

			label4.Location = new Point(296, 4);

			label4.Name = "label4";

			label4.Size = new Size(63, 13);

			label4.TabIndex = 15;

			label4.Text = "IO Direction";
			
			//--------------------
			// label5
			//--------------------

			label5.Anchor = (AnchorStyles.Top | AnchorStyles.Right);

			label5.AutoSize = true;

			label5.Location = new Point(421, 4);

			label5.Name = "label5";

			label5.Size = new Size(81, 13);

			label5.TabIndex = 16;

			label5.Text = "Edge Detection";
			
			//--------------------
			// AsynchronSignalTitelControl
			//--------------------
			
			AutoScaleDimensions = new SizeF(6f, 13f);

			AutoScaleMode = AutoScaleMode.Font;

			Controls.Add(label5);

			Controls.Add(label4);

			Controls.Add(label3);

			Controls.Add(label2);

			Controls.Add(label);

			Name = "AsynchronSignalTitelControl";

			Size = new Size(528, 24);

			ResumeLayout(false);

			PerformLayout();
		}

	}

}
