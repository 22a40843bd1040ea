/*
 * A launcher window with two buttons: one prints a report built from an XML layout file beside the
 * executable, and the other opens the designer form as a modal dialog. For printing, a
 * ReportDocument is paired with an RPFReportMaker that has been given sample tables and variables.
 * The maker then loads the layout, and the layout's orientation, margins and printer settings are
 * copied onto the document before the print dialog appears. Any exception raised along that path
 * is shown in a message box instead of propagating.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using ReportPrinting;
using ReportPrintingFramework;
using System.Data;

namespace ReportPrintingFrameworkDemo
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Resolved once, when the field initializes, so a relative name points into the running
		/// assembly's folder.
		/// </summary>
		private string filename = GetFullPathName(@"sample_rpf.xml");
		private System.Windows.Forms.PrintDialog m_printDialog;
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			// 
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			button1 = new System.Windows.Forms.Button();
			button2 = new System.Windows.Forms.Button();
			m_printDialog = new System.Windows.Forms.PrintDialog();
			this.SuspendLayout();
			button1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			button1.Location = new System.Drawing.Point(24, 24);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(248, 23);
			button1.TabIndex = 0;
			button1.Text = "Print a document";
			button1.Click += new System.EventHandler(button1_Click);
			button2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			button2.Location = new System.Drawing.Point(24, 64);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(248, 23);
			button2.TabIndex = 1;
			button2.Text = "Designer";
			button2.Click += new System.EventHandler(button2_Click);
			AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			ClientSize = new System.Drawing.Size(304, 261);
			this.Controls.Add(button2);
			this.Controls.Add(button1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25f);
			this.Name = "MainForm";
			this.Text = "ReportPrintingFramework demo";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}


		private void button2_Click(object sender, System.EventArgs e)
		{
			TestDesignerForm f = new TestDesignerForm();
			// Passing this as owner makes the designer modal, so this form takes no input until it
			// closes.
			f.ShowDialog(this);
		}

		/// <summary>
		/// A rooted path is returned unchanged; a relative one is combined with the executing
		/// assembly's directory, so "sample_rpf.xml" with the assembly in C:\app becomes
		/// C:\app\sample_rpf.xml.
		/// </summary>
		public static string GetFullPathName(string path_name)
		{
			if(!Path.IsPathRooted(path_name))
			{
				string exe_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
				path_name = Path.Combine(exe_path, path_name);
			}
	
			return path_name;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// reset the other stuff
				ReportDocument report_document = new ReportDocument();
				// The body, header and footer are cleared and both header heights are zeroed,
				// leaving the page content to the report maker assigned below.
				report_document.Body = null;
				report_document.PageFooter = null;
				report_document.PageFooterMaxHeight = 0;
				report_document.PageHeader = null;
				report_document.PageHeaderMaxHeight = 0;
				report_document.ResetAfterPrint = true;

				RPFReportMaker report_maker = new RPFReportMaker();

				Hashtable tables = new Hashtable();
				// First table
				System.Data.DataTable ds_table = new System.Data.DataTable();
				// Column types are looked up by type name; the loop fills 50 rows with IDs 0 to
				// 49, so row 3 is (3, "NAME 3", "SURNAME 3").
				ds_table.Columns.AddRange(new DataColumn[] { new DataColumn("ID", System.Type.GetType("System.Int32")), 
						new DataColumn("NAME", System.Type.GetType("System.String")), 
						new DataColumn("SURNAME", System.Type.GetType("System.String"))});

				for(int i=0; i < 50; i++)
				{
					ds_table.Rows.Add(new object[] {i,string.Format("NAME {0}", i), string.Format("SURNAME {0}", i)});
				}
				// Tables are keyed by display name in a Hashtable, and the whole Hashtable is
				// later handed to the report maker.
				tables["Sample table 1"] = ds_table;
				DataTable ds_table2 = new DataTable();
				ds_table2.Columns.AddRange(new DataColumn[] {new DataColumn("DATE", System.Type.GetType("System.DateTime")), 
						new DataColumn("LOCATION", System.Type.GetType("System.String"))});

				ds_table2.Rows.Add(new object[] {new DateTime(2007,12,25), "ROME"});

				ds_table2.Rows.Add(new object[] {new DateTime(2006,12,25), "FLORENCE"});

				tables["Sample table 2"] = ds_table2;

				report_maker.Tables = tables;

				// sample variables
				Hashtable vars = new Hashtable();
				vars["Sample var 1"] = "var1 value";
				vars["Sample var 2"] = "var2 value";
				vars["Sample var 3"] = "var3 value";

				report_maker.Variables = vars;

				// Tables and variables are already assigned at this point, and RPFDocument is read
				// only after Load returns.
				report_maker.Load(this.filename);
				report_document.DefaultPageSettings.Landscape = report_maker.RPFDocument.Landscape;
				// The layout margins are multiplied by 100 and truncated to the integer hundredths
				// of an inch that Margins takes, so 0.5 becomes 50 and 0.755 becomes 75.
				report_document.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins((int)(report_maker.RPFDocument.Margins.Left * 100.0f), (int)(report_maker.RPFDocument.Margins.Right * 100.0f), (int)(report_maker.RPFDocument.Margins.Top * 100.0f), (int)(report_maker.RPFDocument.Margins.Bottom * 100.0f));
				report_document.ReportMaker = report_maker;

				// show the print dialog
				m_printDialog.PrinterSettings = (System.Drawing.Printing.PrinterSettings)report_maker.RPFDocument.PrinterSettings.Clone();
				// The document shares the dialog's PrinterSettings instance, so the printer and
				// options picked in the dialog are the ones Print uses.
				report_document.PrinterSettings = m_printDialog.PrinterSettings;
				m_printDialog.Document = report_document;
				if(m_printDialog.ShowDialog(this) != DialogResult.OK)
					return;
				this.m_printDialog.Document.Print();
			} 
			catch (Exception ex) 
			{
				// The full exception text, with its stack trace, is shown over this form.
				MessageBox.Show(this, ex.ToString());
			}			
		}
	}
}
