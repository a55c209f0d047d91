// Stand-in for the maker's Ctrls.Properties (not available here): the settings of a label's
// four borders, kept as the designer sets them.
using System.Drawing;

namespace Ctrls.Properties
{
    public class Borders
    {
        public Color TopColor { get; set; }
        public bool TopVisible { get; set; }
        public int TopWidth { get; set; }
        public Color BottomColor { get; set; }
        public bool BottomVisible { get; set; }
        public int BottomWidth { get; set; }
        public Color LeftColor { get; set; }
        public bool LeftVisible { get; set; }
        public int LeftWidth { get; set; }
        public Color RightColor { get; set; }
        public bool RightVisible { get; set; }
        public int RightWidth { get; set; }
    }
}
