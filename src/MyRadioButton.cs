/*
 * A radio button whose paint handler draws its own glyph in the top-left 14-pixel square: a white
 * circle, a green dot when checked, and a grey outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ApkIpaUi
{
    public class MyRadioButton : RadioButton
    {
        public MyRadioButton()
        {
            this.Paint += new PaintEventHandler(MyRadioButton_Paint);
        }

        private void MyRadioButton_Paint(object sender, PaintEventArgs e)
        {
            RadioButton rd = (RadioButton)sender;
            Graphics g = e.Graphics;

            //	圆形区域。
            Rectangle rect = new Rectangle(0, 0, 14, 14);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush brush = new SolidBrush(Color.White))
            {
                g.FillEllipse(brush, rect);
            }

            if (rd.Checked)
            {
                // Shrinking by 4 on each side leaves a 6-pixel dot centred in the circle.
                // Inflating back restores the 14-pixel square, so the outline matches the white
                // fill.
                rect.Inflate(-4, -4);
                g.FillEllipse(Brushes.LimeGreen, rect);
                rect.Inflate(4, 4);
            }
            Color outlineColor = Color.FromArgb(176, 176, 176);
            using (Pen pen = new Pen(outlineColor))
            {
                g.DrawEllipse(pen, rect);
            }
        }
    }
}
