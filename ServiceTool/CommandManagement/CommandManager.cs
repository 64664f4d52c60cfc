using System;
using System.Linq;
using System.Windows.Forms;

namespace ServiceTool.CommandManagement
{
    /// <summary>
    /// The commands of a form. Whenever the application is idle their update handlers run, until
    /// an instance of one of them is disposed with its form.
    /// </summary>
    public class CommandManager
    {
        public CommandManager()
        {
            Commands = new CommandsList();
            Application.Idle += OnIdle;
        }

        public CommandsList Commands { get; private set; }

        private void OnIdle(object sender, EventArgs e)
        {
            if (Commands.All.Any(command => command.CommandInstances.Disposed))
            {
                Application.Idle -= OnIdle;
                return;
            }
            foreach (Command command in Commands.All.ToList())
            {
                command.Update();
            }
        }
    }
}
