/*
 * Describes one filter setting as a mutable value type holding both cutoffs, the sample rate, the
 * filter type, the order and an index, where index -1 means that no filter is set. Description
 * formats the cutoffs with the invariant culture, so decimals always print with a period.
 */
using System;

namespace Bravofen.Devices
{
	[Serializable]
	public struct FilterInfo
	{
		/// <summary>
		/// CreateNoFilter sets this index, and both IsNoFilter and Description test for it. Note
		/// that a default FilterInfo has index 0, not this value.
		/// </summary>
		public const int NoFilterIndex = -1;

		private float _lowerCutoffFrequency;
		private float _upperCutoffFrequency;
		private float _sampleRate;
		private FilterTypes _type;
		private float _order;
		private int _index;

		public float LowerCutoffFrequency
		{
			get
			{
				return _lowerCutoffFrequency;
			}

			set
			{
				_lowerCutoffFrequency = value;
			}
		}

		public float UpperCutoffFrequency
		{
			get
			{
				return _upperCutoffFrequency;
			}

			set
			{
				_upperCutoffFrequency = value;
			}
		}

		public float SampleRate
		{
			get
			{
				return _sampleRate;
			}

			set
			{
				_sampleRate = value;
			}
		}

		public FilterTypes Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}

		public float Order
		{
			get
			{
				return _order;
			}

			set
			{
				_order = value;
			}
		}

		public int Index
		{
			get
			{
				return _index;
			}

			set
			{
				_index = value;
			}
		}

		public bool IsNoFilter
		{
			get
			{
				return _index == NoFilterIndex;
			}
		}

		public string Description
		{
			get
			{
				if ( Index == NoFilterIndex )
				{
					return "none";
				}
				else
				{
					string description;
					// A zero lower cutoff reads as low-pass, so 0 and 30 gives "< 30 Hz". A zero
					// upper cutoff reads as high-pass, so 0.1 and 0 gives "> 0.1 Hz". Any other
					// pair gives a band, "0.1 Hz - 30 Hz". If both cutoffs are zero, the first
					// branch gives "< 0 Hz".
					if ( LowerCutoffFrequency == 0 )
					{
						description = String.Format( "< {0} Hz",
							UpperCutoffFrequency.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
					}
					else if ( UpperCutoffFrequency == 0 )
					{
						description = String.Format( "> {0} Hz",
							LowerCutoffFrequency.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
					}
					else
					{
						description = String.Format( "{0} Hz - {1} Hz",
							LowerCutoffFrequency.ToString( System.Globalization.CultureInfo.InvariantCulture ),
							UpperCutoffFrequency.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
					}

					return description;
				}
			}
		}

		public static FilterInfo CreateNoFilter()
		{
			return new FilterInfo() { Index = NoFilterIndex };
		}
	}
}
