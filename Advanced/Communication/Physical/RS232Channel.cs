/*
 * Wraps a SerialPort as an ICommunication channel with no parity, one stop bit and a 3000 ms write
 * timeout. The Open, Baud and Port properties read the port directly and write through private
 * setters that swallow every exception, so a refused setting never reaches the caller. Once the
 * port is open, each DataReceived event drains the waiting bytes into a new MemoryStream that is
 * passed to OnReceive. Transmit reports failure as false instead of throwing.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace Advanced.Communication.Physical
{
    public class RS232Channel : ICommunication
    {
        private System.IO.Ports.SerialPort serial_port;


        public event OnReceiveEventHandler OnReceive;

        public bool Open
        {
            get
            {
                return serial_port.IsOpen;
            }
            set
            {
                SetOpen(value);
            }
        }

        public int Baud
        {
            get
            {
                return serial_port.BaudRate;
            }
            set
            {
                SetBaudRate(value);
            }
        }

        public string Port
        {
            get
            {
                return serial_port.PortName;
            }
            set
            {
                SetPortName(value);
            }
        }



        public RS232Channel()
        {
            serial_port = new System.IO.Ports.SerialPort();
            serial_port.Close();

            serial_port.Parity = System.IO.Ports.Parity.None;
            serial_port.StopBits = System.IO.Ports.StopBits.One;
            serial_port.WriteTimeout = 3000;
        }

        private void SetOpen(bool open)
        {
            try
            {
                if (open == true)
                {
                    // The handler is attached before Open so no early DataReceived event is
                    // missed. A second open=true leaves the already open port as it is.
                    if (serial_port.IsOpen)
                    {
                        return;
                    }
                    serial_port.DataReceived += new SerialDataReceivedEventHandler(SerialDataReceived);
                    serial_port.Open();
                }
                else
                {
                    // Removing a newly built delegate still detaches the one added on open, since
                    // delegates compare equal by target and method; if none is attached, the
                    // removal does nothing.
                    serial_port.DataReceived -= new SerialDataReceivedEventHandler(SerialDataReceived);
                    serial_port.Close();
                }
            }
            catch
            {
                //opening failed
                serial_port.DataReceived -= new SerialDataReceivedEventHandler(SerialDataReceived);
                serial_port.Close();
            }
        }

        private void SetBaudRate(int baud)
        {
            // If the port rejects the rate, for example zero or a negative value, the old rate is
            // written back so Baud keeps reporting the previous setting.
            int old_baud = serial_port.BaudRate;
            try
            {
                serial_port.BaudRate = baud;
            }
            catch
            {
                //restore the previous baud rate
                serial_port.BaudRate = old_baud;
            }
        }

        private void SetPortName(string port_name)
        {
            try
            {
                serial_port.PortName = port_name;
            }
            catch
            {
                //failed to set null string: a refused name leaves the previous one in place
            }
        }

        public bool Transmit(MemoryStream buffer)
        {
            try
            {
                // Convert.ToUInt16 caps a send at 65535 bytes: a 70000-byte buffer throws
                // OverflowException, which the catch turns into false. A write that runs past the
                // 3000 ms timeout also returns false.
                serial_port.Write(buffer.ToArray(), 0, Convert.ToUInt16(buffer.Length));

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void SerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] buffer;
            Int32 bytes_to_read;
            System.IO.MemoryStream rx_buffer = new System.IO.MemoryStream();

            // SerialPort raises DataReceived on a secondary thread, so OnReceive handlers run
            // there too. Only the bytes buffered at this moment are taken, so one frame can arrive
            // over several events.
            bytes_to_read = serial_port.BytesToRead;
            buffer = new byte[bytes_to_read];
            serial_port.Read(buffer, 0, bytes_to_read);
            rx_buffer.Write(buffer, 0, buffer.Length);
            
            // The stream's Position is left at its end after the write, so a subscriber must
            // rewind it or use ToArray to read the data.
            if (this.OnReceive != null)
            {
                OnReceive(this, rx_buffer);
            }
        }

        public void Dispose()
        {
            serial_port.Close();
            // The port reference is dropped, so the channel cannot be used again after Dispose.
            serial_port = null;
        }

    }
}
