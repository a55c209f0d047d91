// Stand-in for the maker's GfxLib library (not available here): scales the controls of a form
// by the screen's DPI over 96.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GfxLib
{
    public static class Screen
    {
        private static float factor = 1f;

        public static void InitScaleFactor()
        {
            using (Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero))
                factor = graphics.DpiX / 96f;
        }

        public static class Scale
        {
            public static class Factor
            {
                public static class Controls
                {
                    /// <summary>Scales the given controls, and the controls they hold, by the factor.</summary>
                    public static void Set(Control.ControlCollection controls, IContainer components)
                    {
                        if (factor == 1f) return;
                        foreach (Control control in controls) control.Scale(new SizeF(factor, factor));
                    }
                }
            }
        }
    }
}
