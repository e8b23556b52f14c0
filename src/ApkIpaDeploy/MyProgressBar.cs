/*
 * A progress bar drawn from two images: the background over the whole control, and the fore
 * image over the share of the width that Value (0 to 100) gives.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ApkIpaDeploy
{
    public class MyProgressBar : Control
    {
        private Image _progressBackgroundImage;
        private Image _progressForeImage;
        private int _value;

        public MyProgressBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public Image ProgressBackgroundImage
        {
            get { return _progressBackgroundImage; }
            set { _progressBackgroundImage = value; Invalidate(); }
        }

        public Image ProgressForeImage
        {
            get { return _progressForeImage; }
            set { _progressForeImage = value; Invalidate(); }
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_progressBackgroundImage != null)
            {
                e.Graphics.DrawImage(_progressBackgroundImage, ClientRectangle);
            }
            if (_progressForeImage != null && _value > 0)
            {
                Rectangle target = new Rectangle(0, 0, Width * _value / 100, Height);
                Rectangle source = new Rectangle(0, 0, _progressForeImage.Width * _value / 100, _progressForeImage.Height);
                e.Graphics.DrawImage(_progressForeImage, target, source, GraphicsUnit.Pixel);
            }
        }
    }
}
