/*
 * Draws TextProgressBar controls to bitmaps and compares the pixels to test the truncated
 * percentage text, the inset bar fill and the default color. Counting Invalidated events tests
 * that setters and certain native messages repaint. Bar gives every bar the same 202 by 24 size
 * with red text on a white back and a white bar, so that within the inner rows only the text
 * differs.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Seagull___GPK2_Config;
using Xunit;

public class TextProgressBarTests
{
    static TextProgressBar Bar(int maximum, int value, bool showPercentage = true)
    {
        return new TextProgressBar
        {
            ShowPercentage = showPercentage, Size = new Size(202, 24), Maximum = maximum, Value = value,
            ForeColor = Color.Red, BackColor = Color.White, BarColor = Color.White,
        };
    }

    /// <summary>
    /// Flattens row by row, so pixel (x, y) is at index y * Width + x; for example, 12 * Width + 30
    /// is row 12, column 30.
    /// </summary>
    static int[] Pixels(TextProgressBar bar)
    {
        using (var bitmap = new Bitmap(bar.Width, bar.Height))
        {
            bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
            return (from y in Enumerable.Range(0, bar.Height) from x in Enumerable.Range(0, bar.Width)
                    select bitmap.GetPixel(x, y).ToArgb()).ToArray();
        }
    }

    // Counts the Invalidated events that an action raises on a bar shown in a form.
    static int Invalidations(TextProgressBar bar, System.Action action)
    {
        // The form is shown so the bar has a handle, since Invalidated is raised only once a
        // handle exists.
        new Form { Controls = { bar } }.Show();
        int count = 0;
        // Attached after Show, so painting caused by showing the form is not counted.
        bar.Invalidated += (sender, e) => count++;
        action();
        return count;
    }

    // The rows inside the 3D border, where the white bar can't be told from the white back.
    static int[] Text(TextProgressBar bar)
    {
        // Skipping 2 rows and taking 20 of the 24 leaves out two border rows at the top and two at
        // the bottom.
        return Pixels(bar).Skip(2 * bar.Width).Take(20 * bar.Width).ToArray();
    }

    [Fact]
    public void PercentageIsTruncatedAndDrawnInForeColor()
    {
        // 33 of 200 is 16.5 percent, so truncation must draw the same as 16 of 100 and differently
        // from 17.
        var text16 = Text(Bar(200, 33));
        Assert.Contains(Color.Red.ToArgb(), text16);
        Assert.Equal(Text(Bar(100, 16)), text16);
        Assert.NotEqual(Text(Bar(100, 17)), text16);
        // A Maximum of 0 is expected to draw like 0 of 100.
        Assert.Equal(Text(Bar(100, 0)), Text(Bar(0, 0)));
    }

    [Fact]
    public void ShowPercentageFalseDrawsNoTextAndRepaints()
    {
        var bar = Bar(200, 33);
        Assert.Equal(1, Invalidations(bar, () => bar.ShowPercentage = false));
        // With the text hidden, value 1 serves as the reference because the white bar and back
        // look alike at any value.
        Assert.Equal(Text(Bar(200, 1, showPercentage: false)), Text(bar));
    }

    [Fact]
    public void BarColorFillsAnInsetBarInProportionAndRepaints()
    {
        var bar = Bar(100, 50);
        Assert.Equal(1, Invalidations(bar, () => bar.BarColor = Color.Blue));
        bar.ShowPercentage = false;
        // In row 12, half of a 200-pixel inner width gives 100 blue pixels, and a blue pixel at
        // column 100 means the fill begins after column 0.
        var row = Pixels(bar).Skip(12 * bar.Width).Take(bar.Width).ToArray();
        Assert.Equal(100, row.Count(pixel => pixel == Color.Blue.ToArgb()));
        Assert.Equal(Color.Blue.ToArgb(), row[100]);
    }

    [Fact]
    public void DefaultLookUsesTheRendererElseHighlight()
    {
        Application.EnableVisualStyles();
        var bar = Bar(100, 30);
        bar.BarColor = Color.Empty;
        int pixel = Pixels(bar)[12 * bar.Width + 30];
        Assert.Equal(!ProgressBarRenderer.IsSupported, pixel == SystemColors.Highlight.ToArgb());
    }

    [Fact]
    public void NativePositionAndRangeMessagesRepaint()
    {
        foreach (int msg in new[] { 0x0402, 0x0403, 0x0405, 0x0406, 0x0404 })
        {
            // A fresh bar for each message keeps counts from one message out of the next.
            var bar = Bar(100, 0);
            // Each message in the list is expected to cause one repaint, except 0x0404, which is
            // expected to cause none.
            Assert.Equal(msg == 0x0404 ? 0 : 1, Invalidations(bar, () =>
            {
                var m = Message.Create(bar.Handle, msg, System.IntPtr.Zero, System.IntPtr.Zero);
                // Routes the message through the control's own message handling, with zero
                // parameters.
                bar.WindowTarget.OnMessage(ref m);
            }));
        }
    }
}
