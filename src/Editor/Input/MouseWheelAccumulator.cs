/*
 * Turns raw wheel deltas into a line count scaled by the system's scroll-lines setting (at least
 * 1), and carries a remainder from one event to the next in accumDelta.
 */
using System;

using Automation;
using Automation.Common;
using System.Windows.Forms;
using TELLAVEL.EditorX.Controller;
using TELLAVEL.EditorX.UI;

namespace Editor.Input
{
    internal class MouseWheelAccumulator
    {
        private const int WHEEL_DELTA = 120;
        private int accumDelta = 0;

        public int ConsumeWheelNotches(MouseEventArgs e)
        {
            this.accumDelta += e.Delta;

            int normalizedDelta = Math.Max(SystemInformation.MouseWheelScrollLines, 1);

            int lineCount = this.accumDelta * normalizedDelta / WHEEL_DELTA;

            // With 3 scroll lines the modulus is 40: a delta of 60 gives 60*3/120 = 1 line and
            // keeps 20. C# % keeps the dividend's sign, so a negative remainder stays negative.
            this.accumDelta %= Math.Max(1, WHEEL_DELTA / normalizedDelta);

            return lineCount;
        }
    }
}
