using System.ComponentModel;
using System.Windows.Forms;

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
	public partial class OutputWindow
	{
		private IContainer components;

		private Label lbErrors;
		private ListView lvErrors;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			lbErrors = new Label();
			lvErrors = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			ListViewItem listViewItem1 = new ListViewItem("");
			ListViewItem listViewItem2 = new ListViewItem("");
			SuspendLayout();
			// 
			// lbErrors
			// 
			lbErrors.Dock = DockStyle.Top;
			lbErrors.Location = new System.Drawing.Point(0, 0);
			lbErrors.Name = "lbErrors";
			lbErrors.Size = new System.Drawing.Size(346, 18);
			lbErrors.TabIndex = 0;
			lbErrors.Text = "Errors";
			lbErrors.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lbErrors.Visible = false;
			// 
			// lvErrors
			// 
			lvErrors.BorderStyle = BorderStyle.None;
			lvErrors.Columns.AddRange(new[] { columnHeader1, columnHeader2 });
			lvErrors.Dock = DockStyle.Fill;
			lvErrors.FullRowSelect = true;
			lvErrors.GridLines = true;
			lvErrors.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvErrors.HideSelection = false;
			lvErrors.Items.AddRange(new[] { listViewItem1, listViewItem2 });
			lvErrors.Location = new System.Drawing.Point(0, 18);
			lvErrors.MultiSelect = false;
			lvErrors.Name = "lvErrors";
			lvErrors.ShowGroups = false;
			lvErrors.Size = new System.Drawing.Size(346, 152);
			lvErrors.TabIndex = 1;
			lvErrors.UseCompatibleStateImageBehavior = false;
			lvErrors.View = View.Details;
			lvErrors.DoubleClick += lvErrors_DoubleClick;
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Line";
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Description";
			// 
			// OutputWindow
			// 
			AutoScaleMode = AutoScaleMode.None;
			BorderStyle = BorderStyle.FixedSingle;
			Controls.Add(lvErrors);
			Controls.Add(lbErrors);
			Name = "OutputWindow";
			Size = new System.Drawing.Size(346, 170);
			SizeChanged += OutputWindow_SizeChanged;
			ResumeLayout(false);

		}
	}
}
