/*
 * Keeps the controls and components that run one command and wires each of them to it. Add stores
 * the instance and asks Hook for a subscription fitted to the instance's kind. It keeps the
 * returned unhook action per instance, and for a Component it also watches disposal to set
 * Disposed. Remove runs that action and drops the instance. Enable copies the command's enabled
 * state to each instance of a kind that has an Enabled property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;

namespace ServiceTool.CommandManagement
{
    /// <summary>
    /// The controls and components that run a command. Adding one hooks the event by which the
    /// user uses it; removing it unhooks that event.
    /// </summary>
    public class CommandInstanceList
    {
        /// <summary>
        /// The owning command: hooks call its Execute, and new instances take its Enabled state.
        /// </summary>
        private readonly Command command;
        /// <summary>
        /// Per instance, one combined action that detaches every handler Add attached.
        /// </summary>
        private readonly Dictionary<object, Action> unhook = new Dictionary<object, Action>();
        /// <summary>
        /// Instances in the order they were added; Enable walks this list.
        /// </summary>
        private readonly List<object> instances = new List<object>();

        internal CommandInstanceList(Command command)
        {
            this.command = command;
        }

        /// <summary>
        /// Whether a control or component of the command has been disposed, with its form.
        /// </summary>
        internal bool Disposed { get; private set; }

        public void Add(object[] items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Hook must run first, so that the key exists before the disposal handler is combined into
        /// it with +=.
        /// </summary>
        public void Add(object instance)
        {
            instances.Add(instance);
            unhook[instance] = Hook(instance);
            Component component = instance as Component;
            if (component != null)
            {
                // The flag is never cleared. Once any list reports it, CommandManager stops
                // polling update handlers.
                EventHandler disposed = (sender, e) => Disposed = true;
                component.Disposed += disposed;
                // Combining the two actions lets Remove detach both the use handler and this
                // disposal handler.
                unhook[instance] += () => component.Disposed -= disposed;
            }
            // A new instance is synced at once, because Command.Enabled pushes to instances only
            // when the value changes.
            Enable(instance, command.Enabled);
        }

        public void Remove(object instance)
        {
            Action action;
            // An instance that was never added has no entry, so only the list removal is
            // attempted.
            if (unhook.TryGetValue(instance, out action))
            {
                action();
                unhook.Remove(instance);
            }
            instances.Remove(instance);
        }

        internal void Enable(bool enabled)
        {
            foreach (object instance in instances)
            {
                Enable(instance, enabled);
            }
        }

        /// <summary>
        /// Only these three kinds are switched; galleries and repository items keep their own
        /// state.
        /// </summary>
        private static void Enable(object instance, bool enabled)
        {
            if (instance is Control) ((Control)instance).Enabled = enabled;
            else if (instance is ToolStripItem) ((ToolStripItem)instance).Enabled = enabled;
            else if (instance is BarItem) ((BarItem)instance).Enabled = enabled;
        }

        /// <summary>
        /// Hooks the instance's use to the command, and gives what unhooks it again.
        /// </summary>
        private Action Hook(object instance)
        {
            // Tested first so that the label's Tag, not the event arguments, becomes the command's
            // Value.
            AppMenuFileLabel label = instance as AppMenuFileLabel;
            if (label != null)
            {
                EventHandler click = (sender, e) => command.Execute(label.Tag);
                label.Click += click;
                return () => label.Click -= click;
            }
            Control control = instance as Control;
            if (control != null)
            {
                EventHandler click = (sender, e) => command.Execute(e);
                control.Click += click;
                return () => control.Click -= click;
            }
            ToolStripItem menuItem = instance as ToolStripItem;
            if (menuItem != null)
            {
                EventHandler click = (sender, e) => command.Execute(e);
                menuItem.Click += click;
                return () => menuItem.Click -= click;
            }
            // Tested before the BarItem branches, since an edit item reports changes of its
            // EditValue rather than clicks.
            BarEditItem editItem = instance as BarEditItem;
            if (editItem != null)
            {
                EventHandler changed = (sender, e) => command.Execute(editItem.EditValue);
                editItem.EditValueChanged += changed;
                return () => editItem.EditValueChanged -= changed;
            }
            BarBaseButtonItem button = instance as BarBaseButtonItem;
            if (button != null)
            {
                // A check-style button passes its Down state, so pressing it passes true. Other
                // buttons pass the clicked item's Tag.
                ItemClickEventHandler click = (sender, e) => command.Execute(button is BarButtonItem && ((BarButtonItem)button).ButtonStyle == BarButtonStyle.Check ? button.Down : e.Item.Tag);
                button.ItemClick += click;
                return () => button.ItemClick -= click;
            }
            BarItem item = instance as BarItem;
            if (item != null)
            {
                ItemClickEventHandler click = (sender, e) => command.Execute(e.Item.Tag);
                item.ItemClick += click;
                return () => item.ItemClick -= click;
            }
            RepositoryItem repositoryItem = instance as RepositoryItem;
            if (repositoryItem != null)
            {
                EventHandler changed = (sender, e) => command.Execute(((BarEditItem)sender).EditValue);
                repositoryItem.EditValueChanged += changed;
                return () => repositoryItem.EditValueChanged -= changed;
            }
            BaseGallery gallery = instance as BaseGallery;
            if (gallery != null)
            {
                GalleryItemClickEventHandler click = (sender, e) => command.Execute(e.Item.Tag);
                gallery.ItemClick += click;
                return () => gallery.ItemClick -= click;
            }
            // Kinds not matched above get an empty action, so Remove and the += in Add work for
            // every instance.
            return () => { };
        }
    }
}
