// Stand-in for the maker's MiscCtrl library (not available here): draws its Image; while
// ImageBlink is true the image shows and hides every ImageBlinkInterval ms.
using System.Drawing;
using System.Windows.Forms;

namespace MiscCtrl
{
    public class SimpleImage : Control
    {
        private readonly Timer blinkTimer = new Timer();
        private bool hidden;
        private Image image;

        public SimpleImage()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            blinkTimer.Tick += (sender, e) => { hidden = !hidden; Invalidate(); };
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public bool ImageBlink
        {
            get { return blinkTimer.Enabled; }
            set { hidden = false; blinkTimer.Enabled = value; Invalidate(); }
        }

        public int ImageBlinkInterval
        {
            get { return blinkTimer.Interval; }
            set { blinkTimer.Interval = value; }
        }

        public int BlinkStateHideContrast { get; set; }
        public int DisableContrast { get; set; }
        public int Opacity { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null && !hidden) e.Graphics.DrawImage(image, ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) blinkTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
