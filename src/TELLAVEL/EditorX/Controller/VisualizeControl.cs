/*
 * User control showing an image in a picture box above two labels, one for a line number and one
 * for event data. The three public properties read and write those child controls directly; LineNo
 * adds "Line # " before the value on set, so its getter returns the prefixed text.
 * InitializeComponent builds and lays out the children when the constructor runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TA.CustomControls;

namespace TELLAVEL.EditorX.Controller
{
	public class VisualizeControl : UserControl
	{
		private IContainer components;

		private AALabel lineLabel;

		private AALabel dataLabel;

		private PictureBox visualizationPictureBox;

		private bool initialized;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(VisualizeControl));
			lineLabel = new AALabel();
			dataLabel = new AALabel();
			visualizationPictureBox = new PictureBox();
			((ISupportInitialize)visualizationPictureBox).BeginInit();
			SuspendLayout();
			lineLabel.BackColor = Color.Transparent;
			lineLabel.DoNotChangeFont = false;
			lineLabel.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			lineLabel.ForeColor = Color.Black;
			lineLabel.Location = new Point(12, 225);
			lineLabel.Name = "aaLabel1";
			lineLabel.Size = new Size(279, 14);
			lineLabel.TabIndex = 6;
			lineLabel.Text = "Debug";
			dataLabel.BackColor = Color.Transparent;
			dataLabel.DoNotChangeFont = false;
			dataLabel.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			dataLabel.ForeColor = Color.Black;
			dataLabel.Location = new Point(12, 239);
			dataLabel.Name = "lblData";
			dataLabel.Size = new Size(279, 30);
			dataLabel.TabIndex = 5;
			dataLabel.Text = "DATA";
			dataLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			dataLabel.MouseHover += new System.EventHandler(OnDataLabelMouseHover);
			visualizationPictureBox.BackgroundImageLayout = ImageLayout.Stretch;
			visualizationPictureBox.BorderStyle = BorderStyle.FixedSingle;
			visualizationPictureBox.Location = new Point(8, 9);
			visualizationPictureBox.Name = "pbVisulization";
			visualizationPictureBox.Size = new Size(283, 210);
			visualizationPictureBox.TabIndex = 4;
			visualizationPictureBox.TabStop = false;
			visualizationPictureBox.WaitOnLoad = true;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			BackgroundImage = (Image)(resources.GetObject("$this.BackgroundImage"));
			BackgroundImageLayout = ImageLayout.Stretch;
			Controls.Add(lineLabel);
			Controls.Add(dataLabel);
			Controls.Add(visualizationPictureBox);
			Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			Name = "UCVisualizeControl";
			Size = new Size(300, 277);
			((ISupportInitialize)visualizationPictureBox).EndInit();
			ResumeLayout(false);
		}

		public System.Drawing.Image VisualizeImage
		{
			get
			{
				return visualizationPictureBox.BackgroundImage;
			}
			set
			{
				visualizationPictureBox.BackgroundImage = value;
			}
		}

		public string EventData
		{
			get
			{
				return dataLabel.Text;
			}
			set
			{
				dataLabel.Text = value;
			}
		}
		public string LineNo
		{
			get
			{
				return lineLabel.Text;
			}
			set
			{
				lineLabel.Text = "Line # " + value;
			}
		}

		public VisualizeControl()
		{
			initialized = true;
			InitializeComponent();
		}
		private void OnDataLabelMouseHover(object sender, EventArgs e)
		{
		}
	}
}
