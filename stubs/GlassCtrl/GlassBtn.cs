// Stand-in for the maker's GlassCtrl library (not available here): a button that shows its
// Image, Text and SubText. The glass look (colours, glow, corners, shadows) is kept, not painted.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace GlassCtrl
{
    public enum TAlignment { MiddleLeft, MiddleCenter }
    public enum TStyle { Vista }
    public enum TOrientation { Horizontal }
    public enum TDefaultRendering { DrawAll }
    public enum TOverRendering { DrawGlow }

    public class GlassBtn : Button
    {
        public enum Appearances { Origin }

        public TAlignment Alignment { get; set; }
        public Appearances Appearance { get; set; }
        public TStyle Style { get; set; }
        public TOrientation Orientation { get; set; }
        public TDefaultRendering DefaultRendering { get; set; }
        public TOverRendering OverRendering { get; set; }
        public string SubText { get; set; } = "";
        public Font SubTextFont { get; set; } = Control.DefaultFont;
        public Color SubTextColor { get; set; }
        public Color SubTextShadowColor { get; set; }
        public int SubTextShadowDepth { get; set; }
        public int Text2SubTextSpacing { get; set; }
        public int Image2TextSpacing { get; set; }
        public bool Checked { get; set; }
        public string CheckedToolTip { get; set; }
        public string UnCheckedToolTip { get; set; }
        public Image DisableImage { get; set; }
        public Image UnChekedImage { get; set; }
        public bool ImageBlink { get; set; }
        public int ImageBlinkInterval { get; set; }
        public bool TextBlink { get; set; }
        public int TextBlinkInterval { get; set; }
        public Color TextShadowColor { get; set; }
        public int TextShadowDepth { get; set; }
        public TextRenderingHint TextRendering { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public CompositingQuality CompositingQuality { get; set; }
        public Color TopColor1 { get; set; }
        public Color TopColor2 { get; set; }
        public Color BottomColor1 { get; set; }
        public Color BottomColor2 { get; set; }
        public bool TopRound { get; set; }
        public bool BottomRound { get; set; }
        public int CornerAngle { get; set; }
        public Color BorderInnerColor1 { get; set; }
        public Color BorderInnerColor2 { get; set; }
        public int BorderInnerWidth { get; set; }
        public Color BorderOuterColor1 { get; set; }
        public Color BorderOuterColor2 { get; set; }
        public int BorderOuterWidth { get; set; }
        public int BorderMargin { get; set; }
        public Color GlowColor { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            ControlPaint.DrawButton(e.Graphics, ClientRectangle, Enabled ? ButtonState.Normal : ButtonState.Inactive);

            Rectangle area = ClientRectangle;
            area.Inflate(-4, -2);
            if (Image != null)
            {
                int y = area.Top + (area.Height - Image.Height) / 2;
                if (TextImageRelation == TextImageRelation.ImageBeforeText)
                {
                    e.Graphics.DrawImage(Image, area.Left, y, Image.Width, Image.Height);
                    area = new Rectangle(area.Left + Image.Width + Image2TextSpacing + 4, area.Top, area.Width - Image.Width - Image2TextSpacing - 4, area.Height);
                }
                else
                    e.Graphics.DrawImage(Image, area.Left + (area.Width - Image.Width) / 2, y, Image.Width, Image.Height);
            }

            TextFormatFlags flags = (Alignment == TAlignment.MiddleLeft ? TextFormatFlags.Left : TextFormatFlags.HorizontalCenter) | TextFormatFlags.WordBreak;
            Size textSize = TextRenderer.MeasureText(Text, Font);
            Size subTextSize = SubText == "" ? Size.Empty : TextRenderer.MeasureText(SubText, SubTextFont);
            int top = area.Top + (area.Height - textSize.Height - subTextSize.Height - Text2SubTextSpacing) / 2;
            Color textColor = Enabled ? ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(area.Left, top, area.Width, textSize.Height), textColor, flags);
            if (SubText != "")
                TextRenderer.DrawText(e.Graphics, SubText, SubTextFont, new Rectangle(area.Left, top + textSize.Height + Text2SubTextSpacing, area.Width, subTextSize.Height), Enabled ? SubTextColor : SystemColors.GrayText, flags);
        }
    }
}
