namespace ServiceTool.Domain
{
    public class Connection
    {
        public Connection() {}

        private string com_port_name = "";

        /// <summary>
        /// Accesses the name of the com port.
        /// </summary>
        public string ComPortName
        {
            get
            {
                return this.com_port_name;
            }
            set
            {
                this.com_port_name = value;
            }
        }
    } // Connection
}
