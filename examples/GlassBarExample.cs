using System;
using System.Drawing;
using System.Windows.Forms;
using GlassLib;

namespace Examples
{
    // A form with a GlassBar of four items; a click on one prints its text.
    static class GlassBarExample
    {
        public static int Run()
        {
            Form form = new Form { Text = "GlassBar", ClientSize = new Size(480, 200) };
            GlassBar bar = new GlassBar();
            bar.Items.Add(new GlassBarItem("Open", SystemIcons.Application.ToBitmap()));
            bar.Items.Add(new GlassBarItem("Info", SystemIcons.Information.ToBitmap()));
            bar.Items.Add(new GlassBarItem("-"));
            bar.Items.Add(new GlassBarItem("Warn", SystemIcons.Warning.ToBitmap()));
            bar.Items.Add(new GlassBarItem("Stop", SystemIcons.Error.ToBitmap()));
            bar.ItemClicked += item => Console.WriteLine("clicked: " + item.Text);
            form.Controls.Add(bar);
            // Mono hands the form's messages to the bar's DWM hook once it is loaded, so the form
            // no longer lays itself out when its client area changes: lay it out once shown.
            form.Shown += (s, e) => form.PerformLayout();
            Application.Run(form);
            return 0;
        }
    }
}
