/*
 * Checks printing end to end, and the designer control. Printing goes through a preview
 * controller, and each page image is scanned for runs of dark pixel rows to count printed lines.
 * The designer tests drive its list boxes directly and fire their events through reflection. They
 * then reload the saved file to check its elements.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ReportPrinting;
using ReportPrintingFramework;
using ReportPrintingFrameworkDemo;
using Xunit;

public class RPFTests
{
	/// <summary>
	/// Two tables keyed by the names the sample layout uses; rows sets the first table's length,
	/// and the second always has two rows.
	/// </summary>
	private static Hashtable SampleTables(int rows)
	{
		Hashtable tables = new Hashtable();
		DataTable ds_table = new DataTable();
		ds_table.Columns.AddRange(new DataColumn[] { new DataColumn("ID", typeof(int)), new DataColumn("NAME"), new DataColumn("SURNAME") });
		for(int i = 0; i < rows; i++)
			ds_table.Rows.Add(new object[] { i, string.Format("NAME {0}", i), string.Format("SURNAME {0}", i) });
		tables["Sample table 1"] = ds_table;
		DataTable ds_table2 = new DataTable();
		ds_table2.Columns.AddRange(new DataColumn[] { new DataColumn("DATE", typeof(DateTime)), new DataColumn("LOCATION") });
		ds_table2.Rows.Add(new object[] { new DateTime(2007, 12, 25), "ROME" });
		ds_table2.Rows.Add(new object[] { new DateTime(2006, 12, 25), "FLORENCE" });
		tables["Sample table 2"] = ds_table2;
		return tables;
	}

	private static Hashtable SampleVariables()
	{
		Hashtable vars = new Hashtable();
		for(int i = 1; i <= 3; i++)
			vars["Sample var " + i] = "var" + i + " value";
		return vars;
	}

	/// <summary>
	/// Prints sample_rpf.xml as MainForm does, through a preview, and counts the lines of text on each page.
	/// </summary>
	private static int[] PrintSample(int rows)
	{
		RPFReportMaker report_maker = new RPFReportMaker();
		report_maker.Tables = SampleTables(rows);
		report_maker.Variables = SampleVariables();
		report_maker.Load(MainForm.GetFullPathName("sample_rpf.xml"));
		ReportDocument report_document = new ReportDocument();
		report_document.ResetAfterPrint = true;
		// Layout margins are in inches while Margins takes hundredths of an inch, so 0.5 becomes
		// 50.
		report_document.DefaultPageSettings.Margins = new Margins((int)(report_maker.RPFDocument.Margins.Left * 100.0f), (int)(report_maker.RPFDocument.Margins.Right * 100.0f), (int)(report_maker.RPFDocument.Margins.Top * 100.0f), (int)(report_maker.RPFDocument.Margins.Bottom * 100.0f));
		report_document.ReportMaker = report_maker;
		PreviewPrintController controller = new PreviewPrintController();
		report_document.PrintController = controller;
		report_document.Print();
		return Array.ConvertAll(controller.GetPreviewPageInfo(), page => TextLines((Bitmap)page.Image));
	}

	private static int TextLines(Bitmap page)
	{
		int lines = 0;
		bool was_inked = false;
		for(int y = 0; y < page.Height; y++)
		{
			bool inked = false;
			// A pixel row counts as inked once any pixel in it has brightness below 0.5; the inner
			// loop stops at the first such pixel.
			for(int x = 0; x < page.Width && !inked; x++)
				inked = page.GetPixel(x, y).GetBrightness() < 0.5f;
			// Each start of an inked run counts as one printed line, so lines must be kept apart
			// by at least one blank pixel row.
			if(inked && !was_inked)
				lines++;
			was_inked = inked;
		}
		return lines;
	}

	[Fact]
	public void PrintsTheSampleDocumentWithHeaderTextTablesVariableAndFooter()
	{
		// header, text, table 1's names and 50 rows, variable, table 2's names and 2 rows, footer
		Assert.Equal(new int[] { 1 + 1 + 51 + 1 + 3 + 1 }, PrintSample(50));
	}

	[Fact]
	public void TableLongerThanAPageGoesOnOverTheNextPages()
	{
		int[] lines = PrintSample(150);
		int body_lines = 0;
		foreach(int page_lines in lines)
			body_lines += page_lines - 2;
		Assert.True(lines.Length > 2);
		// Text 1, table 1's names plus 150 rows 151, variable 1, table 2's names plus rows 3: 156
		// in all.
		Assert.Equal(1 + 151 + 1 + 3, body_lines);
	}

	private static void Raise(Control control, string method, EventArgs e)
	{
		// Calls the protected On method, which raises the event the designer handles, with no real
		// mouse or key.
		typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
	}

	[Fact]
	public void DesignerAddsDeletesAndSaves()
	{
		string filename = Path.GetTempFileName();
		File.Copy(MainForm.GetFullPathName("sample_rpf.xml"), filename, true);
		RPFDesignerControl designer = new RPFDesignerControl();
		designer.Tables = SampleTables(50);
		designer.Variables = SampleVariables();
		designer.LoadDocument(filename);
		ListBox resources = (ListBox)designer.Controls["m_resources"];
		resources.SelectedIndex = resources.FindStringExact("Variable: Sample var 2");
		Raise(resources, "OnDoubleClick", EventArgs.Empty);
		ListBox elements = (ListBox)designer.Controls["m_elements"];
		// List index 1 is the first element after the page, so Delete removes the document's first
		// element.
		elements.SelectedIndex = 1;
		Raise(elements, "OnKeyDown", new KeyEventArgs(Keys.Delete));
		designer.SaveDocument();

		Assert.Equal(new string[] { "Table: Sample table 1", "Variable: Sample var 1", "Table: Sample table 2", "Variable: Sample var 2" },
			RPFDocument.Load(filename).Elements.ConvertAll(element => element.ToString()));
		File.Delete(filename);
	}

	[Fact]
	public void DesignerAsksWhereToSaveANewDocument()
	{
		string filename = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		RPFDesignerControl designer = new RPFDesignerControl();
		designer.Variables = SampleVariables();
		ListBox resources = (ListBox)designer.Controls["m_resources"];
		resources.SelectedIndex = resources.FindStringExact("Variable: Sample var 1");
		Raise(resources, "OnDoubleClick", EventArgs.Empty);
		Timer timer = new Timer();
		timer.Tick += delegate
		{
			// types the file name into the save dialog, as a user would
			timer.Stop();
			// The dialog is modal, so this tick runs inside its message loop, and the last open
			// form is the dialog.
			Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
			dialog.ActiveControl.Text = filename;
			dialog.AcceptButton.PerformClick();
		};
		timer.Start();
		designer.SaveDocument();

		Assert.Equal(new string[] { "Variable: Sample var 1" }, RPFDocument.Load(filename).Elements.ConvertAll(element => element.ToString()));
		File.Delete(filename);
	}
}
