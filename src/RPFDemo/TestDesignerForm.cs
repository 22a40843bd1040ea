/*
 * A window that hosts an RPFDesignerControl filling most of the area, beside a panel holding
 * Close, Reload and Save buttons. The constructor gives the control the same sample tables and
 * variables that the print demo uses. The Load event then opens the layout file beside the
 * executable, Reload opens it again, and Save calls SaveDocument. Close has DialogResult.Cancel,
 * which ends the modal dialog without a click handler. DesignMode checks skip the sample data and
 * the file load while the form is being edited in a designer.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Data;

namespace ReportPrintingFrameworkDemo
{
	public class TestDesignerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private ReportPrintingFramework.RPFDesignerControl rpfDesignerControl1;
		/// <summary>
		/// Resolved when the field initializes; it is the same relative file name that MainForm
		/// prints from.
		/// </summary>
		private string filename = GetFullPathName(@"sample_rpf.xml");

		private System.Windows.Forms.Button button3;
		private System.ComponentModel.Container components = null;

		public TestDesignerForm()
		{
			//
			// Required for Windows Form Designer support
			// 
			InitializeComponent();

            // This must run after InitializeComponent, because rpfDesignerControl1 is created
            // there and is null before it.
            SetupDesigner();
        }

        private void SetupDesigner()
        {
            if (this.DesignMode)
                return;

            // Setting the tables
            try
            {
                Hashtable tables = new Hashtable();
                // First table
                System.Data.DataTable ds_table = new System.Data.DataTable();
                ds_table.Columns.AddRange(new DataColumn[] { new DataColumn("ID", System.Type.GetType("System.Int32")),
                                                                                                new DataColumn("NAME", System.Type.GetType("System.String")),
                                                                                                new DataColumn("SURNAME", System.Type.GetType("System.String"))});
                for (int i = 0; i < 50; i++)
                {
                    // This gives the same 50 rows as the print demo, for example (0, "NAME 0",
                    // "SURNAME 0") through (49, "NAME 49", "SURNAME 49").
                    ds_table.Rows.Add(new object[] { i, string.Format("NAME {0}", i), string.Format("SURNAME {0}", i) });
                }
                tables["Sample table 1"] = ds_table;
                DataTable ds_table2 = new DataTable();
                ds_table2.Columns.AddRange(new DataColumn[] { new DataColumn("DATE", System.Type.GetType("System.DateTime")),
                                                                                                 new DataColumn("LOCATION", System.Type.GetType("System.String"))});

                ds_table2.Rows.Add(new object[] { new DateTime(2007, 12, 25), "ROME" });

                ds_table2.Rows.Add(new object[] { new DateTime(2006, 12, 25), "FLORENCE" });

                tables["Sample table 2"] = ds_table2;

                // The table names used as keys here match those given to the report maker in
                // MainForm.
                this.rpfDesignerControl1.Tables = tables;

                // sample variables
                Hashtable vars = new Hashtable();
                vars["Sample var 1"] = "var1 value";
                vars["Sample var 2"] = "var2 value";
                vars["Sample var 3"] = "var3 value";

                this.rpfDesignerControl1.Variables = vars;
            }
            catch (Exception e)
            {
                // The error is shown, but construction carries on, so the form still opens with
                // whatever data was assigned before the failure.
                MessageBox.Show(this, e.ToString());
            }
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
			panel1 = new System.Windows.Forms.Panel();
			button3 = new System.Windows.Forms.Button();
			button2 = new System.Windows.Forms.Button();
			button1 = new System.Windows.Forms.Button();
			rpfDesignerControl1 = new ReportPrintingFramework.RPFDesignerControl();
			panel1.SuspendLayout();
			this.SuspendLayout();
			panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel1.Controls.Add(button3);
			panel1.Controls.Add(button2);
			panel1.Controls.Add(button1);
			panel1.Dock = System.Windows.Forms.DockStyle.Right;
			panel1.Location = new System.Drawing.Point(832, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(88, 589);
			panel1.TabIndex = 1;
			button3.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			button3.Location = new System.Drawing.Point(8, 520);
			button3.Name = "button3";
			button3.TabIndex = 1;
			button3.Text = "Reload";
			button3.Click += new System.EventHandler(button3_Click);
			button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			button2.Location = new System.Drawing.Point(8, 16);
			button2.Name = "button2";
			button2.TabIndex = 0;
			button2.Text = "Close";
			button1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			button1.Location = new System.Drawing.Point(8, 552);
			button1.Name = "button1";
			button1.TabIndex = 2;
			button1.Text = "Save";
			button1.Click += new System.EventHandler(button1_Click);
			rpfDesignerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			rpfDesignerControl1.Font = new System.Drawing.Font("Verdana", 8.25f);
			rpfDesignerControl1.Location = new System.Drawing.Point(0, 0);
			rpfDesignerControl1.Name = "rpfDesignerControl1";
			rpfDesignerControl1.Size = new System.Drawing.Size(832, 589);
			rpfDesignerControl1.TabIndex = 0;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(920, 589);
			this.Controls.Add(rpfDesignerControl1);
			this.Controls.Add(panel1);
			this.Name = "TestDesignerForm";
			this.Text = "TestDesignerForm";
			this.Load += new System.EventHandler(this.TestDesignerForm_Load);
			panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Same logic as MainForm.GetFullPathName: rooted paths pass through, and relative ones are
		/// placed in the executing assembly's directory.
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

		private void TestDesignerForm_Load(object sender, System.EventArgs e)
		{
			if(this.DesignMode)
				return;
			// Loading happens here rather than in the constructor, after SetupDesigner has already
			// assigned the tables and variables.
			this.rpfDesignerControl1.LoadDocument(filename);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			try
			{
				// No path is passed, and any failure while saving is reported in a message box.
				this.rpfDesignerControl1.SaveDocument();
			} 
			catch (Exception ex) 
			{
				MessageBox.Show(this, ex.ToString());
			}
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
            // Reloads the same file; unlike Save, this handler does not catch exceptions.
            this.rpfDesignerControl1.LoadDocument(filename);
        }
	}
}
