using System.Windows.Forms;

namespace TA.CustomControls
{
    /// <summary>The product's check box; the callers use only what CheckBox has.</summary>
    public class AACheckBox : CheckBox
    {
    }
}
