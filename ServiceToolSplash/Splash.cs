using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceToolSplash
{
    /// <summary>
    /// The splash window shown while the main window loads: a placeholder picture with the
    /// copyright beneath it, faded in when shown and faded out once the main window has loaded.
    /// </summary>
    public class Splash : Form
    {
        static Splash splash;
        readonly Timer timer = new Timer();
        double step;

        Splash(int fadeTime, string copyright)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 250);
            Opacity = 0;
            Controls.Add(new PictureBox { Dock = DockStyle.Fill, Image = new Bitmap(400, 230) });
            Controls.Add(new Label { Dock = DockStyle.Bottom, Height = 20, Text = copyright, TextAlign = ContentAlignment.MiddleCenter });
            timer.Interval = 50;
            step = 50.0 / Math.Max(fadeTime, 50);
            timer.Tick += Fade;
            timer.Start();
        }

        void Fade(object sender, EventArgs e)
        {
            Opacity = Math.Max(0, Math.Min(1, Opacity + step));
            if (step < 0 && Opacity <= 0)
                Close();
            else if (Opacity >= 1)
                timer.Stop();
        }

        /// <summary>Shows the splash, fading it in over fadeTime milliseconds.</summary>
        public static void ShowSplash(int fadeTime, string copyright)
        {
            splash = new Splash(fadeTime, copyright);
            splash.Show();
            Application.DoEvents();
        }

        /// <summary>Fades the splash out and closes it.</summary>
        public static void Fadeout()
        {
            if (splash == null || splash.IsDisposed)
                return;
            splash.step = -Math.Abs(splash.step);
            splash.timer.Start();
            splash = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
