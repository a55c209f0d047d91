// Stand-in for the maker's MiscCtrl library (not available here): a panel filled with PanelColor
// inside its Padding. The border images and the glow are kept, not painted.
using System.Drawing;
using System.Windows.Forms;

namespace MiscCtrl
{
    public class PanelWithShadowBorder : Panel
    {
        public Color PanelColor { get; set; }
        public bool DrawGlow { get; set; }
        public Color GlowColor { get; set; }
        public Bitmap ImageTopBorder { get; set; }
        public Bitmap ImageBottomBorder { get; set; }
        public Bitmap ImageLeftBorder { get; set; }
        public Bitmap ImageRightBorder { get; set; }
        public Bitmap ImageTopLeftCorner { get; set; }
        public Bitmap ImageTopRightCorner { get; set; }
        public Bitmap ImageBottomLeftCorner { get; set; }
        public Bitmap ImageBottomRightCorner { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle inside = new Rectangle(Padding.Left, Padding.Top,
                Width - Padding.Horizontal, Height - Padding.Vertical);
            using (SolidBrush brush = new SolidBrush(PanelColor)) e.Graphics.FillRectangle(brush, inside);
        }
    }
}
