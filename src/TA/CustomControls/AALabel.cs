using System.Drawing;
using System.Windows.Forms;

namespace TA.CustomControls
{
    /// <summary>
    /// A label whose font can be locked: while DoNotChangeFont is true, setting Font keeps the
    /// current one.
    /// </summary>
    public class AALabel : Label
    {
        public bool DoNotChangeFont { get; set; }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                if (!this.DoNotChangeFont)
                {
                    base.Font = value;
                }
            }
        }
    }
}
