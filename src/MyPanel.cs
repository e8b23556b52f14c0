/*
 * A panel that paints its own solid border, in a configurable colour and width, over the whole
 * window including the non-client edge, but only while BorderStyle is FixedSingle. Setting either
 * border property invalidates the control so that the next paint shows the change.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ApkIpaUi
{
    public class MyPanel : Panel
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("组件的边框颜色。")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        [System.ComponentModel.Description("组件的边框宽度。")]
        [System.ComponentModel.Category("Appearance")]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; Invalidate(); }
        }

        private Color _borderColor = Color.Black;
        private int _borderWidth = 1;

        public MyPanel()
        {
            //	设置双缓冲绘图。
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.DoubleBuffer, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // ResizeRedraw repaints the whole panel on every resize, so the border is redrawn at
            // the new size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Paint += MyPanel_Paint;
        }

        private void MyPanel_Paint(object sender, PaintEventArgs e)
        {
            if (this.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
            {
                // The window DC covers the non-client area, so the rectangle from 0,0 at full
                // Width and Height lies over the system border. The Graphics is disposed before
                // the DC is released.
                IntPtr hdc = GetWindowDC(this.Handle);
                Graphics g = Graphics.FromHdc(hdc);
                ControlPaint.DrawBorder(g, new Rectangle(0, 0, Width, Height), _borderColor, _borderWidth, ButtonBorderStyle.Solid, _borderColor, _borderWidth, ButtonBorderStyle.Solid, _borderColor, _borderWidth, ButtonBorderStyle.Solid, _borderColor, _borderWidth, ButtonBorderStyle.Solid);
                g.Dispose();
                ReleaseDC(this.Handle, hdc);
            }
        }
    }
}
