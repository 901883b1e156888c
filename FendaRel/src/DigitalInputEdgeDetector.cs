/*
 * Detects configured signal edges on two kinds of input: boolean digital lines checked once per
 * call, and arrays of floating-point trigger samples scanned value by value. Each kind keeps a
 * previous value for each line, so an edge that spans two calls is still found.
 * SetDigitalInputLineDescriptions and SetTriggerLineDescriptions must run first, because they
 * build the description arrays and the per-line lists. Results are read through DetectedSignals,
 * which holds one ID or -1 per digital line, and DetectedTriggerSignals, which holds the array
 * indices of edges on the last enabled trigger line scanned.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	/// <summary>
	/// Summary description for DigitalInputEdgeDetector.
	/// </summary>
	public class DigitalInputEdgeDetector
	{
	
		/// <summary>
		/// Copies of the configured descriptions, where array position is the line's index. They
		/// match m_PreviousValues and m_PreviousTriggerValues entry for entry.
		/// </summary>
		private AsynchronSignalDescription[] m_AsynchronSignalDescriptions;
		private AsynchronSignalDescription[] m_TriggerLineDescriptions;
		
		private List<Boolean> m_PreviousValues;
		private List<Int32> m_DetectedSignals;
		private List<Int32> m_DetectedTriggerSignals;
		/// <summary>
		/// Last sample examined for each trigger line, indexed by one-based line number minus one,
		/// so the first sample of the next buffer is compared against it.
		/// </summary>
		private List<Single> m_PreviousTriggerValues;
		
		public List<Int32> DetectedSignals
		{
			get
			{
				return this.m_DetectedSignals;
			}
		}
	
		public List<Int32> DetectedTriggerSignals
		{
			get
			{
				return this.m_DetectedTriggerSignals;
			}
		}
		
		public DigitalInputEdgeDetector()
		{
			this.m_PreviousValues					= new List<Boolean>();
			this.m_DetectedSignals					= new List<Int32>();
			this.m_DetectedTriggerSignals			= new List<Int32>();
			this.m_PreviousTriggerValues			= new List<Single>();
		}

		/// <summary>
		/// Resets each line's previous value to false, so a line that is already high on the next
		/// DetectDigitalIO call counts as a rising edge.
		/// </summary>
		public void SetDigitalInputLineDescriptions(List<AsynchronSignalDescription> signalDescriptions)
		{
			this.m_PreviousValues.Clear();
			this.m_DetectedSignals.Clear();

			this.m_AsynchronSignalDescriptions		= new AsynchronSignalDescription[signalDescriptions.Count];
			for(Int32 a = 0; a < signalDescriptions.Count; a++)
			{
				this.m_AsynchronSignalDescriptions[a] = signalDescriptions[a];
				this.m_PreviousValues.Add(false);
				this.m_DetectedSignals.Add(-1);
			}
		}

		public void SetTriggerLineDescriptions(List<AsynchronSignalDescription> signalDescriptions)
		{
			this.m_DetectedTriggerSignals.Clear();
			this.m_PreviousTriggerValues.Clear();

			this.m_TriggerLineDescriptions			= new AsynchronSignalDescription[signalDescriptions.Count];
			for(Int32 a = 0; a < signalDescriptions.Count; a++)
			{
				this.m_TriggerLineDescriptions[a] = signalDescriptions[a];
				this.m_PreviousTriggerValues.Add((Single)0.0);
				this.m_DetectedTriggerSignals.Add(-1);
			}
		}

		/// <summary>
		/// Returns one entry per input value: the line's ID when the configured edge occurred,
		/// otherwise -1. Example: previous {false, true}, values {true, true}, a RaisingEdge on line
		/// 0 gives {ID0, -1}. More values than descriptions throw an index exception.
		/// </summary>
		public virtual Boolean DetectDigitalIO(List<Boolean> digitalIOValues)
		{
			this.m_DetectedSignals.Clear();
			
			Int32						index = 0;
			Single						previousValue;
			EdgeDetection				edgeDetection;
			AsynchronSignalDescription	signalDescription;
			Boolean						detected = false;

			foreach(Boolean channelValue in digitalIOValues)
			{
				signalDescription					= this.m_AsynchronSignalDescriptions[index];
				edgeDetection						= signalDescription.Edge;
				previousValue						= this.m_PreviousValues[index] ? 1.0f : 0.0f;

				// Values are compared as 0/1 numbers so the trigger path's rule applies here too:
				// FallingEdge needs a previous 1, RaisingEdge needs a previous 0, and
				// RaisingFallingEdge accepts any change.
				if(previousValue != (channelValue ? 1.0 : 0.0))
				{
					if((edgeDetection == EdgeDetection.FallingEdge && previousValue > 0.0) || 
						(edgeDetection == EdgeDetection.RaisingEdge && previousValue == 0.0) || 
						(edgeDetection == EdgeDetection.RaisingFallingEdge))
					{
						this.m_DetectedSignals.Add(signalDescription.ID);
						detected						= true;
					}
					else
					{
						this.m_DetectedSignals.Add(-1);
					}
				}
				else
				{
					this.m_DetectedSignals.Add(-1);
				}

				// Stored for every line, whether or not an edge matched, so the next call compares
				// against this value.
				this.m_PreviousValues[index]			= channelValue;
				index									++;

			}

			return(detected);

		}

		/// <summary>
		/// Shared by all instances, and -1 means no limit. Otherwise the scan stops once the count
		/// exceeds it: with 2, it breaks right after the third detected edge.
		/// </summary>
		public static Int32 MaxTriggerSignals = -1;

		public Boolean DetectTrigger(Single[] triggerValues, Int32 lineNumber)
		{
			return(this.DetectTrigger(triggerValues, 0, triggerValues.Length, lineNumber));
		}

		///<param name="lineNumber">Trigger Line Number (One Based)
		///</param>
		public virtual Boolean DetectTrigger(Single[] triggerValues, Int32 triggerValuesOffset, Int32 triggerValuesLength, Int32 lineNumber)
		{
			#region Check Parameter
			if(triggerValues == null)
			{
				throw new ArgumentNullException("triggerValues");
			}
			#endregion

			#region Check triggerValuesOffset, triggerValuesLength and Sum
			if(triggerValuesOffset < 0)
			{
				throw new ArgumentOutOfRangeException("triggerValuesOffset", triggerValuesOffset, "Parameter is less than zero.");
			}
			Int32		numberA1								= triggerValues.Length;
			if(triggerValuesOffset >= numberA1)
			{
				throw new ArgumentOutOfRangeException("triggerValuesOffset", triggerValuesOffset, "Specified offset exceeds the number of elements in the array.");
			}
			// A length of -1 means "to the end of the array": offset 3 in a 10-element array gives
			// length 7. Because the offset must already be below the array length, an empty array
			// always throws above.
			if(triggerValuesLength < -1)
			{
				throw new ArgumentOutOfRangeException("triggerValuesLength", triggerValuesLength, "Parameter is less than -1.");
			}
			if(triggerValuesLength == -1)
			{
				triggerValuesLength						= numberA1 - triggerValuesOffset;
			}
			if((triggerValuesOffset + triggerValuesLength) > numberA1)
			{
				throw new ArgumentOutOfRangeException("The specified range of elements exceeds the dimensions of the array.");
			}
			#endregion

			// lineNumber is one-based, so 0 or a number past the configured count throws from the
			// array index. A disabled line returns false and leaves DetectedTriggerSignals as the
			// previous call left it.
			if(this.m_TriggerLineDescriptions[lineNumber - 1].IsEnabled)
			{
				this.m_DetectedTriggerSignals.Clear();
				Boolean						detected					= false;
				EdgeDetection				edgeDetection				= this.m_TriggerLineDescriptions[lineNumber - 1].Edge;
				Single						previousValue				= this.m_PreviousTriggerValues[lineNumber - 1];
				Int32						currentCount				= 0;
				Single						currentValue				= 0.0f;
				for(Int32 index = triggerValuesOffset; index < triggerValuesOffset + triggerValuesLength; index ++)
				{
					currentValue			= triggerValues[index];
					if(previousValue != currentValue)
					{
						// With a stored previous value of 0 and samples {0, 1, 1, 0}, RaisingEdge
						// records index 1 only, and FallingEdge records index 3 only.
						if((edgeDetection == EdgeDetection.FallingEdge && previousValue > 0.0) ||
							(edgeDetection == EdgeDetection.RaisingEdge && previousValue == 0.0) || 
							(edgeDetection == EdgeDetection.RaisingFallingEdge))
						{
							currentCount++;
							detected			= true;
							this.m_DetectedTriggerSignals.Add(index);
						}
					}

					previousValue		= currentValue;

					if(currentCount > DigitalInputEdgeDetector.MaxTriggerSignals && DigitalInputEdgeDetector.MaxTriggerSignals > -1)
					{
						break;
					}
				}

				// The stored value is the last sample examined. After an early break that is the
				// sample at the break, and for a zero-length range it is 0.
				this.m_PreviousTriggerValues[lineNumber - 1]		= currentValue;

				return(detected);
			}

			return(false);

		}

		/// <summary>
		/// Applies the same edge rule as the inline checks as a standalone test: previous 1 and
		/// current 0 give true for FallingEdge and false for RaisingEdge.
		/// </summary>
		private Boolean SignalDetected(Single previousValue, Single currentValue, EdgeDetection edge)
		{
			Boolean			result						= false;
			if(previousValue != currentValue)
			{
				if(edge == EdgeDetection.FallingEdge)
				{
					if(previousValue > 0.0)
					{
						result							= true;
					}
				}
				else if (edge == EdgeDetection.RaisingEdge)
				{
					if(previousValue == 0.0)
					{
						result							= true;
					}
				}
				else if(edge == EdgeDetection.RaisingFallingEdge)
				{
					result								= true;
				}
			}
			
			return(result);
		}
	}
}
