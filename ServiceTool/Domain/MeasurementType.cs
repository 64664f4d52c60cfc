/*
 * Holds four settable values, Type, Value, Text and Base, with no checks or derived state; each
 * accessor only reads or writes its backing field.
 */
using System;

namespace ServiceTool.Domain
{
    public class MeasurementType
    {
        private String type;
        private int value;
        private String text;
        private int base_measurement;

        public String Type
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
                // A getter has no implicit value parameter, so value here is the field.
                return value;
            }
            set
            {
                // this. is needed because value alone is the setter's argument.
                this.value = value;
            }
        }

        public String Text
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
        public int Base
        {
            get
            {
                return base_measurement;
            }
            set
            {
                base_measurement = value;
            }
        }
    }
}
