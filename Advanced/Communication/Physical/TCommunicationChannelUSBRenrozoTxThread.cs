/*
 * Queues outgoing byte arrays and writes them to a USB bulk device from a BackgroundWorker loop.
 * Results leave the worker through ReportProgress, and ProgressChanged passes them to the owner
 * channel's Notify methods. Callers construct the object, call Start, call Transmit as needed,
 * then call Terminate. After a short write or an exception, channel_unusable stays set. Transmit
 * then drops new data and the loop stops dequeuing until the ChannelUnusable setter clears the
 * flag.
 */
using Renrozo;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;

namespace Advanced.Communication.Physical
{
    public class TCommunicationChannelUSBRenrozoTxThread
    {
        private ICommunicationChannelSpecification owner_channel;
        private UsbBulkDevice usb_device;
        private BackgroundWorker background_worker;
        private ConcurrentQueue<TCommunicationQueueItem> transmit_queue;
        /// <summary>
        /// Set only by the worker on a failed write; cleared only through the ChannelUnusable
        /// setter.
        /// </summary>
        private Boolean channel_unusable;

        public Boolean ChannelClosed { get; private set; }
        /// <summary>
        /// Becomes true as soon as Terminate requests cancellation, before the worker has actually
        /// stopped.
        /// </summary>
        public Boolean ChannelIsClosing { get { return background_worker != null && background_worker.CancellationPending == true; } }

        public bool ChannelUnusable
        {
            get { return this.channel_unusable; }
            set { this.channel_unusable = value; }
        }

        public TCommunicationChannelUSBRenrozoTxThread
            (ICommunicationChannelSpecification owner_channel, UsbBulkDevice usb_device)
        {
            this.owner_channel = owner_channel;
            this.usb_device = usb_device;
            this.channel_unusable = false;

            // Reports closed until Start launches the worker.
            ChannelClosed = true;

            background_worker = new BackgroundWorker();
            background_worker.WorkerSupportsCancellation = true;
            // Progress reporting is the only way results leave the worker thread.
            background_worker.WorkerReportsProgress = true;
            background_worker.DoWork += new DoWorkEventHandler(DoWork);
            background_worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);

            transmit_queue = new ConcurrentQueue<TCommunicationQueueItem>();
        }

        private void RunWorkerCompleted (Object sender, RunWorkerCompletedEventArgs e)
        {
            // ChannelClosed becomes true here, once DoWork has returned after Terminate.
            ChannelClosed = true;
        }

        private void ProgressChanged (Object sender, ProgressChangedEventArgs e)
        {
            // Each report carries exactly one of the two argument types, which selects the
            // matching Notify call.
            if (e.UserState is TOnTxCompleteArgs)
            {
                owner_channel.NotifyTxComplete((TOnTxCompleteArgs)e.UserState);
            }

            if (e.UserState is TOnChannelFailureArgs)
            {
                owner_channel.NotifyChannelFailure((TOnChannelFailureArgs)e.UserState);
            }
        }

        private void DoWork (Object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            TCommunicationQueueItem item;

            while (!bw.CancellationPending)
            {
                // Drains the queue while the channel is usable; a failure ends draining and leaves
                // any remaining items queued.
                while (channel_unusable == false && transmit_queue.Count > 0)
                {
                    try
                    {
                        if (transmit_queue.TryDequeue(out item))
                        {
                            // A partial write counts as a failure: if a 64-byte item's Write
                            // returns 60, no completion is reported and the channel is marked
                            // unusable.
                            if (usb_device.Write(item.Data) == item.Data.Length)
                            {
                                background_worker.ReportProgress
                                    (0, new TOnTxCompleteArgs(owner_channel, item.Data));
                            }
                            else
                            {
                                channel_unusable = true;
                            }
                        }
                    }
                    catch
                    {
                        channel_unusable = true;
                    }

                    // Reported once for the failing item; the inner loop then exits because the
                    // flag is set.
                    if (channel_unusable == true)
                    {
                        background_worker.ReportProgress(0, new TOnChannelFailureArgs
                            (owner_channel, TCommunicationChannelFailure.Transmit));
                    }
                }

                // Polls every millisecond for new items; cancellation is checked only between
                // drains, so a full queue is written before the worker stops.
                Thread.Sleep(1);
            }
        }

        public void Transmit (byte[] data)
        {
            // Data offered while closing or after a failure is silently dropped.
            if (ChannelIsClosing == false && channel_unusable == false)
            {
                transmit_queue.Enqueue(new TCommunicationQueueItem(data));
            }
        }

        public void Start ()
        {
            ChannelClosed = false;
            background_worker.RunWorkerAsync();
        }

        public void Terminate ()
        {
            // Only requests cancellation; ChannelClosed turns true later, in RunWorkerCompleted.
            background_worker.CancelAsync();
        }
    }
}
