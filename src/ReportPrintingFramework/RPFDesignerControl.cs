/*
 * Builds a report layout in three side-by-side panes: resources made from the table and variable
 * keys plus one fixed text entry, the document's items with the page itself first, and a property
 * grid for the selected item. Double-clicking a resource appends a copy of it to the document.
 * Delete removes the selected element. Every change rebuilds the item list so its labels follow
 * edits.
 */
using System.Collections;
using System.Windows.Forms;

namespace ReportPrintingFramework
{
	/// <summary>
	/// Edits an RPF document: the available tables and variables, the page and its elements, and their properties.
	/// </summary>
	public class RPFDesignerControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox m_resources;
		private System.Windows.Forms.ListBox m_elements;
		private System.Windows.Forms.PropertyGrid m_propertyGrid;
		private Hashtable m_tables = new Hashtable();
		private Hashtable m_variables = new Hashtable();
		private RPFDocument m_document = new RPFDocument();
		/// <summary>
		/// Null until a document is loaded or first saved; SaveDocument asks for a path while it is
		/// null.
		/// </summary>
		private string m_filename;

		public RPFDesignerControl()
		{
			InitializeComponent();
			FillResources();
			FillElements(0);
		}

		private void InitializeComponent()
		{
			m_resources = new System.Windows.Forms.ListBox();
			m_elements = new System.Windows.Forms.ListBox();
			m_propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			m_resources.Dock = System.Windows.Forms.DockStyle.Left;
			m_resources.Name = "m_resources";
			m_resources.Width = 200;
			m_resources.DoubleClick += new System.EventHandler(m_resources_DoubleClick);
			m_elements.Dock = System.Windows.Forms.DockStyle.Left;
			m_elements.Name = "m_elements";
			m_elements.Width = 250;
			m_elements.SelectedIndexChanged += new System.EventHandler(m_elements_SelectedIndexChanged);
			m_elements.KeyDown += new System.Windows.Forms.KeyEventHandler(m_elements_KeyDown);
			m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			m_propertyGrid.Name = "m_propertyGrid";
			m_propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(m_propertyGrid_PropertyValueChanged);
			this.Controls.Add(m_propertyGrid);
			this.Controls.Add(m_elements);
			this.Controls.Add(m_resources);
			this.Name = "RPFDesignerControl";
			this.ResumeLayout(false);
		}

		public Hashtable Tables
		{
			set { m_tables = value; FillResources(); }
		}

		public Hashtable Variables
		{
			set { m_variables = value; FillResources(); }
		}

		public void LoadDocument(string filename)
		{
			m_document = RPFDocument.Load(filename);
			m_filename = filename;
			FillElements(0);
		}

		public void SaveDocument()
		{
			if(m_filename == null)
			{
				using(SaveFileDialog dialog = new SaveFileDialog())
				{
					if(dialog.ShowDialog(this) != DialogResult.OK)
						return;
					m_filename = dialog.FileName;
				}
			}
			m_document.Save(m_filename);
		}

		private void FillResources()
		{
			m_resources.Items.Clear();
			m_resources.Items.Add(new RPFElement { Kind = RPFElementKind.Text, Value = "Text" });
			foreach(string name in m_tables.Keys)
				m_resources.Items.Add(new RPFElement { Kind = RPFElementKind.Table, Value = name });
			foreach(string name in m_variables.Keys)
				m_resources.Items.Add(new RPFElement { Kind = RPFElementKind.Variable, Value = name });
		}

		private void FillElements(int selected_index)
		{
			m_elements.Items.Clear();
			// The page sits at list index 0, so list index n shows element n - 1; the handlers
			// below rely on this offset.
			m_elements.Items.Add(m_document);
			m_elements.Items.AddRange(m_document.Elements.ToArray());
			m_elements.SelectedIndex = selected_index;
		}

		private void m_resources_DoubleClick(object sender, System.EventArgs e)
		{
			RPFElement resource = m_resources.SelectedItem as RPFElement;
			if(resource == null)
				return;
			m_document.Elements.Add(new RPFElement { Kind = resource.Kind, Value = resource.Value });
			// After the add, Count is the new element's list index: adding a fourth element makes
			// Count 4, the last list index.
			FillElements(m_document.Elements.Count);
		}

		private void m_elements_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_propertyGrid.SelectedObject = m_elements.SelectedItem;
		}

		private void m_elements_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Index 0 is the page and -1 means nothing is selected; neither has an element to
			// remove.
			if(e.KeyCode != Keys.Delete || m_elements.SelectedIndex < 1)
				return;
			m_document.Elements.RemoveAt(m_elements.SelectedIndex - 1);
			// SelectedIndex still holds the old position here, because the list has not been
			// rebuilt yet. The item just before the deleted one is selected, down to the page.
			FillElements(m_elements.SelectedIndex - 1);
		}

		private void m_propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Rebuilds the list so the edited item's label shows its new kind or value, and keeps
			// the same item selected.
			FillElements(m_elements.SelectedIndex);
		}
	}
}
