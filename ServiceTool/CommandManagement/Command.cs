using System;
using System.Collections.Generic;
using System.Reflection;

namespace ServiceTool.CommandManagement
{
    /// <summary>
    /// An action of the user interface, named by its tag. Its instances (buttons, menu items, bar
    /// items, editors, galleries, recent-file labels) run its execute handler when they are used,
    /// with Value set from the instance; its update handler, polled while the form lives, sets
    /// Enabled, which every instance follows.
    /// </summary>
    public class Command
    {
        public delegate void ExecuteHandler(Command cmd);
        public delegate void UpdateHandler(Command cmd);

        private readonly ExecuteHandler execute;
        private readonly UpdateHandler update;
        private bool enabled = true;

        public Command(string tag, ExecuteHandler execute) : this(tag, execute, null)
        {
        }

        public Command(string tag, ExecuteHandler execute, UpdateHandler update)
        {
            Tag = tag;
            this.execute = execute;
            this.update = update;
            CommandInstances = new CommandInstanceList(this);
        }

        public string Tag { get; private set; }

        /// <summary>
        /// What the instance that ran the command holds: a check state, an edit value, the Tag of
        /// the clicked gallery item or file label, or the arguments of the event.
        /// </summary>
        public object Value { get; set; }

        public CommandInstanceList CommandInstances { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    CommandInstances.Enable(value);
                }
            }
        }

        public void Execute()
        {
            if (execute != null)
            {
                execute(this);
            }
        }

        internal void Update()
        {
            if (update != null)
            {
                update(this);
            }
        }

        internal void Execute(object value)
        {
            Value = value;
            Execute();
        }

        /// <summary>
        /// Runs the command when the target raises the named event, with Value set to the event's
        /// arguments.
        /// </summary>
        public void CreateEventHandler(object target, Type type, string eventName)
        {
            EventInfo info = type.GetEvent(eventName) ?? target.GetType().GetEvent(eventName);
            MethodInfo handler = typeof(Command).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            info.AddEventHandler(target, Delegate.CreateDelegate(info.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            Execute(e);
        }
    }

    /// <summary>
    /// The commands of a manager by tag.
    /// </summary>
    public class CommandsList
    {
        private readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();

        public void Add(Command command)
        {
            commands[command.Tag] = command;
        }

        public Command this[string tag]
        {
            get { return commands[tag]; }
        }

        internal IEnumerable<Command> All
        {
            get { return commands.Values; }
        }
    }
}
