// Stand-in for the maker's MiscCtrl library (not available here): a label that shows its Text
// with TextAlignment, Font, ForeColor and BackColor. Its decorative settings are kept, not painted.
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace MiscCtrl
{
    public class LabelPlus : Label
    {
        public Ctrls.Properties.Borders Borders { get; } = new Ctrls.Properties.Borders();
        public Ctrls.Properties.GradientBackground GradientBackground { get; } = new Ctrls.Properties.GradientBackground();

        public ContentAlignment TextAlignment
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        public bool AutoSlide { get; set; }
        public int AutoSlideLatentTime { get; set; }
        public int AutoSlideSpeed { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public Padding BordersMargin { get; set; }
        public bool Checkable { get; set; }
        public bool Checked { get; set; }
        public string CheckedText { get; set; }
        public string CheckedToolTip { get; set; }
        public string UnCheckedToolTip { get; set; }
        public int Image2TextSpacing { get; set; }
        public bool ImageBlink { get; set; }
        public int ImageBlinkInterval { get; set; }
        public bool LinkActive { get; set; }
        public Font LinkFont { get; set; }
        public Color LinkForeColor { get; set; }
        public bool MiddleHorizontalLine { get; set; }
        public bool ShowTopBorder { get; set; }
        public bool ShowBottomBorder { get; set; }
        public bool ShowLeftBorder { get; set; }
        public bool ShowRightBorder { get; set; }
        public bool TextBlink { get; set; }
        public int TextBlinkInterval { get; set; }
        public TextImageRelation TextImageRelation { get; set; }
        public Padding TextMargin { get; set; }
        public TextRenderingHint TextRendering { get; set; }
        public Color TextShadowColor { get; set; }
        public int TextShadowDepth { get; set; }
        public StringTrimming TextTrimming { get; set; }
    }
}
