using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Xml.Serialization;

namespace ReportPrintingFramework
{
	public enum RPFElementKind { Text, Variable, Table }

	/// <summary>
	/// One element of the report's body: a text, or the name of a variable or table.
	/// </summary>
	public class RPFElement
	{
		public RPFElementKind Kind { get; set; }
		public string Value { get; set; }

		public override string ToString()
		{
			// This is the designer's list text and what the tests compare, e.g. "Table: Sample
			// table 1".
			return Kind + ": " + Value;
		}
	}

	/// <summary>
	/// Page margins, in inches.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RPFMargins
	{
		/// <summary>
		/// The grid expands these through ExpandableObjectConverter. RPFTests multiplies each by
		/// 100 into hundredths of an inch, so 0.5 becomes 50.
		/// </summary>
		public float Left { get; set; }
		public float Right { get; set; }
		public float Top { get; set; }
		public float Bottom { get; set; }

		public override string ToString()
		{
			return string.Format("{0}; {1}; {2}; {3}", Left, Right, Top, Bottom);
		}
	}

	/// <summary>
	/// A report layout as kept in an RPF xml file.
	/// </summary>
	public class RPFDocument
	{
		public bool Landscape { get; set; }
		public RPFMargins Margins { get; set; } = new RPFMargins();
		public string PageHeader { get; set; }
		public string PageFooter { get; set; }
		/// <summary>
		/// Hidden from the grid, since elements are edited through the designer's list.
		/// </summary>
		[Browsable(false)]
		public List<RPFElement> Elements { get; set; } = new List<RPFElement>();
		/// <summary>
		/// Not written to the xml, so a loaded document gets default printer settings.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public PrinterSettings PrinterSettings { get; set; } = new PrinterSettings();

		public static RPFDocument Load(string filename)
		{
			using(StreamReader reader = new StreamReader(filename))
				return (RPFDocument)new XmlSerializer(typeof(RPFDocument)).Deserialize(reader);
		}

		public void Save(string filename)
		{
			using(StreamWriter writer = new StreamWriter(filename))
				new XmlSerializer(typeof(RPFDocument)).Serialize(writer, this);
		}

		public override string ToString()
		{
			return "Page";
		}
	}
}
