using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceTool.PanelStandIn;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// A serial line to the stand-in panel: a pseudo-terminal pair made by socat, whose one end is
    /// the COM port the program opens and whose other end the panel answers on, when there is one.
    /// </summary>
    public class PanelLine : IDisposable
    {
        private readonly Process socat;
        private readonly FileStream panelEnd;
        public readonly string Port;
        public readonly Panel Panel;

        public PanelLine(string folder, bool answering)
        {
            Port = Path.Combine(folder, "COM1");
            string panelPath = Path.Combine(folder, "panel");
            socat = Process.Start(new ProcessStartInfo("socat", "pty,link=" + Port + ",raw,echo=0 pty,link=" + panelPath + ",raw,echo=0") { UseShellExecute = false });
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Port) && File.Exists(panelPath), 5000));
            if (answering)
            {
                panelEnd = new FileStream(panelPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                Panel = new Panel(panelEnd);
                new Thread(Panel.Run) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Waits for the panel to have received a message of this id from a node that fits, and
        /// gives it.
        /// </summary>
        public byte[] Received(byte node, byte id, Func<byte[], bool> fits)
        {
            byte[] found = null;
            Assert.True(SpinWait.SpinUntil(() => { lock (Panel.Received) return (found = Panel.Received.Where(m => m.Item1 == node && m.Item2[0] == id).Select(m => m.Item2).FirstOrDefault(fits)) != null; }, 10000));
            return found;
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            if (panelEnd != null)
            {
                panelEnd.Dispose();
            }
        }
    }
}
