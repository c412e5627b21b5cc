/*
 * Draws a horizontal progress bar with optional centered percentage text, doing all painting
 * itself. Setting either property, or the base control handling one of the listed window messages,
 * invalidates the control so OnPaint redraws it. OnPaint draws the frame, then a bar sized from
 * Value within Minimum to Maximum, then the text; an empty BarColor with renderer support selects
 * themed drawing, otherwise flat fills.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Seagull___GPK2_Config
{
    public class TextProgressBar : ProgressBar
    {
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowPercentage
        {
            get { return this.showPercentage; }
            set
            {
                this.showPercentage = value;
                this.Invalidate();
            }
        }

        public Color BarColor
        {
            get { return this.barColor; }
            set
            {
                this.barColor = value;
                this.Invalidate();
            }
        }

        private bool showPercentage = true;
        private Color barColor = Color.Empty; 

        public TextProgressBar()
        {
            // UserPaint sends all drawing through OnPaint, and the double-buffering styles keep
            // the frequent repaints from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // The base call runs first, so the new state is already set before the repaint is
            // queued.
            if (m.Msg == 0x0402 || m.Msg == 0x0403 || m.Msg == 0x0405 || m.Msg == 0x0406)
            {
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var graphics = e.Graphics;
            Rectangle bounds = this.ClientRectangle;

            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            bool useRenderer = this.barColor.IsEmpty && ProgressBarRenderer.IsSupported;

            if (useRenderer)
            {
                ProgressBarRenderer.DrawHorizontalBar(graphics, bounds);
            }
            else
            {
                using (var backBrush = new SolidBrush(this.BackColor))
                {
                    graphics.FillRectangle(backBrush, bounds);
                }
                ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);
            }

            int range = this.Maximum - this.Minimum;
            if (range > 0 && bounds.Width > 2 && bounds.Height > 2)
            {
                // The bar fills the width inside a 1-pixel inset. For example, Minimum 0, Maximum
                // 200, Value 50 and width 102 give 0.25 * 100 = 25 pixels, truncated toward zero.
                int barWidth = (int)((double)(this.Value - this.Minimum) / range * (bounds.Width - 2));
                if (barWidth > 0)
                {
                    Rectangle barRect = new Rectangle(bounds.X + 1, bounds.Y + 1, barWidth, bounds.Height - 2);

                    if (useRenderer)
                    {
                        ProgressBarRenderer.DrawHorizontalChunks(graphics, barRect);
                    }
                    else
                    {
                        // Highlight is used only when no BarColor is set but the themed renderer
                        // is unsupported.
                        using (var barBrush = new SolidBrush(this.barColor.IsEmpty ? SystemColors.Highlight : this.barColor))
                        {
                            graphics.FillRectangle(barBrush, barRect);
                        }
                    }
                }
            }

            if (this.showPercentage)
            {
                // An empty range shows 0% and avoids dividing by zero. Otherwise the share is
                // truncated, so 199 of 200 shows 99%.
                string text = (range > 0 ? (int)((double)(this.Value - this.Minimum) / range * 100) : 0) + "%";
                using (var sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    using (var textBrush = new SolidBrush(this.ForeColor))
                    {
                        graphics.DrawString(text, this.Font, textBrush, bounds, sf);
                    }
                }
            }
        }
    }
}
