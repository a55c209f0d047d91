// Stand-in for the maker's Ctrls.Properties (not available here): the settings of a label's
// gradient background, kept as the designer sets them.
using System.Drawing;

namespace Ctrls.Properties
{
    public class GradientBackground
    {
        public enum Mode { Horizontal }

        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public bool Enabled { get; set; }
        public Mode GradientMode { get; set; }
        public Rectangle Margin { get; set; }
    }
}
