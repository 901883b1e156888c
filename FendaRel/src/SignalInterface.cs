/*
 * Loads a table of named signal types, each with a low and a high sensitivity value, from a text
 * file into a list. ReadFromFile appends to the existing list, so calling it twice keeps the
 * entries of the first file as well.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
	[Serializable]
	public struct SignalType
	{
		private string signalName;
		private float sensitivityLowValue;
		private float sensitivityHighValue;

		public string SignalName { get { return signalName; } set { signalName = value; } }
		public float SensitivityLowValue { get { return sensitivityLowValue; } set { sensitivityLowValue = value; } }
		public float SensitivityHighValue { get { return sensitivityHighValue; } set { sensitivityHighValue = value; } }
	}

	[Serializable]
	public class SignalTypeList
	{
		private List<SignalType> signalTypes;

		public List<SignalType> SignalTypes { get { return signalTypes; } set { signalTypes = value; } }
		public SignalTypeList()
		{
			signalTypes = new List<SignalType>();
		}
		public void ReadFromFile(string fileName)
		{
			using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
			{
				string strLine;
				string strMaxValueLow;
				string strMaxValueHigh;
				string[] strArray;
				int index;
				string strSignalName;
				SignalType sigType;
	
				while (sr.EndOfStream == false)
				{
					strLine = sr.ReadLine();
					// Only lines that begin exactly with // are skipped; if spaces come before the
					// // the line is parsed as data.
					if (!(strLine.StartsWith("//")))
					{
						// Split with no arguments cuts at every whitespace character, so a run of
						// spaces leaves empty entries, which the loops below step over. Example:
						// "EEG  -50 50" gives [EEG, "", -50, 50], so name EEG, low -50, high 50;
						// an empty line gives a single entry and throws.
						strArray = strLine.Split();
						if (strArray.Length >= 2)
						{
							sigType = new SignalType();

							index = 0;
							if (strArray[0].Equals(""))
								while (strArray[++index].Equals(""));
							strSignalName = strArray[index++];
							sigType.SignalName = strSignalName;

							if (strArray[index].Equals(""))
								while (strArray[++index].Equals(""));
							strMaxValueLow = strArray[index++];
							sigType.SensitivityLowValue = float.Parse(strMaxValueLow);

							if (strArray[index].Equals(""))
								while (strArray[++index].Equals(""));
							sigType.SensitivityHighValue = float.Parse(strArray[index]);

							signalTypes.Add(sigType);
						}
						else
							throw new Exception("Error parsing SignalType file: Wrong format.");
					}
				}
				sr.Close();
			}
		}
	}
}
