using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using SmartControlDesigner;
using SyraNia.Controls;

namespace Examples
{
    // Runs the control designer's verbs on a UserControl1 hosted in a DesignSurface, then shows a
    // UserControl1 holding an ImageItem and a RectItem in a form.
    static class SmartControlExample
    {
        public static int Run()
        {
            using (DesignSurface surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                UserControl1 designed = (UserControl1)host.CreateComponent(typeof(UserControl1));
                ((Form)host.RootComponent).Controls.Add(designed);
                foreach (DesignerVerb verb in host.GetDesigner(designed).Verbs)
                {
                    try
                    {
                        verb.Invoke();
                    }
                    catch (InvalidCastException e)
                    {
                        // The verb selects the new item last; Mono's form designer makes a
                        // selection frame for each selected component as a Control, which an
                        // item is not.
                        Console.WriteLine(verb.Text + ": selecting the new item failed: " + e.Message);
                    }
                }
                foreach (IRegion region in designed.Regions)
                    Console.WriteLine(region.GetType().Name + " at " + region.Bounds + ", z-order " + region.ZOrder);
            }

            UserControl1 control = new UserControl1 { Dock = DockStyle.Fill };
            control.Images.Add(new ImageItem { Image = SystemIcons.Information.ToBitmap(), Bounds = new Rectangle(40, 40, 64, 64), ZOrder = 1 });
            control.Rects.Add(new RectItem { Color = Color.SteelBlue, Bounds = new Rectangle(70, 70, 150, 100), ZOrder = 2 });
            Form form = new Form { Text = "UserControl1", ClientSize = new Size(304, 288) };
            form.Controls.Add(control);
            Application.Run(form);
            return 0;
        }
    }
}
