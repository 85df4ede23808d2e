namespace AdvancedDataGridView
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Cell of a TreeGridColumn: the column's node icon, then the cell's text.
    /// </summary>
    public class TreeGridCell : DataGridViewTextBoxCell
    {
        private const int ImageMargin = 2;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            Image image = this.OwningColumn is TreeGridColumn ? ((TreeGridColumn)this.OwningColumn).DefaultNodeImage : null;
            if (image == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // The text moves right by the icon's width, and the icon is drawn in the space left.
            Padding padding = cellStyle.Padding;
            cellStyle.Padding = new Padding(padding.Left + image.Width + 2 * ImageMargin, padding.Top, padding.Right, padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            cellStyle.Padding = padding;
            graphics.DrawImage(image, cellBounds.Left + padding.Left + ImageMargin, cellBounds.Top + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}
