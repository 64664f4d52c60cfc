/*
 * Pairs an int Value with a Text string for battery level; the properties only get and set their
 * fields.
 */
namespace ServiceTool.TransferObjects
{
    public class BatteryLevelTO
    {
        #region fields

        private int value;
        private string text;

        #endregion fields

        #region properties

        public int Value
        {
            get { return value; }
            // this.value names the field; value alone is the setter's argument.
            set { this.value = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion properties

        public BatteryLevelTO()
        {
        }
    }
}
