/*
 * Shows one electrode channel as a WinForms toggle button. The checked background is colored by
 * impedance, and the caption is chosen by the display mode. The ChannelNumber, ChannelDetails,
 * Impedance and DisplayMode setters recompute DisplayedText into Text, and the Format event can
 * rewrite that caption when formatting is enabled. The checked back color also holds state: white
 * means reset and black means invalid impedance. The text color switches between white and black
 * according to the background's perceived brightness.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Bravofen.Devices
{
	/// <summary>
	/// Carries the caption through the Format event, and a handler changes the shown text by
	/// replacing Value.
	/// </summary>
	public class ImpedanceChannelControlFormatEventArgs : EventArgs
	{
		public ImpedanceChannelControlFormatEventArgs( string value )
		{
			Value = value;
		}

		public string Value
		{
			get;
			set;
		}
	}

	public class ImpedanceChannelControl : CheckBox
	{
		#region Enums

		public enum DisplayModes
		{
			ChannelNumber = 0x00,
			ChannelDetails = 0x01,
			ImpedanceValue = 0x02
		}

		#endregion

		/// <summary>
		/// These colors are compared with Equals in ImpedanceColor and IsReset, and Color.Equals
		/// also compares known-color identity, so an ARGB black made with Color.FromArgb does not
		/// match Color.Black.
		/// </summary>
		public readonly Color InvalidImpedanceColor = Color.Black;
		public readonly string InvalidImpedanceText = "---";
		public readonly Color InitializationColor = Color.White;

		private string _channelNumber;
		private string _channelDetails;
		private double _impedance;
		private bool _isInvalidImpedanceValue = false;
		private DisplayModes _displayMode = ImpedanceChannelControl.DisplayModes.ChannelNumber;
		private bool _formattingEnabled = false;

		/// <summary>
		/// The control starts checked with a white checked background, which is the reset state, so
		/// ImpedanceValue mode would show "---". White has brightness 1, so the first fore color is
		/// black.
		/// </summary>
		public ImpedanceChannelControl( string channelNumber )
			: base()
		{
			_channelNumber = channelNumber;
			this.Text = DisplayedText;
			this.Appearance = Appearance.Button;
			this.CheckAlign = ContentAlignment.MiddleCenter;
			this.Checked = true;
			this.CheckState = CheckState.Checked;
			this.FlatStyle = FlatStyle.Flat;
			this.Font = new Font( "Microsoft Sans Serif", 6.75F, FontStyle.Bold, GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
			this.TextAlign = ContentAlignment.MiddleCenter;
			this.UseVisualStyleBackColor = false;
			this.Margin = new Padding( 3 );
			this.FlatAppearance.BorderSize = 2;
			this.FlatAppearance.CheckedBackColor = InitializationColor;
			this.ForeColor = this.GetRecommendedForeColor();
			this.BackColor = Color.Gray;
			this.Margin = new Padding( 0 );
			this.Padding = new Padding( 0 );
			this.CheckStateChanged += new EventHandler( ImpedanceChannelControl_CheckStateChanged );
		}

		public event EventHandler<ImpedanceChannelControlFormatEventArgs> Format;

		/// <summary>
		/// Every Format subscriber shares one args object, so a later handler sees the rewrites of
		/// earlier ones. With no subscriber the value comes back unchanged.
		/// </summary>
		protected void OnFormat( ref string value )
		{
			ImpedanceChannelControlFormatEventArgs args = new ImpedanceChannelControlFormatEventArgs( value );
			EventHandler<ImpedanceChannelControlFormatEventArgs> handler = Format;
			if ( handler != null )
			{
				handler( this, args );
			}

			value = args.Value;
		}

		public string ChannelNumber
		{
			get
			{
				return _channelNumber;
			}

			set
			{
				_channelNumber = value;
				this.Text = DisplayedText;
			}
		}


		public string ChannelDetails
		{
			get
			{
				return _channelDetails;
			}

			set
			{
				_channelDetails = value;
				this.Text = DisplayedText;
			}
		}

		public Color ImpedanceColor
		{
			get
			{
				return this.FlatAppearance.CheckedBackColor;
			}

			set
			{
				// Assigning the invalid color goes to SetInvalidImpedanceValue, which also
				// refreshes Text. Any other color only clears the flag and recolors, and it leaves
				// Text as it was.
				if ( value.Equals( InvalidImpedanceColor ) )
				{
					SetInvalidImpedanceValue();
				}
				else
				{
					_isInvalidImpedanceValue = false;
					this.FlatAppearance.CheckedBackColor = value;
					this.ForeColor = this.GetRecommendedForeColor();
				}
			}
		}

		public double Impedance
		{
			get
			{
				return _impedance;
			}

			set
			{
				_impedance = value;
				this.Text = DisplayedText;
			}
		}

		public bool IsInvalidImpedanceValue
		{
			get
			{
				return _isInvalidImpedanceValue;
			}
		}

		public DisplayModes DisplayMode
		{
			get
			{
				return _displayMode;
			}

			set
			{
				_displayMode = value;
				this.Text = DisplayedText;
			}
		}

		public bool FormattingEnabled
		{
			get
			{
				return _formattingEnabled;
			}

			set
			{
				_formattingEnabled = value;
			}
		}

		protected string DisplayedText
		{
			get
			{
				string text;
				switch ( _displayMode )
				{
					case ImpedanceChannelControl.DisplayModes.ChannelNumber:
						text = ChannelNumber;
						break;
					case ImpedanceChannelControl.DisplayModes.ChannelDetails:
						// Falls back to the channel number when the details are null or empty.
						text = !string.IsNullOrEmpty( ChannelDetails ) ? ChannelDetails : ChannelNumber;
						break;
					case ImpedanceChannelControl.DisplayModes.ImpedanceValue:
						// Divides Impedance by 1000 and rounds to a whole number using the
						// invariant culture; for example, 12345 becomes "12 k".
						text = ( IsInvalidImpedanceValue || IsReset ) ? InvalidImpedanceText : string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0:F0} k", Impedance / 1000 );
						break;
					default:
						text = ChannelNumber;
						break;
				}

				if ( _formattingEnabled )
				{
					OnFormat( ref text );
				}

				return text;
			}
		}

		/// <summary>
		/// The control counts as reset whenever its checked back color equals InitializationColor,
		/// so Reset only reassigns that color through ImpedanceColor.
		/// </summary>
		public bool IsReset
		{
			get
			{
				return this.FlatAppearance.CheckedBackColor.Equals( InitializationColor );
			}
		}

		public void SetInvalidImpedanceValue()
		{
			_isInvalidImpedanceValue = true;
			this.FlatAppearance.CheckedBackColor = InvalidImpedanceColor;
			this.ForeColor = this.GetRecommendedForeColor();
			this.Text = DisplayedText;
		}

		public void Reset()
		{
			this.ImpedanceColor = InitializationColor;
		}

		protected Color GetRecommendedForeColor()
		{
			// Uses the background that is actually visible, which is CheckedBackColor when checked
			// and BackColor otherwise. Brightness up to 0.5 gives white text. Gray (128,128,128)
			// gives 128/255 ≈ 0.502, so its text is black.
			return ImpedanceChannelControl.GetPerceivedBrightness( Checked ? this.FlatAppearance.CheckedBackColor : this.BackColor ) <= 0.5 ? Color.White : Color.Black;
		}

		/// <summary>
		/// Runs on every toggle because the visible background switches between the checked and
		/// unchecked colors.
		/// </summary>
		private void ImpedanceChannelControl_CheckStateChanged( object sender, EventArgs e )
		{
			ForeColor = GetRecommendedForeColor();
		}

		/// <summary>
		/// Computes a weighted root mean square of the channels, and the weights sum to 1, so the
		/// result lies between 0 and 1. White gives 1, and pure red gives sqrt(0.299) ≈ 0.547. Each
		/// squared byte is an int of at most 65025.
		/// </summary>
		protected static float GetPerceivedBrightness( Color color )
		{
			return ( float ) ( Math.Sqrt( 0.299 * ( color.R * color.R ) + 0.587 * ( color.G * color.G ) + 0.114 * ( color.B * color.B ) ) / 255 );
		}
	}
}
