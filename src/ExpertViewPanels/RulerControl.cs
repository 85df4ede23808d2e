/*
 * Draws a ruler over the editor's text region, one vertical tick per character width from the
 * region's left edge, on a white background filled by OnPaintBackground.
 */
using System.Drawing;
using System.Windows.Forms;
using ExpertEditor;

namespace ExpertViewPanels
{
	internal class RulerControl : Control
	{
		private ExpertEditorControl editor;
		protected override void OnPaint(PaintEventArgs e)
		{
			global::System.Drawing.Graphics graphics = e.Graphics;
			int tickIndex = 0;
			float x;
			int tickHeight;
			Rectangle rectangle = editor.GetEditorView().GetTextRegion();
			for (x = rectangle.Left; x < editor.GetEditorView().GetTextRegion().Right; x += editor.GetEditorView().GetCharWidth())
			{
				tickHeight = Height * 2 / 3;
				if (tickIndex % 5 == 0)
				{
					tickHeight = Height * 4 / 5;
				}
				if (tickIndex % 10 == 0)
				{
					tickHeight = 1;
				}
				tickIndex++;
				// Each tick runs from tickHeight to Height - tickHeight; with Height 30 a plain
				// tick spans 20 to 10, every fifth 24 to 6, and every tenth (the first included,
				// as that check comes last) 1 to 29.
				graphics.DrawLine(Pens.Black, (int)x, tickHeight, (int)x, Height - tickHeight);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, Width, Height));
		}
		public RulerControl(ExpertEditorControl ucTxtBox)
		{
			editor = ucTxtBox;
		}
	}
}
