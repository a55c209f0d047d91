// Stand-in for the maker's MiscCtrl library (not available here): draws Image while Checked is
// true and UnChekedImage otherwise.
using System.Drawing;
using System.Windows.Forms;

namespace MiscCtrl
{
    public class CheckImage : Control
    {
        private bool isChecked;

        public CheckImage()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Invalidate(); }
        }

        public Image Image { get; set; }
        public Image UnChekedImage { get; set; }
        public Image DisableImage { get; set; }
        public bool CenterImage { get; set; }
        public bool StretchImage { get; set; }
        public Point ImageLocation { get; set; }
        public int GreyScaleContrast { get; set; }
        public bool NotClickable { get; set; }
        public string CheckedToolTip { get; set; }
        public string UnCheckedToolTip { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image shown = isChecked ? Image : UnChekedImage;
            if (shown == null) return;
            if (StretchImage)
                e.Graphics.DrawImage(shown, ClientRectangle);
            else if (CenterImage)
                e.Graphics.DrawImage(shown, (Width - shown.Width) / 2, (Height - shown.Height) / 2);
            else
                e.Graphics.DrawImage(shown, ImageLocation);
        }
    }
}
