namespace AdvancedDataGridView
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using LicenseProviders;

    /// <summary>
    /// Column whose cells show tree nodes.
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        /// <summary>
        /// Default node icon.
        /// </summary>
        internal Image defaultNodeImage;

        /// <summary>
        /// Initializes a new instance of the TreeGridColumn class.
        /// </summary>
        public TreeGridColumn()
        {
            // New rows take their cells from this template, so every cell in the column is a
            // TreeGridCell.
            this.CellTemplate = new TreeGridCell();
        }

        /// <summary>
        /// Returns a copy of this column.
        /// </summary>
        /// <returns>The copy of this column.</returns>
        public override object Clone()
        {
            // The base clone copies only DataGridViewColumn state. The icon must be copied here,
            // or cloned columns lose it. The Image reference is shared, not duplicated.
            TreeGridColumn column = (TreeGridColumn) base.Clone();
            column.defaultNodeImage = this.defaultNodeImage;
            return column;
        }

        /// <summary>
        /// Gets or sets the default node icon.
        /// </summary>
        public Image DefaultNodeImage
        {
            get => 
                this.defaultNodeImage;
            set
            {
                this.defaultNodeImage = value;
            }
        }

        static TreeGridColumn()
        {
            // A failed validation throws, so the column type cannot be initialized.
            LicenseManager.Validate(typeof(TreeGridColumn));
        }
    }
}
