/*
 * Keeps one shared brush, one solid pen and one dashed pen per color, each created on its first
 * request and never removed. Each getter locks its own dictionary, looks the color up and builds
 * and stores a new object only on a miss. Callers on any thread therefore get the same instance,
 * so disposing or changing a returned object affects every other user of that color.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using LicenseProviders;

namespace App.Drawing
{
    /// <summary>
    /// Shares pens and brushes per color
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class PenBrushCache
    {
        private static Dictionary<Color, Brush> brushes;
        private static Dictionary<Color, Pen> pens;
        private static Dictionary<Color, Pen> dashedPens;
        private static readonly float[] dashPattern;

        static PenBrushCache()
        {
            // This runs before the dictionaries are built. If LicenseManager.Validate throws, the
            // type cannot be initialized and every later call raises TypeInitializationException.
            LicenseManager.Validate(typeof(PenBrushCache));
            brushes = new Dictionary<Color, Brush>();
            pens = new Dictionary<Color, Pen>();
            dashedPens = new Dictionary<Color, Pen>();
            // The dash and gap lengths are equal, and every dashed pen is given this same array.
            dashPattern = new float[] { 1f, 1f, 1f, 1f };
        }

        /// <summary>
        /// Returns the solid pen for the given color
        /// </summary>
        public static Pen GetPen(Color color)
        {
            // Locking the dictionary makes the lookup and the add one atomic step, so two threads
            // asking for a new color cannot both call Add and get a duplicate-key exception.
            lock (pens)
            {
                Pen pen;
                if (!pens.TryGetValue(color, out pen))
                {
                    pen = new Pen(color);
                    pens.Add(color, pen);
                }
                return pen;
            }
        }

        /// <summary>
        /// Returns the solid brush for the given color
        /// </summary>
        public static Brush GetBrush(Color color)
        {
            lock (brushes)
            {
                Brush brush;
                if (!brushes.TryGetValue(color, out brush))
                {
                    brush = new SolidBrush(color);
                    brushes.Add(color, brush);
                }
                return brush;
            }
        }

        /// <summary>
        /// Returns the dashed pen for the given color
        /// </summary>
        public static Pen GetDashedPen(Color color)
        {
            lock (dashedPens)
            {
                Pen pen;
                if (!dashedPens.TryGetValue(color, out pen))
                {
                    pen = new Pen(color);
                    pen.DashPattern = dashPattern;
                    dashedPens.Add(color, pen);
                }
                return pen;
            }
        }
    }
}
