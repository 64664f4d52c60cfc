/*
 * Holds one visible state entry as a type name, an integer value and display text, each stored and
 * returned unchanged; VisibleStateFileTO writes and reads these as VisibleState elements.
 */
using System;

namespace ServiceTool.TransferObjects
{
    public class VisibleStateTO
    {
        private string type;
        private int value;
        private string text;

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public int Value
        {
            get
            {
                return value;
            }

            set
            {
                // The setter's implicit parameter is also called value, so this. is needed to
                // reach the field.
                this.value = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }
    }
}
