using System;
using System.IO;

using Advanced.Message.PC;

namespace Advanced.Message.PC
{
    /// <summary>
    /// Defines a Panel Details packet. This is used to identify the capabilities of a panel
    /// </summary>
    public class PanelDetails
    {
        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        private byte product_code;
        /// <summary>
        /// Gets or sets the max line drivers.
        /// </summary>
        private byte max_line_drivers;
        /// <summary>
        /// Gets or sets Protocol.
        /// </summary>
        private byte protocol;
        /// <summary>
        /// Gets or sets Maximum resident zones.
        /// </summary>
        private ushort max_resident_zones;
        /// <summary>
        /// Gets or sets the maximum system zones.
        /// </summary>
        private ushort max_system_zones;
        /// <summary>
        /// Gets or sets the maximum points.
        /// </summary>
        private ushort max_points;
        /// <summary>
        /// Gets or sets the points in use.
        /// </summary>
        private ushort points_in_use;
        /// <summary>
        /// Gets or sets the maximum time clocks.
        /// </summary>
        private byte max_time_clocks;
        /// <summary>
        /// Gets or sets the maximum ringing styles.
        /// </summary>
        private byte max_ringing_styles;
        /// <summary>
        /// Gets or sets the maximum output rules.
        /// </summary>
        private ushort max_output_rules;
        /// <summary>
        /// Gets or sets the output rules in use.
        /// </summary>
        private ushort output_rules_in_use;
        /// <summary>
        /// Gets or sets the maximum number of users.
        /// </summary>
        private byte max_users;
        /// <summary>
        /// Gets or sets the config checksum.
        /// </summary>
        private uint config_checksum;
        /// <summary>
        /// Gets or Panel_Software_Version
        /// </summary>
        private string panel_software_version;

        /// <summary>
        /// The message id.
        /// </summary>
        public const byte MessageId = 044;
        /// <summary>
        /// The response id.
        /// </summary>
        public const byte ResponseId = 045;

        /// <summary>
        /// Gets the product code.
        /// </summary>
        public byte ProductCode
        {
            get
            {
                return this.product_code;
            }
        }
        /// <summary>
        /// Gets the max line drivers.
        /// </summary>
        public byte MaxLineDrivers
        {
            get
            {
                return this.max_line_drivers;
            }
        }
        /// <summary>
        /// Gets Protocol.
        /// </summary>
        public byte Protocol
        {
            get
            {
                return this.protocol;
            }
        }
        /// <summary>
        /// Gets Maximum resident zones.
        /// </summary>
        public ushort MaxResidentZones
        {
            get
            {
                return this.max_resident_zones;
            }
        }
        /// <summary>
        /// Gets the maximum system zones.
        /// </summary>
        public ushort MaxSystemZones
        {
            get
            {
                return this.max_system_zones;
            }
        }
        /// <summary>
        /// Gets the maximum points.
        /// </summary>
        public ushort MaxPoints
        {
            get
            {
                return this.max_points;
            }
        }
        /// <summary>
        /// Gets the points in use.
        /// </summary>
        public ushort PointsInUse
        {
            get
            {
                return this.points_in_use;
            }
        }
        /// <summary>
        /// Gets the maximum time clocks.
        /// </summary>
        public byte MaxTimeClocks
        {
            get
            {
                return this.max_time_clocks;
            }
        }
        /// <summary>
        /// Gets the maximum ringing styles.
        /// </summary>
        public byte MaxRingingStyles
        {
            get
            {
                return this.max_ringing_styles;
            }
        }
        /// <summary>
        /// Gets the maximum output rules.
        /// </summary>
        public ushort MaxOutputRules
        {
            get
            {
                return this.max_output_rules;
            }
        }
        /// <summary>
        /// Gets the output rules in use.
        /// </summary>
        public ushort OutputRulesInUse
        {
            get
            {
                return this.output_rules_in_use;
            }
        }
        /// <summary>
        /// Gets the maximum number of users.
        /// </summary>
        public byte MaxUsers
        {
            get
            {
                return this.max_users;
            }
        }
        /// <summary>
        /// Gets the config checksum.
        /// </summary>
        public uint ConfigChecksum
        {
            get
            {
                return this.config_checksum;
            }
        }
        /// <summary>
        /// Gets the Panel software version.
        /// </summary>
        public string PanelSoftwareVersion
        {
            get
            {
                return this.panel_software_version;
            }
        }

        /// <summary>
        /// Instructs the class to load the message with what it needs to send.
        /// </summary>
        /// <param name="message">
        /// The <see cref="AdvancedPcMessage"/>.
        /// </param>
        public void PrepareToSend(ref AdvancedPcMessage message)
        {
            message.Id = PanelDetails.MessageId;
            message.ToAddress = (ushort)ToAddress.PANEL;
            message.SubCommand = (byte)SubCommand.NONE;
            message.Data.WriteByte(0xE6);
            message.Data.WriteByte(0x1D);
            message.Data.WriteByte(0x00);
            message.Data.WriteByte(0x00);
            message.Data.WriteByte(0x65);
            message.Data.WriteByte(0x08);
        }
        /// <summary>
        /// Instructs the class to extract what it needs from the returned message.
        /// </summary>
        /// <param name="data">
        /// The <see cref="MemoryStream"/>.
        /// </param>
        public void Receive(MemoryStream data)
        { 
            var raw = data.ToArray();                                                       //get the raw bytes into an array
            int i;
            bool terminator = false;
            this.product_code = raw[0];
            this.max_line_drivers = raw[1];
            this.protocol = raw[2];
            this.max_resident_zones = Convert.ToUInt16((raw[4] << 8) + raw[3]);
            this.max_system_zones = Convert.ToUInt16((raw[6] << 8) + raw[5]);
            this.max_points = Convert.ToUInt16((raw[10] << 8) + raw[9]);
            this.points_in_use = Convert.ToUInt16((raw[12] << 8) + raw[11]);
            this.max_time_clocks = raw[13];
            this.max_ringing_styles = raw[14];
            this.max_output_rules = Convert.ToUInt16((raw[16] << 8) + raw[15]);
            this.output_rules_in_use = Convert.ToUInt16((raw[18] << 8) + raw[17]);
            this.max_users = raw[19];
            this.config_checksum = Convert.ToUInt32(((uint)raw[23] << 24) + ((uint)raw[22] << 16) + ((uint)raw[21] << 8) + raw[20]);
            this.panel_software_version = "";
            for (i = 24; i < 39 && terminator == false; i++)
            {
                if (raw[i] != 0x20)
                {
                    this.panel_software_version += Convert.ToChar(raw[i]).ToString();
                }
                else
                {
                    terminator = true;
                }
            }
        }
        /// <summary>
        /// Converts the message class to a string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                "Product Code: {0}, MaxLineDrivers: {1}, Protocol: {2}",
                this.product_code,
                this.max_line_drivers,
                this.protocol);
        }

        public PanelDetails()
        {
        }
        public PanelDetails(MemoryStream data)
        {
            Receive(data);
        }
    }
}
