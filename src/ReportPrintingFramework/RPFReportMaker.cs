/*
 * Turns a loaded layout into the three sections a ReportDocument prints. The header and footer
 * come from the page texts. The body gets one line per text line and one per variable value, and
 * for each table a line of column names followed by one line per row. The body keeps a line cursor
 * across pages, so printing resumes where the last page stopped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using ReportPrinting;

namespace ReportPrintingFramework
{
	/// <summary>
	/// Makes a ReportDocument's sections from an RPF document, its tables and its variables.
	/// </summary>
	public class RPFReportMaker : IReportMaker
	{
		public Hashtable Tables { get; set; } = new Hashtable();
		public Hashtable Variables { get; set; } = new Hashtable();
		public RPFDocument RPFDocument { get; private set; } = new RPFDocument();

		public void Load(string filename)
		{
			// Here the name resolves to the type, so this calls the static Load and replaces the
			// whole layout.
			RPFDocument = RPFDocument.Load(filename);
		}

		public void MakeDocument(ReportDocument report_document)
		{
			RPFSection header = new RPFSection(RPFDocument.PageHeader);
			RPFSection footer = new RPFSection(RPFDocument.PageFooter);
			RPFSection body = new RPFSection(null);
			foreach(RPFElement element in RPFDocument.Elements)
			{
				if(element.Kind == RPFElementKind.Text)
					body.AddText(element.Value);
				else if(element.Kind == RPFElementKind.Variable)
					body.AddText(Variables[element.Value].ToString());
				else
				{
					DataTable table = (DataTable)Tables[element.Value];
					string[] names = new string[table.Columns.Count];
					for(int i = 0; i < names.Length; i++)
						names[i] = table.Columns[i].ColumnName;
					body.Lines.Add(names);
					foreach(DataRow row in table.Rows)
						body.Lines.Add(System.Array.ConvertAll(row.ItemArray, cell => cell.ToString()));
				}
			}
			report_document.PageHeader = header;
			report_document.PageHeaderMaxHeight = header.Height;
			report_document.PageFooter = footer;
			report_document.PageFooterMaxHeight = footer.Height;
			report_document.Body = body;
		}
	}

	/// <summary>
	/// Prints lines one under the other, each line's cells in columns across the width.
	/// </summary>
	internal class RPFSection : ReportSection
	{
		private Font m_font = new Font("Arial", 10f);
		private int m_next;
		public List<string[]> Lines = new List<string[]>();

		public RPFSection(string text)
		{
			AddText(text);
		}

		public void AddText(string text)
		{
			if(text != null)
				foreach(string line in text.Split('\n'))
					Lines.Add(new string[] { line.TrimEnd('\r') });
		}

		public float Height
		{
			// Line count times the font's line height at 100 dpi; a null text gives no lines and
			// so zero height.
			get { return Lines.Count * m_font.GetHeight(100f); }
		}

		public override float Print(Graphics g, RectangleF bounds, out bool more)
		{
			float line_height = m_font.GetHeight(g), y = bounds.Top;
			// Stops before the first line that would cross the bottom; m_next is kept, so the next
			// call continues from there.
			for(; m_next < Lines.Count && y + line_height <= bounds.Bottom; m_next++, y += line_height)
			{
				string[] cells = Lines[m_next];
				for(int i = 0; i < cells.Length; i++)
					g.DrawString(cells[i], m_font, Brushes.Black, bounds.Left + i * bounds.Width / cells.Length, y);
			}
			more = m_next < Lines.Count;
			return y - bounds.Top;
		}

		public override void Reset()
		{
			m_next = 0;
		}
	}
}
