/*
 * Shows three TextProgressBar controls in one window (one at defaults, one recolored with a
 * Maximum of 50, one with the percentage hidden) and a button that calls PerformStep on all three
 * on each click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Seagull___GPK2_Config;

static class Program
{
    [STAThread]
    static void Main()
    {
        // Called before the form and bars are created, so they draw with visual styles.
        Application.EnableVisualStyles();
        var form = new Form { Text = "TextProgressBar", ClientSize = new Size(320, 170) };
        var bars = new[]
        {
            new TextProgressBar { Location = new Point(10, 10), Size = new Size(300, 30) },
            new TextProgressBar { Location = new Point(10, 50), Size = new Size(300, 30), BarColor = Color.SeaGreen, Maximum = 50 },
            new TextProgressBar { Location = new Point(10, 90), Size = new Size(300, 30), ShowPercentage = false },
        };
        var step = new Button { Text = "Step", Location = new Point(10, 130) };
        step.Click += (sender, e) => { foreach (var bar in bars) bar.PerformStep(); };
        form.Controls.AddRange(bars);
        form.Controls.Add(step);
        Application.Run(form);
    }
}
