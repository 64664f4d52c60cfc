using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ServiceTool.Tests
{
    /// <summary>
    /// Answers the modal dialogs a step opens, as the user would: each answer waits for the window
    /// with its title, then fills and clicks its controls.
    /// </summary>
    public static class DialogDriver
    {
        public static void Answering(Action step, params Tuple<string, Action<Form>>[] answers)
        {
            Queue<Tuple<string, Action<Form>>> pending = new Queue<Tuple<string, Action<Form>>>(answers);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                if (pending.Count == 0) { timer.Stop(); return; }
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == pending.Peek().Item1);
                if (dialog != null) pending.Dequeue().Item2(dialog);
            };
            timer.Start();
            step();
            timer.Dispose();
            Xunit.Assert.True(pending.Count == 0, "Not shown: " + string.Join(", ", pending.Select(p => p.Item1)));
        }

        public static Tuple<string, Action<Form>> Answer(string title, Action<Form> answer)
        {
            return Tuple.Create(title, answer);
        }

        /// <summary>Names the file in an open or save dialog and accepts it.</summary>
        public static Tuple<string, Action<Form>> FileDialog(string title, string file)
        {
            // Mono's dialog opens in the last folder used, or the desktop where that is gone; a
            // user's machine has one.
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            return Answer(title, dialog =>
            {
                Controls(dialog).Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = file;
                Press(dialog, title.Split(' ')[0]);
            });
        }

        /// <summary>Clicks the dialog's button with the given text.</summary>
        public static void Press(Form dialog, string button)
        {
            Controls(dialog).OfType<Button>().First(b => b.Text == button).PerformClick();
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in Controls(child)) yield return grandchild;
            }
        }
    }
}
