/*
 * Collects timestamped debug messages in a shared queue and writes them to a text file on a
 * background thread, with helpers for console output and hex dumps. Every public method does
 * nothing unless Enabled is true. Callers set Enabled, call Start to launch the writer thread,
 * then Add messages, and call Stop so the thread drains the queue and exits. The queue is shared
 * between callers and the writer thread and is touched only under queueLock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Threading;

namespace Advanced.Debug
{
    public class AdvancedDebug
    {
        #region Members
        public static string FileName { get; set; }
        public static Stopwatch StopWatch { get; set; }
        public static Boolean Enabled { get; set; }

        private static Thread printThread;
        /// <summary>
        /// The writer thread reads this on every loop pass, and volatile lets it see a Stop made
        /// from another thread.
        /// </summary>
        private static volatile bool stopping;
        private static readonly object queueLock = new object();

        private static Queue<String> MessageQueue { get; set; }
        #endregion

        static AdvancedDebug()
        {
            // Variable Initialization
            FileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/ServiceTool.txt";
            StopWatch = new Stopwatch();
            MessageQueue = new Queue<string>();
            Enabled = false;
            stopping = false;            
        }

        public static void Add(string message)
        {
            if (Enabled)
            {
                // Generate the message
                Assembly callingAssembly;
                callingAssembly = Assembly.GetCallingAssembly();
                String assemblyName = callingAssembly.FullName;
                // Example: at 1200 ms the entry starts "1200 - " and is followed by the caller's
                // full assembly name. Each entry ends with CRLF so file lines stay separate.
                String data = string.Format("{0} - {1} Message: {2} \r\n", StopWatch.ElapsedMilliseconds.ToString(), assemblyName, message);

                lock (queueLock)
                {
                    MessageQueue.Enqueue(data);
                }
            }
        }

        public static void Message(string message)
        {
            if (Enabled)
            {
                Assembly callingAssembly;
                callingAssembly = Assembly.GetCallingAssembly();
                String assemblyName = callingAssembly.FullName;

                StackFrame frame = new StackFrame(1);
                frame.GetMethod();
                // Goes straight to the console instead of the queue, so these messages never reach
                // the log file.
                Console.WriteLine("Assembly: {0} Message: {1}", assemblyName, message);
            }
        }

        public static void ToFile(String message)
        {
            if (Enabled)
            {
                // Append mode creates the file if it is missing, and the file is reopened and
                // closed on every call.
                FileStream stream = new FileStream(FileName, FileMode.Append, FileAccess.Write);
                byte[] data = Encoding.UTF8.GetBytes(message);
                stream.Write(data, 0, data.Length);
                stream.Close();
            }
        }

        private static void ProcessQueue()
        {
            if (Enabled)
            {
                while (!stopping)
                {
                    // Each pass dequeues and writes at most one item while holding the lock, then
                    // sleeps 1 ms.
                    lock (queueLock)
                    {
                        if (MessageQueue.Count > 0)
                        {
                            String item = MessageQueue.Dequeue();
                            ToFile(item);
                        }
                    }
                    System.Threading.Thread.Sleep(1);
                }

                // After Stop, items still queued when the flag is seen are flushed before the
                // thread ends.
                lock (queueLock)
                {
                    if (MessageQueue.Count > 0)
                    {
                        foreach (String item in MessageQueue)
                        {
                            ToFile(item);
                        }
                        MessageQueue.Clear();
                    }
                }
            }
        }
        public static void Start()
        {
            if (Enabled)
            {
                stopping = false;
                printThread = new Thread(ProcessQueue);
                printThread.Start();
            }
        }
        public static void Stop()
        {
            if (Enabled)
            {
                // Only sets the flag and does not wait for the writer thread to finish draining.
                stopping = true;
            }
        }

        public static string Pretty(MemoryStream memoryStream)
        {
            string prettyBytes = "\r\n";
            
            if (Enabled)
            {
                int breakCount = 0;
                string hexBytes = BitConverter.ToString(memoryStream.ToArray());
                foreach (string str in hexBytes.Split('-'))
                {
                    prettyBytes += str;
                    // Sixteen bytes per line: bytes 1 to 15 get a trailing space, and the 16th
                    // gets CRLF and resets the count.
                    if (breakCount < 15)
                    {
                        prettyBytes += " ";
                        breakCount++;
                    }
                    else
                    {
                        prettyBytes += "\r\n";
                        breakCount = 0;
                    }
                }
            }
            // The result always begins with CRLF, and when disabled only that is returned.
            return prettyBytes;
        }



    }
}
