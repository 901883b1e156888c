using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace FendaRel
{
	/// <summary>
	/// Holds a raw XML fragment and writes it as real XML markup instead of escaped text.
	/// </summary>
	[Serializable]
	public class XmlString : ICloneable, IXmlSerializable, IEquatable<XmlString>, IEquatable<string>
	{
		// Serializable event handlers
		public event EventHandler Serializing;
		public event EventHandler Deserializing;

		/// <summary>
		/// Both constructors replace null with an empty string, so _xmlString is non-null after
		/// construction.
		/// </summary>
		private string _xmlString = null;

		public XmlString(string xmlString)
		{
			_xmlString = (xmlString != null) ? xmlString : String.Empty;
		}
		public XmlString()
		{
			_xmlString = System.String.Empty;
		}

		/// <summary>
		/// Makes a deep copy of another XmlString object.
		/// </summary>
		public void From(XmlString source)
		{
			if (source == null)
				throw new System.ArgumentNullException("source");


			// Null in the source becomes empty, keeping _xmlString non-null.
			_xmlString = (source._xmlString != null) ? (source._xmlString.Clone() as string) : (System.String.Empty);
		}

		/// <summary>
		/// Makes a deep copy from this object.
		/// </summary>
		public virtual object Clone()
		{
			return new XmlString(_xmlString.Clone() as string);
		}

		/// <summary>
		/// Checks if this object is equal another one or string.
		/// </summary>
		/// <param name="value">Value to be checked.</param>
		/// <returns>True if the values are equal.</returns>
		public virtual bool Equals(string value)
		{
			if (value == null)
				return false;

			// Ordinal, case-sensitive comparison of the raw text, so whitespace or attribute order
			// differences make strings unequal.
			return _xmlString.Equals(value);
		}

		public virtual bool Equals(XmlString value)
		{
			if ((object)value == null)
				return false;

			return _xmlString.Equals(value._xmlString);
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (!(obj is XmlString))
				return false;

			return _xmlString.Equals(((XmlString)obj)._xmlString);
		}
		
		/// <summary>
		/// Hash is the text's hash, matching the text-based Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return _xmlString.GetHashCode();
		}
		
		public override string ToString()
		{
			return _xmlString.ToString();
		}

		// Cast to XmlString
		public static implicit operator XmlString(string value)
		{
			return new XmlString(value);
		}
		
		// Cast to string
		public static implicit operator string(XmlString value)
		{
			// A null XmlString makes this throw NullReferenceException.
			return value._xmlString;
		}
		
		// Equals operator
		public static bool operator ==(XmlString a, XmlString b)
		{
			// Uses object.Equals(a, b), which is true for two nulls and false for one, else calls
			// the overridden Equals.
			return Equals(a, b);
		}
		public static bool operator !=(XmlString a, XmlString b)
		{
			return !Equals(a, b);
		}

		#region XmlSerializer Members

		/// <summary>
		/// Reads the objects xml representation.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public virtual void ReadXml(XmlReader reader)
		{
			StreamingContext ctx = new StreamingContext();
			OnDeserializing(ctx);

			// Keeps the inner XML of the current element as text and advances the reader past it.
			_xmlString = reader.ReadInnerXml();
		}

		/// <summary>
		/// Writes the xml representation of the object.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public virtual void WriteXml(XmlWriter writer)
		{
			// create a new XmlDocument that represents the document 
			// by the string.
			XmlDocument xmlDocument;
			
			StreamingContext ctx = new StreamingContext();
			OnSerializing(ctx);

			xmlDocument = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while parsing.
			xmlDocument.XmlResolver = null;
			// The text must be well-formed XML with one root element; an empty string makes
			// LoadXml throw.
			xmlDocument.LoadXml(_xmlString);

			// write from xml doc to the writer
			xmlDocument.DocumentElement.WriteTo(writer);
		}

		/// <summary>
		/// Used for XML Schema Documents.
		/// </summary>
		public virtual System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		#endregion
		
		#region Serializable CallBack methods
		/// <summary>
		/// Also called directly from WriteXml and ReadXml, so listeners are notified under both
		/// binary and XML serialization.
		/// </summary>
		[OnSerializing()]
		void OnSerializing(StreamingContext streamingContext)
		{
			if (Serializing != null)
				Serializing(this, System.EventArgs.Empty);
		}
		[OnDeserializing()]
		void OnDeserializing(StreamingContext streamingContext)
		{
			if (Deserializing != null)
				Deserializing(this, System.EventArgs.Empty);
		}
		#endregion
	}
}
