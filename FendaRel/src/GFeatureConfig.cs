/*
 * Stores the settings of one feature: fixed scalar fields (name, channel, output rate, pane name,
 * draw width, start time, feature number) plus eight string-keyed lists of pairs, four holding
 * single int, float, double or string values and four holding lists of them. Each typed getter,
 * setter and Check method scans its list linearly and compares keys with string equality, so the
 * first pair with a matching key is the one read or changed. Clone rebuilds a config through the
 * constructor and copies only part of the state. The static helpers build and split names of the
 * form "number name".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Contexts;
using System.Runtime.InteropServices;
namespace FendaRel
{
	[Synchronization]
	public class GFeatureConfigPair<T1, T2>
	{
		/// <summary>
		/// Adds nothing, so first and second start at the defaults of T1 and T2, e.g. a null key
		/// for string and 0 for int.
		/// </summary>
		public GFeatureConfigPair()
		{
		}
		/// <summary>
		/// Every method in GFeatureConfig uses first as the key.
		/// </summary>
		public T1 first;
		/// <summary>
		/// The value, matched by the key in first; for the list-valued collections it is a List
		/// reference, not a copy.
		/// </summary>
		public T2 second;
	}
	[Synchronization]
	public class GFeatureConfig : IDisposable
	{
		/// <summary>
		/// Every list starts empty, not null. Colors stays null until GFeature.Configure copies a
		/// pane colour map into it.
		/// </summary>
		public GFeatureConfig()
		{
			// Name and description both start as "Dummy", so a fresh config never has a null name.
			string dum = "Dummy";
			this.name = dum;
			this.description = dum;
			// PaneConfiguration starts as a new object, not null, and Clone gives the clone its
			// own fresh one rather than a copy of this one.
			this.m_ViewerPaneConfig = new GViewerPaneConfig();
			this.m_FloatValues = new List<GFeatureConfigPair<string, float>>();
			this.m_doubleValues = new List<GFeatureConfigPair<string, double>>();
			this.m_intValues = new List<GFeatureConfigPair<string, int>>();
			this.m_StringValues = new List<GFeatureConfigPair<string, string>>();
			this.m_FloatValueLists = new List<GFeatureConfigPair<string, List<float>>>();
			this.m_DoubleValueLists = new List<GFeatureConfigPair<string, List<double>>>();
			this.m_IntValueLists = new List<GFeatureConfigPair<string, List<int>>>();
			this.m_StringValueLists = new List<GFeatureConfigPair<string, List<string>>>();
			// Width 1 is also what every clone gets, because Clone does not copy OutputDrawWidth.
			this.m_outputDrawWidth = 1;
			this.m_Colors = null;
		}
		/// <summary>
		/// Copies the scalar fields and the four single-value lists into new pairs. The four
		/// list-valued collections, Colors, PaneConfiguration, OutputDrawWidth, StartTime and
		/// FeatureNumber are not carried over. The clone keeps the constructor defaults for these,
		/// e.g. width 1 and empty lists.
		/// </summary>
		public virtual object Clone()
		{
			// Built with new GFeatureConfig rather than from the runtime type, so a derived config
			// that does not override Clone comes back as a plain GFeatureConfig.
			GFeatureConfig aresult = new GFeatureConfig();
			aresult.m_Channel = this.m_Channel;
			// Assigned as is, not cloned.
			aresult.m_AcquisitionTaskDescription = this.m_AcquisitionTaskDescription;
            // These temporaries are only reused by the copy loops below.
            GFeatureConfigPair<string, double> d;
            GFeatureConfigPair<string, float> f;
            GFeatureConfigPair<string, int> i;
            GFeatureConfigPair<string, string> s;
			// A float copied by value; GFeature.GetOutSamplesPerSecond later widens it to double.
			aresult.m_OutSamplesPerSecond = this.m_OutSamplesPerSecond;
			aresult.m_ViewerPaneName = this.m_ViewerPaneName;
			aresult.name = this.name;
			aresult.description = this.description;
            // Strings cannot be changed in place, so sharing the key and value references still
            // leaves the two configs independent.
            foreach (GFeatureConfigPair<string, string> k5 in this.m_StringValues)
            {
                s = k5;
                // A fresh pair per entry, so a setter on the clone does not alter the original's
                // pairs.
                GFeatureConfigPair<string, string> apair = new GFeatureConfigPair<string, string>();
                apair.first = s.first;
                apair.second = s.second;
                aresult.m_StringValues.Add(apair);
            }
            // Int, float and double values are copied by value, so the clone's pairs hold their
            // own numbers.
            foreach (GFeatureConfigPair<string, int> j in this.m_intValues)
            {
                i = j;
                GFeatureConfigPair<string, int> apair = new GFeatureConfigPair<string, int>();
                apair.first = i.first;
                apair.second = i.second;
                aresult.m_intValues.Add(apair);
            }
            foreach (GFeatureConfigPair<string, float> j2 in this.m_FloatValues)
            {
                f = j2;
                GFeatureConfigPair<string, float> apair = new GFeatureConfigPair<string, float>();
                apair.first = f.first;
                apair.second = f.second;
                aresult.m_FloatValues.Add(apair);
            }
            foreach (GFeatureConfigPair<string, double> k3 in this.m_doubleValues)
            {
                d = k3;
                GFeatureConfigPair<string, double> apair = new GFeatureConfigPair<string, double>();
				apair.first = d.first;
				apair.second = d.second;
				aresult.m_doubleValues.Add(apair);
			}
			// Returned as object, so callers must cast to GFeatureConfig.
			return aresult;
		}
		public string name
		{
			get { return this.m_name; }
			set { this.m_name = value; }
		}
		public string description
		{
			get { return this.m_description; }
			set { this.m_description = value; }
		}
        /// <summary>
        /// Reads and writes the field m_Channel; it is 0 until set, and GFeature's ChannelToObserve
        /// overloads route here.
        /// </summary>
        public int ChannelToObserve
        {
            get { return this.m_Channel; }
            set { this.m_Channel = value; }
        }
        public float OutSamplesPerSecond
        {
            get { return this.m_OutSamplesPerSecond; }
            set { this.m_OutSamplesPerSecond = value; }
        }
        /// <summary>
        /// No range check: 0 or a negative width is stored as given.
        /// </summary>
        public int OutputDrawWidth
        {
            get { return this.m_outputDrawWidth; }
            set  {this.m_outputDrawWidth=value;}
        }
        public string ViewerPaneName
        {
            get { return this.m_ViewerPaneName; }
            set { this.m_ViewerPaneName = value; }
        }
		/// <summary>
		/// Holds default(DateTime), DateTime.MinValue, until set, and is not copied by Clone.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return this.m_startTime;
			}
			set
			{
				this.m_startTime = value;
			}
		}
		/// <summary>
		/// The setter takes any reference, including null.
		/// </summary>
		public GViewerPaneConfig PaneConfiguration
		{
			get
			{
				return this.m_ViewerPaneConfig;
			}
			set
			{
				this.m_ViewerPaneConfig = value;
			}
		}

		private GViewerPaneConfig m_ViewerPaneConfig;
		/// <summary>
		/// Null until assigned, so readers of Colors must handle null.
		/// </summary>
		private List<pair<int, GColor>> m_Colors;
		public List<pair<int, GColor>> Colors
		{
			get { return this.m_Colors; }
			set { this.m_Colors = value; }
		}
        /// <summary>
        /// Lookup by feature number goes through the name built by MakeConfigurationName, not
        /// through this value.
        /// </summary>
        public int FeatureNumber
        {
            get { return this.m_FeatureNumber; } 
            set { this.m_FeatureNumber = value; }
        }
		/// <summary>
		/// The setter replaces the whole list; if null is set, every Int lookup then throws
		/// NullReferenceException from its foreach. The same holds for the other seven collections.
		/// </summary>
		public List<GFeatureConfigPair<string, int>> IntValues
		{
			get { return this.m_intValues; }
			set { this.m_intValues = value; }
		}
		public List<GFeatureConfigPair<string, float>> FloatValues
		{
			get { return this.m_FloatValues; }
			set { this.m_FloatValues = value; }
		}
		public List<GFeatureConfigPair<string, double>> DoubleValues
		{
			get { return this.m_doubleValues; }
			set { this.m_doubleValues = value; }
		}
		public List<GFeatureConfigPair<string, string>> StringValues
		{
			get { return this.m_StringValues; }
			set { this.m_StringValues = value; }
		}
		/// <summary>
		/// Entries here are filled by IntListProperty(key, value) and are never copied by Clone.
		/// </summary>
		public List<GFeatureConfigPair<string, List<int>>> IntValueLists
		{
			get { return this.m_IntValueLists; }
			set { this.m_IntValueLists = value; }
		}
		public List<GFeatureConfigPair<string, List<float>>> FloatValueLists
		{
			get { return this.m_FloatValueLists; }
			set { this.m_FloatValueLists = value; }
		}
		public List<GFeatureConfigPair<string, List<double>>> DoubleValueLists
		{
			get { return this.m_DoubleValueLists; }
			set { this.m_DoubleValueLists = value; }
		}
		public List<GFeatureConfigPair<string, List<string>>> StringValueLists
		{
			get { return this.m_StringValueLists; }
			set { this.m_StringValueLists = value; }
		}
		/// <summary>
		/// The first pair with the key wins. A missing key throws a plain System.Exception with
		/// message "KeyNotFound", so call the matching Check method first or catch Exception.
		/// </summary>
		public int IntProperty(string key)
		{
			// The == on strings compares contents case-sensitively, so "Gain" and "gain" are
			// different keys, and a null key matches a pair whose first is null.
			foreach(GFeatureConfigPair<string, int> k in m_intValues)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			// Nothing is returned on a miss, not even 0.
			throw new System.Exception("KeyNotFound");
		}
		/// <summary>
		/// Updates the first pair with the key in place, otherwise appends one. The setters alone
		/// keep one entry per key. Lists replaced or filled through the public properties can hold
		/// duplicates, and then only the first is read or written.
		/// </summary>
		public void IntProperty(string key, int value)
		{
			foreach(GFeatureConfigPair<string, int> k in m_intValues)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			// A missing key is appended at the end, so pairs keep the order of first insertion.
			GFeatureConfigPair<string, int> keyvalue = new GFeatureConfigPair<string,int>();
			keyvalue.first = key;
			keyvalue.second = value;
			m_intValues.Add(keyvalue);	
		}
		/// <summary>
		/// Same lookup rule and exception as IntProperty, over the float list.
		/// </summary>
		public float FloatProperty(string key)
		{
			foreach(GFeatureConfigPair<string, float> k in m_FloatValues)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		/// <summary>
		/// Same update-or-append rule as IntProperty(key, value).
		/// </summary>
		public void FloatProperty(string key, float value)
		{
			foreach(GFeatureConfigPair<string, float> k in m_FloatValues)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, float> keyvalue = new GFeatureConfigPair<string,float>();
			keyvalue.first = key;
			keyvalue.second = value;
			m_FloatValues.Add(keyvalue);	
		}
		/// <summary>
		/// Same lookup rule and exception as IntProperty, over the double list.
		/// </summary>
		public double DoubleProperty(string key)
		{
			foreach(GFeatureConfigPair<string, double> k in m_doubleValues)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		public void DoubleProperty(string key, double value)
		{
			foreach(GFeatureConfigPair<string, double> k in m_doubleValues)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, double> keyvalue = new GFeatureConfigPair<string,double>();
			keyvalue.first = key;
			keyvalue.second = value;
			m_doubleValues.Add(keyvalue);	
		}
		/// <summary>
		/// A key stored with a null value returns null here rather than throwing, so null does not
		/// mean the key is absent.
		/// </summary>
		public string StringProperty(string key)
		{
			foreach(GFeatureConfigPair<string, string> k in m_StringValues)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		/// <summary>
		/// Same update-or-append rule; a null value is stored like any other.
		/// </summary>
		public void StringProperty(string key, string value)
		{
			foreach(GFeatureConfigPair<string, string> k in m_StringValues)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, string> keyvalue = new GFeatureConfigPair<string,string>();
			keyvalue.first = key;
			keyvalue.second = value;
			this.m_StringValues.Add(keyvalue);
		}
		/// <summary>
		/// Same matching as the getter; use it to avoid the exception.
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckIntProperty(string key)
		{
			// True even when the matching pair's value is 0, so this is the only way to tell a
			// stored 0 from a missing key.
			foreach(GFeatureConfigPair<string, int> k in m_intValues)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckFloatProperty(string key)
		{
			foreach(GFeatureConfigPair<string, float> k in m_FloatValues)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckDoubleProperty(string key)
		{
			foreach(GFeatureConfigPair<string, double> k in m_doubleValues)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckStringProperty(string key)
		{
			foreach(GFeatureConfigPair<string, string> k in m_StringValues)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the stored list itself, so changes made through it alter this config.
		/// </summary>
		public List<int> IntListProperty(string key)
		{
			// A key set with a null list returns null here without throwing, while
			// CheckIntListProperty reports true for it.
			foreach(GFeatureConfigPair<string, List<int>> k in m_IntValueLists)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		/// <summary>
		/// Stores the caller's list reference; later changes by the caller show up here.
		/// </summary>
		public void IntListProperty(string key, List<int> value)
		{
			// Only the first matching pair is replaced; its old list is simply dropped.
			foreach(GFeatureConfigPair<string, List<int>> k in m_IntValueLists)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, List<int>> keyvalue = new GFeatureConfigPair<string, List<int>>();
			keyvalue.first = key;
			keyvalue.second = value;
			this.m_IntValueLists.Add(keyvalue);
		}
		/// <summary>
		/// Same rules as IntListProperty: the stored reference is returned and a missing key
		/// throws.
		/// </summary>
		public List<float> FloatListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<float>> k in m_FloatValueLists)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		/// <summary>
		/// Same rules as the IntListProperty setter, including keeping the caller's reference.
		/// </summary>
		public void FloatListProperty(string key, List<float> value)
		{
			foreach(GFeatureConfigPair<string, List<float>> k in m_FloatValueLists)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, List<float>> keyvalue = new GFeatureConfigPair<string, List<float>>();
			keyvalue.first = key;
			keyvalue.second = value;
			this.m_FloatValueLists.Add(keyvalue);
		}
		/// <summary>
		/// Same rules as IntListProperty, over the double lists.
		/// </summary>
		public List<double> DoubleListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<double>> k in m_DoubleValueLists)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		public void DoubleListProperty(string key, List<double> value)
		{
			foreach(GFeatureConfigPair<string, List<double>> k in m_DoubleValueLists)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, List<double>> keyvalue = new GFeatureConfigPair<string, List<double>>();
			keyvalue.first = key;
			keyvalue.second = value;
			this.m_DoubleValueLists.Add(keyvalue);
		}
		/// <summary>
		/// Same rules as IntListProperty, over the string lists.
		/// </summary>
		public List<string> StringListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<string>> k in m_StringValueLists)
			{
				if(k.first == key)
				{
					return k.second;
				}
			}
			throw new System.Exception("KeyNotFound");
		}
		public void StringListProperty(string key, List<string> value)
		{
			foreach(GFeatureConfigPair<string, List<string>> k in m_StringValueLists)
			{
				if(k.first == key)
				{
					k.second = value;
					return;
				}
			}
			GFeatureConfigPair<string, List<string>> keyvalue = new GFeatureConfigPair<string, List<string>>();
			keyvalue.first = key;
			keyvalue.second = value;
			this.m_StringValueLists.Add(keyvalue);
		}
		/// <summary>
		/// Reports whether the key exists, whatever the stored list holds, even null or empty.
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckIntListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<int>> k in m_IntValueLists)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckFloatListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<float>> k in m_FloatValueLists)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckDoubleListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<double>> k in m_DoubleValueLists)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		[return : MarshalAs(UnmanagedType.U1)]
		public bool CheckStringListProperty(string key)
		{
			foreach(GFeatureConfigPair<string, List<string>> k in m_StringValueLists)
			{
				if(k.first == key)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Null until SetAcquisitionTaskDescription runs, and a clone shares the same instance.
		/// </summary>
		public AcquisitionTaskDescription GetAcquisitionTaskDescription()
		{
			return this.m_AcquisitionTaskDescription;
		}
		public void SetAcquisitionTaskDescription(AcquisitionTaskDescription taskDescription)
		{
			this.m_AcquisitionTaskDescription = taskDescription;
		}
		/// <summary>
		/// For example, (3, "Filter") gives "3 Filter". A null name gives "3 ", because
		/// concatenating null adds nothing. GFeatureComponent finds configs by feature number only
		/// through this exact format.
		/// </summary>
		public static string MakeConfigurationName(int featureNumber, string featureName)
		{
			int nummer = featureNumber;
			// Built with ToString in the current culture; a negative number such as -2 gives "-2
			// Filter", which ExtractFeatureNumber parses back to -2.
			string result = nummer.ToString() + " " + featureName;
			return result;
		}
		/// <summary>
		/// The feature name of a name made by MakeConfigurationName; a name without a leading
		/// number is returned as it is.
		/// </summary>
		public static string ExtractFeatureName(string configurationName)
		{
			// Only the text after the first space is cut off, e.g. "12 Low Pass" gives "Low Pass",
			// while "x Filter" has no number and comes back unchanged.
			return ExtractFeatureNumber(configurationName).HasValue ? configurationName.Substring(configurationName.IndexOf(' ') + 1) : configurationName;
		}
		/// <summary>
		/// The feature number of a name made by MakeConfigurationName, or null.
		/// </summary>
		public static Nullable<int> ExtractFeatureNumber(string configurationName)
		{
			// A null argument throws NullReferenceException here, since there is no null check.
			int space = configurationName.IndexOf(' ');
			int number;
			// Space must be past index 0, so " 3 Filter" and "Filter" give null; "3 " gives 3, and
			// "3x Filter" gives null because TryParse rejects it.
			if (space > 0 && int.TryParse(configurationName.Substring(0, space), out number))
				return number;
			return null;
		}
		/// <summary>
		/// Nothing is released here; the lists are left to the garbage collector.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		/// <summary>
		/// No finalizer is declared in this class, so SuppressFinalize only matters for a derived
		/// type that adds one.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Protected so derived configs can reach it; Clone copies it as a reference.
		/// </summary>
		protected AcquisitionTaskDescription m_AcquisitionTaskDescription;
		private string m_name;
		private string m_description;
		private int m_Channel;
		private float m_OutSamplesPerSecond;
		private int m_outputDrawWidth;
		private string m_ViewerPaneName;
		private DateTime m_startTime;
		/// <summary>
		/// Not copied by Clone, so a clone's FeatureNumber is 0.
		/// </summary>
		private int m_FeatureNumber;
		private List<GFeatureConfigPair<string, int>> m_intValues;
		private List<GFeatureConfigPair<string, float>> m_FloatValues;
		private List<GFeatureConfigPair<string, double>> m_doubleValues;
		private List<GFeatureConfigPair<string, string>> m_StringValues;
		private List<GFeatureConfigPair<string, List<int>>> m_IntValueLists;
		private List<GFeatureConfigPair<string, List<float>>> m_FloatValueLists;
		private List<GFeatureConfigPair<string, List<double>>> m_DoubleValueLists;
		private List<GFeatureConfigPair<string, List<string>>> m_StringValueLists;
	}
}
