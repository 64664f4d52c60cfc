/*
 * Wraps a native USB bulk-transfer library in one managed device class whose static side is shared
 * by every instance. The static constructor allocates the per-index tables, registers a native
 * notification callback and reads the driver compile date. That callback keeps DeviceCount and the
 * presence flags current, raises the static OnDeviceNotification event and, on removal, raises
 * OnRemove on each instance subscribed for that index. An instance is bound to an index by Open,
 * which gets a native handle and caches identity data on the first open only. Each I/O,
 * control-request, mode and timeout member then passes that handle to NativeMethods until Close
 * releases it. Defining CODE_ANALYSIS here keeps the SuppressMessage attributes, which are
 * conditional on that symbol, in the compiled metadata.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Renrozo
{
    /// <summary>
    /// This class provides an interface to the USB Bulk device using the dll UsbBulk.dll
    /// The Objects  declared instance of the class save the method of the class based on the index of the device,assigned by the UsbBulk.dll.
    /// The index is of the <see cref="UsbBulkDevice"/> type and it is used to implement all the methods of this class.
    /// </summary>
    /// <example>
    /// <code>
    /// using System;
    /// using System.Text;
    /// using System.Collections.Generic;
    /// using System.Text;
    /// using Renrozo.USBBULK;
    /// using System.Diagnostics;
    /// using System.IO;
    /// using System.IO.Ports;
    /// using System.Threading;
    /// namespace Renrozo
    /// {
    /// class Program
    /// {
    /// static void Main(string[] args)
    /// {
    /// UsbBulkDevice Dev;
    /// Dev = new UsbBulkDevice();
    /// int SizeOfBuffer = 40; //arbitary value
    /// byte[] WriteData = new byte[SizeOfBuffer];
    /// byte[] ReadData = new byte[SizeOfBuffer];
    /// //Open the first device
    /// Dev.Open(0);
    /// //I/O Example Assume this Dev is a self-loopback device ex: HID-to-GPIO bridge
    /// Dev.Write(WriteData,SizeOfBuffer); //Blocking Write of SizeOfBuffer
    /// Dev.Read(ReadData,SizeOfBuffer); //Blocking Read of SizeOfBuffer
    /// //Close the device
    /// Dev.Close();
    /// }
    /// }
    /// }
    /// </code>
    /// </example>
    [ComVisible(true)]
    public class UsbBulkDevice : IDisposable
    {
        /// <summary>
        /// Holds the delegate handed to NativeMethods.Init for the lifetime of the type. Native
        /// code keeps only a function pointer, and the garbage collector cannot see that pointer,
        /// so without this static reference the delegate could be collected while native code still
        /// calls it.
        /// </summary>
        private static readonly UsbBulkNotificationFunc _OnDeviceNotification;
        /// <summary>
        /// Upper bound for device indices: Open rejects any id of this value or more, so the
        /// accepted range is 0 to 255. The same value also sets the capacity of the name and
        /// compile-date buffers.
        /// </summary>
        public const int MaxNumDevices = 256;
        /// <summary>
        /// A vendor/product pair as stored in the managed allowed-device list. It is a value type,
        /// so List.Contains and List.Remove match entries by comparing both fields.
        /// </summary>
        struct UsbIdList
        {
            /// <summary>
            /// Stores the IDs already narrowed to 16 bits by the callers. AddAllowedDeviceItem and
            /// RemoveAllowedDeviceItem cast before constructing, so 0x1_0483 arrives here as
            /// 0x0483.
            /// </summary>
            public UsbIdList(UInt16 vendorId, UInt16 productId)
            {
                VendorId = vendorId;
                ProductId = productId;
            }
            public UInt16 VendorId;
            public UInt16 ProductId;
        }
        /// <summary>
        /// Pairs a device index with the instance that subscribed to OnRemove. The notification
        /// callback searches these pairs by index to find which instances to notify when that index
        /// is removed.
        /// </summary>
        struct DeviceInstances
        {
            /// <summary>
            /// Value-type equality compares both fields, and the instance field compares by
            /// reference because the class does not override Equals. A new pair built from the same
            /// index and object therefore matches an existing one, and that is how Remove finds it.
            /// </summary>
            public DeviceInstances(int DeviceIndex, UsbBulkDevice DevInstance)
            {
                deviceIndex = DeviceIndex;
                Instance = DevInstance;
            }
            public int deviceIndex;
            public UsbBulkDevice Instance;
        }

        /// <summary>
        /// Groups the process-wide tables that all instances share. These are presence flags and
        /// open counts indexed by device index, the allowed ID list, and the OnRemove subscription
        /// pairs.
        /// </summary>
        struct UsbBulkDeviceInstance
        {
            /// <summary>
            /// Set and cleared only by the notification callback. Nothing here sets a flag from
            /// enumeration, so only indices reported as Added since startup read as present.
            /// </summary>
            public bool[] DeviceIdPresent;
            /// <summary>
            /// Open increments and Close decrements the count for an index, so several instances
            /// opened on the same index add up here.
            /// </summary>
            public int[] OpenCnt;
            public List<UsbIdList> AllowedDeviceList;
            public List<DeviceInstances> ObjInstances;
        }

        /// <summary>
        /// A struct held in a static field. Member access through the field itself touches the
        /// shared tables directly and does not work on a copy.
        /// </summary>
        private static UsbBulkDeviceInstance Inst;
        /// <summary>
        /// Serialises the increment and decrement of DeviceCount in the notification callback. No
        /// other shared table is guarded by it.
        /// </summary>
        private static Object LockObject;
        /// <summary>
        /// Set to 1 only after the static constructor has finished every step of its setup.
        /// </summary>
        private static int IsInited;
        /// <summary>
        /// Output buffer for GetDriverCompileDate, with its Capacity passed as the length limit.
        /// </summary>
        private static StringBuilder _DriverCompileDate;
        /// <summary>
        /// Maps each instance object to its OnRemove delegate. The instance itself is the key, so
        /// each object has one combined handler chain.
        /// </summary>
        private static EventHandlerList Events;

        /// <summary>
        /// Native notification entry point. It updates the count and presence flag for the index,
        /// raises the static event with a null sender, and on removal raises OnRemove for every
        /// instance registered under that index.
        /// </summary>
        private static void _OnDevNotification(IntPtr context, UInt32 deviceIndex, UsbBulkDeviceEvent eventOccurred)
        {
            // For an arrival, the count is raised under the lock before the presence flag is set.
            // The flag write itself happens outside the lock.
            if (UsbBulkDeviceEvent.Added == eventOccurred)
            {
                bool lockTaken = false;
                try
                {
                    // The ref lockTaken form of Monitor.Enter sets the flag only once the lock is
                    // held. The finally block therefore exits only a lock that was really taken,
                    // even if an exception interrupts the enter.
                    Monitor.Enter(LockObject, ref lockTaken);
                    DeviceCount++;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
                // deviceIndex comes from native code as a UInt32 and is used as the array index as
                // is. An index beyond the table length makes the array access throw inside the
                // callback.
                Inst.DeviceIdPresent[deviceIndex] = true;
            }
            else if (UsbBulkDeviceEvent.Removed == eventOccurred)
            {
                // For a removal, the presence flag is cleared first and the count lowered after.
                // This is the reverse of the arrival order.
                Inst.DeviceIdPresent[deviceIndex] = false;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(LockObject, ref lockTaken);
                    // Keeps the count from going below zero. If a removal arrives for a device
                    // that was never counted, for example with DeviceCount at 0, the count stays
                    // 0.
                    if (DeviceCount > 0)
                        DeviceCount--;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(LockObject);
                }
            }
            // The event arguments carry the index narrowed to int, and the event kind as the
            // native side reported it.
            UsbBulkDeviceEventArgs e = new UsbBulkDeviceEventArgs((int)deviceIndex, eventOccurred);
            // Copies the delegate field to a local before the null test. A concurrent unsubscribe
            // then cannot turn the field to null between the test and the call.
            EventHandler<UsbBulkDeviceEventArgs> handler = OnDeviceNotificationEx;
            if (null != handler)
                handler(null, e);
            // OnRemove runs only after the static event has been raised, and only for removals.
            // Arrivals never reach per-instance handlers.
            if (UsbBulkDeviceEvent.Removed == eventOccurred)
            {
                //Fire the OnRemove event for each device instance
                List<DeviceInstances> L = Inst.ObjInstances.FindAll(d =>
                {
                    // Matches on the index that was current when the instance subscribed. An
                    // instance that subscribed before Open stored index -1, so it never matches a
                    // real removal.
                    if (d.deviceIndex == deviceIndex)
                        return true;
                    return false;
                }
                );
                // Works on the snapshot that FindAll returned. A handler that unsubscribes and so
                // edits ObjInstances does not disturb this loop.
                foreach (DeviceInstances d in L)
                {
                    // Looks up the combined handler stored under the instance key. An instance
                    // with no handler left yields null and is skipped.
                    EventHandler e1 = (EventHandler)Events[d.Instance];
                    if (e1 != null)
                        e1(d.Instance, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Wraps the static callback method in the delegate type that NativeMethods.Init expects.
        /// The static constructor stores the result in _OnDeviceNotification.
        /// </summary>
        private static UsbBulkNotificationFunc _GetCallBack()
        {
            UsbBulkNotificationFunc OnDeviceNotification = new UsbBulkNotificationFunc(_OnDevNotification);
            return OnDeviceNotification;
        }


        /// <summary>
        /// Gets the total number of USB devices
        /// </summary>
        /// <value>The DLL initializes the total number of device in static context so that accessing
        /// this property doesn't require creating an instance of the UsbBulkDevice object
        /// </value>
        /// <returns>A 32 bit int which gives the count</returns>
        public static Int32 DeviceCount { get; private set; }


        /// <summary>
        /// Gets the Driver version 
        /// This property gets the version of the installed driver.
        /// </summary>
        /// <returns>A read only static property no instance required to be created</returns>
        public static int DriverVersion
        {
            // Queried from the native library on every read; nothing is cached, and the unsigned
            // result is cast to int.
            get { return (int)NativeMethods.GetDriverVersion(); }
        }

        /// <summary>
        /// Gets the DLL version
        /// </summary>
        /// <value>
        /// This property provides the version of the native DLL.
        /// </value>        
        public static int DllVersion
        {
            // Like DriverVersion, read fresh from the native library each time and cast to int.
            get { return (int)NativeMethods.GetVersion(); }
        }

        /// <summary>
        /// Gets the compile date of the Driver used in the planform
        /// This method returns the date on which the driver used has been compiled.
        /// </summary>
        /// <value>The compile date</value>
        /// <returns>Null if does not occur</returns>
        public static string DriverCompileDate { get; private set; }

        /// <summary>
        /// Backing delegate for OnDeviceNotification. The custom accessors replace it atomically,
        /// and the callback reads it once into a local before invoking it.
        /// </summary>
        private static EventHandler<UsbBulkDeviceEventArgs> OnDeviceNotificationEx;

        /// <summary>
        /// Event whenever a device notification occurs
        /// </summary>
        /// <returns>Returns two arguments as <see cref="UsbBulkDeviceEventArgs"/></returns>
        /// <seealso cref="UsbBulkDeviceEventArgs"/>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Collections.Generic;
        /// using System.Diagnostics;
        /// using Renrozo.USBBULK;
        /// 
        /// namespace UsbClient
        /// {
        ///     class ClassObject 
        ///     {
        ///         static void Main(string[] args)
        ///         {
        ///             //Start Event
        ///             Classobject.OnDeviceNotification += FirstFunc;
        ///             Classobject.OnDeviceNotification += SecondFunc;
        ///             Classobject.OnDeviceNotification += ThirdFunc;
        ///             //Remove event if A is unplugged and added back to the USB bus
        ///             Classobject.OnDeviceNotification -= FirstFunc; 
        ///         }
        ///         public static void FirstFunc(object sender, UsbBulkDeviceEventArgs e)
        ///         {
        ///             Console.WriteLine("FirstFunc");
        ///             Console.WriteLine("DeviceId {0} , Event {1} ", e.deviceIndex, e.eventOccurred);
        ///         }
        /// 
        ///         public static void SecondFunc(object sender, UsbBulkDeviceEventArgs e)
        ///         {
        ///             Console.WriteLine("SecondFunc");
        ///             Console.WriteLine("DeviceId {0} , Event {1} ", e.deviceIndex, e.eventOccurred);
        ///         }
        /// 
        ///         public static void ThirdFunc(object sender, UsbBulkDeviceEventArgs e)
        ///         {
        ///             Console.WriteLine("ThirdFunc");
        ///             Console.WriteLine("DeviceId {0} , Event {1} ", e.deviceIndex, e.eventOccurred);
        ///         }
        ///     }
        /// }
        /// </code>
        /// </example>
        public static event EventHandler<UsbBulkDeviceEventArgs> OnDeviceNotification
        {
            // Lock-free subscribe. The loop builds a combined delegate from a snapshot and
            // installs it with CompareExchange only if the field still holds that snapshot. If it
            // does not, the loop retries with the value CompareExchange returned. For example, a
            // thread that reads A while another thread installs A+B gets A+B back and retries, so
            // neither subscription is lost.
            add
            {
                EventHandler<UsbBulkDeviceEventArgs> handler = OnDeviceNotificationEx;
                EventHandler<UsbBulkDeviceEventArgs> newHandler;
                do
                {
                    newHandler = handler;
                    // Delegate.Combine returns a new delegate and leaves the snapshot unchanged. A
                    // retry can therefore rebuild from whatever value is current.
                    EventHandler<UsbBulkDeviceEventArgs> addHandler = (EventHandler<UsbBulkDeviceEventArgs>)Delegate.Combine(newHandler, value);
                    handler = Interlocked.CompareExchange<EventHandler<UsbBulkDeviceEventArgs>>(ref OnDeviceNotificationEx, addHandler, newHandler);
                }
                while ((object)handler != (object)newHandler);
            }
            // Lock-free unsubscribe, using the same compare-and-retry loop as add. Delegate.Remove
            // drops the last occurrence of the handler, and when the last one goes the field
            // becomes null.
            remove
            {
                EventHandler<UsbBulkDeviceEventArgs> handler = OnDeviceNotificationEx;
                EventHandler<UsbBulkDeviceEventArgs> newHandler;
                do
                {
                    newHandler = handler;
                    EventHandler<UsbBulkDeviceEventArgs> removeHandler = (EventHandler<UsbBulkDeviceEventArgs>)Delegate.Remove(newHandler, value);
                    handler = Interlocked.CompareExchange<EventHandler<UsbBulkDeviceEventArgs>>(ref OnDeviceNotificationEx, removeHandler, newHandler);
                }
                while ((object)handler != (object)newHandler);
            }

        }
        /// <summary>
        /// Cached value that ReadTimeout returns. It starts at 0 and changes only through the
        /// setter; it is never read back from the native side.
        /// </summary>
        private Int32 _ReadTimeout;

        private Int32 _WriteTimeout;

        /// <summary>
        /// Created by the first Open with a capacity of MaxNumDevices. VendorName fills it once on
        /// demand, so reading that property needs an earlier Open.
        /// </summary>
        private StringBuilder _VendorName;

        private StringBuilder _ProductName;

        /// <summary>
        /// Filled on the first Open with up to 255 bytes of the configuration descriptor. Open
        /// throws if the native call reports failure.
        /// </summary>
        private Byte[] ConfigDescriptor;

        /// <summary>
        /// Native handle for the open device. Zero means there is no handle: Open sets it, while
        /// Close and Dispose reset it to 0.
        /// </summary>
        private Int32 hDevice;

        /// <summary>
        /// Serial number read on the first Open into a buffer of capacity 255. ToString returns it
        /// while the device is open.
        /// </summary>
        private StringBuilder SerialNo;

        /// <summary>
        /// Set after the first successful Open and never cleared. Later reopens skip reading the
        /// serial number, descriptor and IDs and keep the cached values.
        /// </summary>
        private Boolean Initialized;

        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once, whether the call comes from Dispose or
        /// from the finalizer.
        /// </summary>
        private Boolean Disposed;

        /// <summary>
        /// Written by the ReadMode setter. The getters still query the native mode, so this field
        /// only feeds the value the setter passes to SetMode.
        /// </summary>
        private UsbBulkMode _ReadMode;

        private UsbBulkMode _WriteMode;

        /// <summary>
        /// Per-index counter stored in the shared table, not in the instance. It indexes by
        /// deviceId, so it is only meaningful once Open has set a valid index.
        /// </summary>
        private Int32 OpenCnt
        {
            get
            {
                return Inst.OpenCnt[deviceId];
            }
            set
            {
                Inst.OpenCnt[deviceId] = value;
            }
        }

        /// <summary>
        /// Releases the resources used by this UsbBulkDevice object.
        /// </summary>
        /// <param name="Disposing"></param> 
        protected virtual void Dispose(bool Disposing)
        {
            // The guard makes a second Dispose, or a finalizer run after Dispose, do nothing.
            if (!Disposed)
            {
                // Close does nothing if the device is not open, so disposing an unopened instance
                // only marks it disposed.
                Close();
                hDevice = 0;
                Disposed = true;
                // Removes one matching index/instance pair, if any, from the OnRemove list. The
                // match uses the deviceId current at disposal.
                Inst.ObjInstances.Remove(new DeviceInstances(deviceId, this));
            }
        }
        /// <summary>
        /// Returns the Maximum Transfer size of the usb device which can read.
        /// </summary>
        /// <value>The max transfer size of read.</value>
        public int ReadMaxTransferSize
        {
            // Queried from the native side through the current handle each time. The unsigned
            // result is cast to int.
            get { return (int)NativeMethods.GetReadMaxTransferSize(hDevice); }
        }

        /// <summary>
        /// Gets the max transfer size of USB write.
        /// </summary>
        /// <value>The max transfer size.</value>
        public int WriteMaxTransferSize
        {
            get { return (int)NativeMethods.GetWriteMaxTransferSize(hDevice); }
        }

        /// <summary>
        /// Gets or sets the max transfer size of the USB device which can read.
        /// </summary>
        /// <value>The max transfer size of read.</value>
        public int ReadMaxTransferSizeDown
        {
            // Reads back the configured value from the native side through the current handle; no
            // local copy is kept.
            get { return (int)NativeMethods.GetReadMaxTransferSizeDown(hDevice); }
            set
            {
                // A negative value wraps when cast to uint, so -1 is passed as 4294967295. A
                // native result of 0 is treated as failure and becomes an exception.
                if (NativeMethods.SetReadMaxTransferSizeDown(hDevice, (uint)value) == 0)
                {
                    throw new RenrozoException("ReadMaxTransferSizeDown could not be set");
                }
            }
        }

        /// <summary>
        /// Gets or sets the max transfer size of USB write.
        /// </summary>
        /// <value>The max transfer size.</value>
        public int WriteMaxTransferSizeDown
        {
            get { return (int)NativeMethods.GetWriteMaxTransferSizeDown(hDevice); }
            set
            {
                // Same rule as the read setter: the value is cast to uint, and a native return of
                // 0 raises the library exception.
                if (NativeMethods.SetWriteMaxTransferSizeDown(hDevice, (uint)value) == 0)
                {
                    throw new RenrozoException("WriteMaxTransferSizeDown could not be set");
                }
            }
        }

        /// <summary>
        /// Gets or Sets Read timeout.
        /// </summary>
        /// <value>The read timeout in milliseconds.</value>
        public int ReadTimeout
        {
            get
            {
                return _ReadTimeout;
            }
            set
            {
                // The native call comes first and its result is not checked. The cached value is
                // updated either way, so the getter reports the last value assigned.
                NativeMethods.SetReadTimeout(hDevice, value);
                _ReadTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets the write timeout.
        /// </summary>
        /// <value>The write timeout in milliseconds.</value>
        public int WriteTimeout
        {
            get
            {
                return _WriteTimeout;
            }
            set
            {
                // The order is the reverse of ReadTimeout, cache before the native call, and the
                // native result is again ignored. The getter returns the cached value.
                _WriteTimeout = value;
                NativeMethods.SetWriteTimeout(hDevice, value);
            }
        }


        /// <summary>
        /// Obtains the system tick value when the device was enumerated. Or zero if not supported
        /// </summary>
        /// <returns>TimeStamp value</returns>
        public long DeviceEnumeratedAtTickCount
        {
            // Passed through from the native side unchanged, as a long.
            get { return NativeMethods.GetEnumTickCount(hDevice); }
        }

        /// <summary>
        /// Obtains the vendor string
        /// </summary>
        /// <returns>A string containing the vendor name</returns>
        public string VendorName
        {
            get
            {
                // Lazy fetch: the native query runs only while the buffer is still empty. After a
                // successful fetch the text is reused without calling native code again.
                if (_VendorName.Length <= 0)
                {
                    // A native return of 0 gives null, and because the buffer stays empty the next
                    // read tries again.
                    if (NativeMethods.GetVendorName(hDevice, _VendorName, (UInt32)_VendorName.Capacity) == 0)
                        return null;
                }
                return _VendorName.ToString();
            }
        }
        /// <summary>
        /// Obtains the product name
        /// </summary>
        /// <returns>A string containing the product name</returns>
        public string ProductName
        {
            get
            {
                // Same lazy scheme as VendorName. The name is fetched once into a buffer created
                // by the first Open, and a failed fetch returns null and is retried on the next
                // read.
                if (_ProductName.Length <= 0)
                {
                    if (NativeMethods.GetProductName(hDevice, _ProductName, (UInt32)_ProductName.Capacity) == 0)
                        return null;
                }
                return _ProductName.ToString();
            }
        }
        /// <summary>
        /// The flag is set true when the device is opened and reset when the device is closed
        /// </summary>
        /// <value>
        /// The description provides 
        /// whether the device is open or not.
        /// During accessing of the device all the properties that are related to the device buffer like
        /// ReadMaxTransferSize etc are valid after the device is opened. This property can be accessed 
        /// directly to let the client know the state of the device and access the proerties that the device
        /// supports
        /// </value>
        /// <example>
        /// <code>
        /// using(UsbBulkDevice Dev = new UsbBulkDevice())
        /// {
        ///     Dev.Open(id);
        ///     string s = Dev.IsOpened?"The device is open":"The device is closed";//The result will be that the device is open
        ///     Console.WriteLine(s);
        ///     Dev.Close();
        ///     s = Dev.IsOpened?"The device is open":"The device is closed";//The result will be that the device is closed
        ///     Console.WriteLine(s);
        /// }
        /// </code>
        /// </example>
        public bool IsOpened { get; private set; }

        /// <summary>
        /// Gets the device identifier.
        /// </summary>
        /// <value>The index or the location of the device.</value>
        public int deviceId { get; private set; }

        /// <summary>
        /// The read mode of the device.
        /// </summary>
        /// <value>
        /// USBBULK_MODE_BIT_DEFAULT or USBBULK_MODE_BIT_ALLOW_SHORT_READ
        /// </value>
        /// <remarks>
        /// If the mode is set to default then a read on the buffer is blocking.
        /// </remarks>
        public UsbBulkMode ReadMode
        {
            get
            {
                // Bit 0 (0x1) of the native mode word is the short-read flag. For example, a mode
                // word of 3 reports ALLOW_SHORT_READ here.
                if ((NativeMethods.GetMode(hDevice) & 0x1) == 1)
                {
                    return UsbBulkMode.USBBULK_MODE_BIT_ALLOW_SHORT_READ;
                }
                else
                    return UsbBulkMode.USBBULK_MODE_BIT_DEFAULT;
            }
            set
            {
                // Any value other than ALLOW_SHORT_READ, including ALLOW_SHORT_WRITE, is stored as
                // DEFAULT and clears the read bit.
                if (value == UsbBulkMode.USBBULK_MODE_BIT_ALLOW_SHORT_READ)
                    _ReadMode = value;
                else
                    _ReadMode = UsbBulkMode.USBBULK_MODE_BIT_DEFAULT;
                // The new read bit is combined with the write bit read back through the WriteMode
                // getter. With short writes on (2) and ALLOW_SHORT_READ requested (1), SetMode
                // receives 3, so the write setting is kept.
                NativeMethods.SetMode(hDevice, (UInt32)_ReadMode | (UInt32)WriteMode);
            }
        }

        /// <summary>
        /// The write mode of the device.
        /// </summary>
        /// <value>
        /// USBBULK_MODE_BIT_DEFAULT or USBBULK_MODE_BIT_ALLOW_SHORT_WRITE
        /// </value>
        /// <remarks>
        /// If the mode is set to default then a write on the buffer is blocking.
        /// </remarks>
        public UsbBulkMode WriteMode
        {
            get
            {
                // Bit 1 (0x2) of the native mode word is the short-write flag. A mode word of 1
                // reports DEFAULT here.
                if ((NativeMethods.GetMode(hDevice) & 0x2) == 2)
                {
                    return UsbBulkMode.USBBULK_MODE_BIT_ALLOW_SHORT_WRITE;
                }
                else
                    return UsbBulkMode.USBBULK_MODE_BIT_DEFAULT;
            }
            set
            {
                // Anything other than ALLOW_SHORT_WRITE, including ALLOW_SHORT_READ, is stored as
                // DEFAULT and clears the write bit.
                if (value == UsbBulkMode.USBBULK_MODE_BIT_ALLOW_SHORT_WRITE)
                    _WriteMode = value;
                else
                    _WriteMode = UsbBulkMode.USBBULK_MODE_BIT_DEFAULT;
                // Mirror of the ReadMode setter. The current read bit is queried from the native
                // side and combined with the new write bit, so setting DEFAULT with short reads on
                // sends 1.
                NativeMethods.SetMode(hDevice, (UInt32)ReadMode | (UInt32)_WriteMode);
            }
        }

        ///<summary>
        ///Gets the product id.
        ///</summary>
        ///<value>
        ///The ProductID for a USB device is assigned by the vendor.
        ///</value>
        public Int32 ProductId { get; private set; }

        /// <summary>
        /// Gets the vendor id.
        /// </summary>
        /// <value>
        /// Gets the Vendor Id. USB implementers forum assign the VendorId.
        /// USB vendors obtains the valid vendor ID from here.
        /// </value>
        public Int32 VendorId { get; private set; }

        /// <summary>
        /// Gets the interface number of the device
        /// </summary>
        /// <value>The interface No</value>
        public byte InterfaceNo { get; private set; }
        /// <summary>
        /// Destructor for Memory Management
        /// </summary>
        ~UsbBulkDevice()
        {
            // The finalizer path runs the same cleanup as Dispose, including Close on a still-open
            // device.
            Dispose(false);
        }
        /// <summary>
        /// Constructor for the class which falls here when the default constructor is called.
        /// </summary>
        public UsbBulkDevice()
        {
            // A new instance is unbound: deviceId -1 marks no index, and it stays closed until
            // Open is given one.
            IsOpened = false;
            deviceId = -1;
        }

        /// <summary>
        /// Constructor for the class which opens the device with the given index.
        /// </summary>
        /// <param name="id">Index of the device which the object represents</param>
        public UsbBulkDevice(int id) : this()
        {
            // Chains to the default constructor first, so deviceId starts at -1 before Open(id)
            // assigns it. Any exception from Open propagates out of the constructor.
            Open(id);
        }

        /// <summary>
        /// Returns a new <see cref="string"/> that represents the current <see cref="UsbBulkDevice"/> object.
        /// </summary>
        /// <returns>The serial number if the device is open, an empty string otherwise</returns>
        public override string ToString()
        {
            // Returns the serial number cached by the first Open, and an empty string while
            // closed.
            if (IsOpened)
                return SerialNo.ToString();
            return "";
        }

        /// <summary>
        /// Resets the pipe of the USB device
        /// </summary>
        /// <returns></returns>
        public int ResetPipe()
        {
            // Returns the native result unchanged. Unlike Read and Write, there is no IsOpened
            // check, so the call uses whatever handle is current, 0 when closed.
            return NativeMethods.ResetPipe(hDevice);
        }

        /// <summary>
        /// Resets the USB device
        /// </summary>
        /// <returns></returns>
        public int ResetDevice()
        {
            // Passes the native result straight back, with no open check and no exception on
            // failure.
            return NativeMethods.ResetDevice(hDevice);
        }

        /// <summary>
        /// Flushes the RX queue from the device
        /// </summary>
        public int FlushRx()
        {
            // Forwards to the native flush using the current handle and returns its result as is.
            return NativeMethods.FlushRx(hDevice);
        }

        /// <summary>
        /// Cancels the read process 
        /// </summary>        
        public void CancelRead()
        {
            // Forwards the cancel to the native side using the current handle. Any native result
            // is discarded.
            NativeMethods.CancelRead(hDevice);
        }

        /// <summary>
        /// Writes data to and reads data from the USB device.
        /// </summary>
        /// <param name="writeData">Pointer to the data to write</param>
        /// <param name="bytesToWrite">The Data length.</param>
        /// <param name="readData">Pointer to place where to read data</param>
        /// <param name="bytesToRead">Length of data to read.</param>
        /// <returns><c>int</c>Returns the total number of bytes read.</returns>
        public int ReadWrite(IntPtr writeData, int bytesToWrite, IntPtr readData, int bytesToRead)
        {
            // Same native call and argument order as WriteRead. The write buffer goes first and
            // then the read buffer, and there is no open check.
            return NativeMethods.WriteRead(hDevice, writeData, bytesToWrite, readData, bytesToRead);
        }

        /// <summary>
        /// Writes data to and reads data from the USB device.
        /// </summary>
        /// <param name="writeData">The buffer containing the data to write</param>
        /// <param name="bytesToWrite">The Data length.</param>
        /// <param name="readData">The buffer in which to read</param>
        /// <param name="bytesToRead">Length of data to read.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        public int ReadWrite(byte[] writeData, int bytesToWrite, byte[] readData, int bytesToRead)
        {
            // Array form of the combined transfer. The counts are passed as given and are not
            // compared with the array lengths.
            return NativeMethods.WriteRead(hDevice, writeData, bytesToWrite, readData, bytesToRead);
        }

        /// <summary>
        /// Writes the whole write buffer to and reads up to the length of the read buffer from the USB device.
        /// </summary>
        /// <param name="writeData">The buffer containing the data to write</param>
        /// <param name="readData">The buffer in which to read</param>
        /// <returns>Returns the total number of bytes read.</returns>
        public int ReadWrite(byte[] writeData, byte[] readData)
        {
            // Uses each array's full length as its count, for example 8 bytes written and up to 64
            // read for 8- and 64-byte arrays. A null array throws before any native call.
            return NativeMethods.WriteRead(hDevice, writeData, writeData.Length, readData, readData.Length);
        }

        /// <summary>
        /// Writes data to and reads data from the USB device.
        /// </summary>
        /// <param name="writeData">Pointer to the data to write</param>
        /// <param name="bytesToWrite">The Data length.</param>
        /// <param name="readData">Pointer to place where to read data</param>
        /// <param name="bytesToRead">Length of data to read.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        public int WriteRead(IntPtr writeData, int bytesToWrite, IntPtr readData, int bytesToRead)
        {
            // Pointer form of the combined transfer, with the same native call as ReadWrite. The
            // pointer targets must stay valid for the whole call.
            return NativeMethods.WriteRead(hDevice, writeData, bytesToWrite, readData, bytesToRead);
        }

        /// <summary>
        /// Writes data to and reads data from the USB device.
        /// </summary>
        /// <param name="writeData">The buffer containing the data to write</param>
        /// <param name="bytesToWrite">The Data length.</param>
        /// <param name="readData">The buffer in which to read</param>
        /// <param name="bytesToRead">Length of data to read.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        public int WriteRead(byte[] writeData, int bytesToWrite, byte[] readData, int bytesToRead)
        {
            // Array form with explicit counts. The result is the native byte count and is not
            // checked for errors here.
            return NativeMethods.WriteRead(hDevice, writeData, bytesToWrite, readData, bytesToRead);
        }

        /// <summary>
        /// Writes the whole write buffer to and reads up to the length of the read buffer from the USB device.
        /// </summary>
        /// <param name="writeData">The buffer containing the data to write</param>
        /// <param name="readData">The buffer in which to read</param>
        /// <returns>Returns the total number of bytes read.</returns>
        public int WriteRead(byte[] writeData, byte[] readData)
        {
            // Whole-array form that derives both counts from Length, matching the two-array
            // ReadWrite.
            return NativeMethods.WriteRead(hDevice, writeData, writeData.Length, readData, readData.Length);
        }

        /// <summary>
        /// Determines whether [is device id present] [the specified id].
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>Returns true if the device is found</returns>
        [ComVisible(false)]
        public static bool IsDeviceIdPresent(int id)
        {
            // Reports only what the notification callback has recorded. An id outside the table
            // bounds throws IndexOutOfRangeException.
            return Inst.DeviceIdPresent[id];
        }

        /// <summary>
        /// Sets the USB vendor and product ID.
        /// </summary>
        /// <param name="vendorId">The vendor id in hex.</param>
        /// <param name="productId">The product id in hex.</param>
        /// <exception cref="MethodAccessException">Always thrown, the method is obsolete</exception>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "vendorId")]
        [ComVisible(false)]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "productId")]
        public static void SetUsbId(int vendorId, int productId)
        {
            // Always throws, whatever the arguments. The allowed-ID list is maintained through
            // AddAllowedDeviceItem and RemoveAllowedDeviceItem instead.
            throw new MethodAccessException("This method is obsolete. Please use the method AddAllowedDeviceItem in order to add allow device id pairs");
        }

        /// <summary>
        /// Adds device item on whose VendorId and ProductId can be allowed to connect to the host
        /// on level usb driver
        /// </summary>
        /// <param name="vendorId">The vendor id. </param>
        /// <param name="productId">The product id.</param>
        [ComVisible(false)]
        public static void AddAllowedDeviceItem(int vendorId, int productId)
        {
            // Both IDs are cast to UInt16, which keeps the low 16 bits, so 0x1_0483 becomes 0x0483
            // before it is stored or sent.
            UsbIdList id = new UsbIdList((UInt16)vendorId, (UInt16)productId);
            // The managed list accepts duplicates, and adding the same pair twice stores two
            // entries.
            Inst.AllowedDeviceList.Add(id);
            // The managed list is updated before the native list, and the native call's result is
            // not checked.
            NativeMethods.AddAllowedDeviceItem((UInt16)vendorId, (UInt16)productId);
        }

        /// <summary>
        /// Removes the given vendorid and productid combination from the allowed device list.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        [ComVisible(false)]
        public static void RemoveAllowedDeviceItem(int vendorId, int productId)
        {
            UsbIdList id = new UsbIdList((UInt16)vendorId, (UInt16)productId);
            // List.Remove drops only the first matching entry. A pair added twice needs two
            // removals to leave the managed list.
            if (Inst.AllowedDeviceList.Contains(id))
                Inst.AllowedDeviceList.Remove(id);
            // The native removal runs whether or not the pair was found in the managed list.
            NativeMethods.RemoveAllowedDeviceItem((UInt16)vendorId, (UInt16)productId);
        }

        /// <summary>
        /// Gets the list of available device that are found and initialized.
        /// It shows the total number of devices found and not the opened devices.
        /// </summary>
        /// <returns>Returns the list of available device that are found and initialized</returns>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Collection.Generic;
        /// using System.Diagnostics;
        /// using Renrozo.USBBULK;
        /// namespace Renrozo
        /// {
        /// class Program
        /// {
        ///
        ///         static void Main(string[] args)
        ///         {
        ///             List&lt;int&gt; ActiveList;
        ///             ActiveList = UsbBulkDevice.GetAvailableDeviceList();
        ///             Console.WriteLine("*******\n The Available List is:");
        ///             foreach (int num in ActiveList)
        ///             {
        ///                 Console.WriteLine("{0}", num);
        ///             }
        ///         }
        ///     }
        /// }
        /// </code>
        /// </example>
        public static List<int> GetAvailableDeviceList()
        {
            // Builds a new list on each call, so callers can modify it freely.
            List<int> disp = new List<int>();
            // Scans every slot of the presence table in order, so the returned indices are always
            // ascending.
            for (int i = 0; i < Inst.DeviceIdPresent.Length; i++)
            {
                if (Inst.DeviceIdPresent[i] == true)
                {
                    disp.Add(i);
                }
            }
            return disp;
        }

        /// <summary>
        /// Gets the device info which returns the total details for the given index. If the retreival is a
        /// failure the device index is stated not to exist. Whereas the device index exists this method will return the details of the <see
        /// cref="UsbBulkDevInfo"/>
        /// </summary>
        /// <param name="index">The index of the usb device to get the information. <value>Integer</value></param>
        /// <returns>Returns the details of the USB device</returns>
        /// <seealso cref="UsbBulkDevInfo"/>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public static UsbBulkDevInfo GetDevInfo(int index)
        {
            // The Byte[] fields of a new struct are null. The native call fills them through the
            // ByValArray marshalling declared on UsbBulkDevInfo.
            UsbBulkDevInfo UsbdevInfo = new UsbBulkDevInfo();
            // Queries by index without opening the device. A native result of 0 is reported as a
            // missing index.
            if (NativeMethods.GetDevInfoByIdx(index, ref UsbdevInfo) == 0)
            {
                throw new RenrozoException(string.Format("Index {0} is not found", index));
            }

            return UsbdevInfo;
        }


        /// <summary>
        /// Reads the specified data.
        /// </summary>
        /// <param name="data">The buffer in which to read.</param>
        /// <param name="bytesToRead">Length of data to read.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception> <example> 
        /// Please refer to  <see cref="ReadWrite(byte[], int, byte[], int)"/>.
        /// </example>
        /// <seealso cref="Read(byte[])"/>
        /// <seealso cref="Read(System.IntPtr, int)"/>.
        public int Read(byte[] data, int bytesToRead)
        {
            // Every Read, ReadTimed, Write and WriteTimed overload starts with this check and
            // throws when no handle is open.
            if (IsOpened == false)
            {
                throw new RenrozoException("Read was called before Open()");
            }
            // A timeout argument of 0 is passed, the same value ReadTimed uses when its timeout is
            // left out.
            int Read = NativeMethods.Read(hDevice, data, bytesToRead, 0);
            // Negative native results are error codes. Zero and positive values are byte counts
            // and are returned as is.
            if (Read < 0)
            {
                // The code is negated into a Win32Exception and kept as the inner exception. A
                // return of -n gives Win32Exception(n).
                throw new RenrozoException(string.Format("Read failed, error code: {0}", Read),
                    new Win32Exception(Math.Abs(Read)));//Adding the win32 exception to the new exception gives better understanding of the win32 error
            }
            return Read;
        }
        /// <summary>
        /// Reads the specified data.
        /// </summary>
        /// <param name="data">The buffer in which to read.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Text;
        /// using System.Collections.Generic;
        /// using System.Text;
        /// using Renrozo.USBBULK;
        /// using System.Diagnostics;
        /// using System.IO;
        /// using System.IO.Ports;
        /// using System.Threading;
        /// namespace Renrozo
        /// {
        /// class Program
        /// {
        /// static void Main(string[] args)
        /// {
        /// UsbBulkDevice Dev;
        /// Dev = new UsbBulkDevice();
        /// int SizeOfBuffer = 40; //arbitary value
        /// byte[] WriteData = new byte[SizeOfBuffer];
        /// byte[] ReadData = new byte[SizeOfBuffer];
        /// //Open the first device
        /// Dev.Open(0);
        /// //I/O Example Assume this Dev is a self-loopback device ex: HID-to-GPIO bridge
        /// Dev.Write(WriteData,SizeOfBuffer); //Blocking Write of SizeOfBuffer
        /// Dev.Read(ReadData,SizeOfBuffer); //Blocking Read of SizeOfBuffer
        /// //Close the device
        /// Dev.Close();
        /// }
        /// }
        /// }
        /// </code>
        /// </example>
        ///<see cref="ReadTimed(byte[], int)"/>
        /// <seealso cref="Read(byte[], int)"/>
        /// <seealso cref="Read(System.IntPtr, int)"/>
        public int Read(byte[] data)
        {
            if (IsOpened == false)
            {
                // Names the calling method in the message, here Read, through reflection on the
                // current method.
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // Reads up to the array's full length. Negative native results are returned to the
            // caller, not thrown.
            return (NativeMethods.Read(hDevice, data, data.Length, 0));
        }

        /// <summary>
        /// Reads from the USB device.
        /// </summary>
        /// <param name="data">The buffer in which to read</param>
        /// <param name="timeOut">The time out in milliseconds.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Text;
        /// using System.Collections.Generic;
        /// using System.Text;
        /// using Renrozo.USBBULK;
        /// using System.Diagnostics;
        /// using System.IO;
        /// using System.IO.Ports;
        /// using System.Threading;
        /// namespace Renrozo
        /// {
        /// class Program
        /// {
        /// static void Main(string[] args)
        /// {
        /// UsbBulkDevice Dev;
        /// Dev = new UsbBulkDevice();
        /// int SizeOfBuffer = 40; //arbitary value
        /// byte[] WriteData = new byte[SizeOfBuffer];
        /// byte[] ReadData = new byte[SizeOfBuffer];
        /// //Open the first device
        /// Dev.Open(0);
        /// //I/O Example Assume this Dev is a self-loopback device ex: HID-to-GPIO bridge
        /// Dev.Write(WriteData,SizeOfBuffer); //Blocking Write of SizeOfBuffer
        /// Dev.Read(ReadData,SizeOfBuffer); //Blocking Read of SizeOfBuffer
        /// //Close the device
        /// Dev.Close();
        /// }
        /// }
        /// }
        /// </code>
        /// </example>
        public int ReadTimed(byte[] data, int timeOut = 0)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // The whole array is the read size and timeOut goes to the native call. With the
            // default of 0 this matches Read(byte[]).
            return (NativeMethods.Read(hDevice, data, data.Length, timeOut));
        }

        /// <summary>
        /// Reads the specified data.
        /// </summary>
        /// <param name="data">The buffer in which to read.</param>
        /// <param name="bytesToRead">Length of data to read.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception> <example> 
        /// Please refer to  <see cref="ReadWrite(byte[], int, byte[], int)"/> <seealso
        /// cref="Read(byte[], int)"/>
        /// </example>
        /// <seealso cref="Read(byte[])"/>.
        public int Read(IntPtr data, int bytesToRead)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // Pointer form with an explicit count. The native result is returned without the
            // negative check that Read(byte[], int) makes.
            return NativeMethods.Read(hDevice, data, bytesToRead, 0);
        }

        /// <summary>
        /// Reads from the USB device.
        /// </summary>
        /// <param name="data">Pointer to the data to read</param>
        /// <param name="bytesToRead">The number of bytes to be read</param>
        /// <param name="timeOut">The time out in milliseconds.</param>
        /// <returns>Returns the total number of bytes read.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        public int ReadTimed(IntPtr data, int bytesToRead, int timeOut = 0)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // The pointer must cover bytesToRead bytes, and timeOut is passed straight to the
            // native read.
            return (NativeMethods.Read(hDevice, data, bytesToRead, timeOut));
        }
        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The buffer containing the data to write.</param>
        /// <returns>Returns the number of bytes written.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example> 
        /// Please refer to  <see cref="ReadWrite(byte[], int, byte[], int)"/>
        /// <see cref="ReadWrite(System.IntPtr, int, System.IntPtr, int)"></see>
        /// </example>
        /// <seealso cref="Write(byte[], int)"/>
        public int Write([In] byte[] data)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // Writes the whole array and returns the native result unchanged, including any
            // negative value.
            return (NativeMethods.Write(hDevice, data, data.Length));
        }


        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The buffer containing the data to write.</param>
        /// <param name="bytesToWrite">Length of the buffer pointed to by data.</param>
        /// <returns>Returns the number of bytes Written.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Text;
        /// using System.Net;
        /// using System.Net.Sockets;
        /// using System.Runtime.InteropServices;
        /// using System.IO;
        /// using System.Diagnostics;
        /// namespace Renrozo.UsbBulk
        /// {
        ///     class ClassName
        ///     {
        ///         static void Main(string[] args)
        ///         {
        ///         //Object 
        ///         UsbBulkDevice Dev;
        ///         //Buffer size set locally
        ///         int SizeOfWriteBuffer = 40;
        ///         int SizeOfReadBuffer = 40;
        ///         //Writing Buffer
        ///         byte[] WriteBuffer = new byte[SizeOfWriteBuffer];
        ///         byte[] ReadBuffer = new byte[SizeOfReadBuffer];
        ///         //USB objct
        ///         Dev = new UsbBulkDevice();
        ///         //Open the device
        ///         Dev.Open(0);
        ///         //Write the data (blocking)
        ///         Dev.Write(WriteBuffer,SizeOfWriteBuffer);
        ///         //Read the data
        ///         Dev.Read(ReadBuffer,SizeOfReadBuffer);
        ///         //Close device
        ///         Dev.Close();
        ///         }   
        ///    }
        /// }
        /// </code>
        /// </example>
        public int Write([In] byte[] data, int bytesToWrite)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // The count is passed as given and is not compared with data.Length.
            return (NativeMethods.Write(hDevice, data, bytesToWrite));
        }

        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The buffer containing the data to write.</param>
        /// <param name="bytesToWrite">Length of the buffer pointed to by data.</param>
        /// <returns>Returns the number of bytes Written.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Text;
        /// using Renrozo.USBBULK;
        /// using System.Diagnostics;
        /// namespace Renrozo
        /// {
        ///     namespace UsbBulkDevice
        ///     {
        ///         class UsbBulkDeviceWriteIntPtrExample
        ///         {
        ///             static void Main(string[] args)
        ///             {
        ///                 UsbBulkDevice Dev;
        ///                 Dev = new UsbBulkDevice();
        ///                 Dev.Open(0);
        ///                 int SizeOfBuffer = 50; //arbitary value
        ///                 IntPtr WriteData = new IntPtr(SizeOfBuffer);
        ///                 string str = "Hello This is a test message";
        ///                 WriteData = Marshal.StringToBSTR(str);
        ///                 Dev.Write(WriteData,SizeOfBuffer);
        ///                 Dev.Close();
        ///             }
        ///         }
        ///     }
        /// }
        /// </code>
        /// </example>
        public int Write(IntPtr data, int bytesToWrite)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // Pointer form; the memory at data must hold bytesToWrite bytes for the length of the
            // call.
            return NativeMethods.Write(hDevice, data, bytesToWrite);
        }

        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The buffer containing the data to write.</param>
        /// <param name="timeOut">The time out in milliseconds.</param>
        /// <returns>Returns the number of bytes written.</returns>
        /// <example> 
        /// Please refer to  <see cref="ReadWrite(byte[], int, byte[], int)"/>
        /// </example>
        /// <seealso cref="Write(byte[], int)"/>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        public int WriteTimed([In] byte[] data, int timeOut)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // The byte count comes from data.Length, so a 40-byte array writes 40 bytes.
            return (NativeMethods.Write(hDevice, data, data.Length));
        }

        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The buffer containing the data to write.</param>
        /// <param name="bytesToWrite">Length of the buffer pointed to by data.</param>
        /// <param name="timeOut">The time out in milliseconds.</param>
        /// <returns>Returns the number of bytes</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example> 
        /// Please refer to  <see cref="ReadWrite(byte[], int, byte[], int)"/>
        /// </example>
        public int WriteTimed([In] byte[] data, int bytesToWrite, int timeOut)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // Uses the caller's count, like Write(byte[], int), and returns the native result.
            return (NativeMethods.Write(hDevice, data, bytesToWrite));
        }

        /// <summary>
        /// Writes the specified data.
        /// </summary>
        /// <param name="data">The buffer containing the data to write.</param>
        /// <param name="bytesToWrite">Length of the buffer pointed to by data.</param>
        /// <param name="timeOut">The time out in milliseconds.</param>
        /// <returns>Returns the number of bytes written.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example>
        /// Please refer to  <see cref="ReadWrite(byte[], int, byte[], int)"/>
        /// </example>
        public int WriteTimed(IntPtr data, int bytesToWrite, int timeOut)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // Pointer form taking the count from the caller, the same native call as Write(IntPtr,
            // int).
            return NativeMethods.Write(hDevice, data, bytesToWrite);
        }

        /// <summary>
        /// Sends the setup request.
        /// </summary>
        /// <param name="setupRequest">The setup request.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <param name="timeOut">The time out.</param>
        /// <returns>Returns the number of bytes transferred upon success, 0 otherwise</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        [CLSCompliant(false)]
        public int SendSetupReq(ref UsbBulkSetupRequest setupRequest, IntPtr buffer, ref UInt32 bufferSize, uint timeOut)
        {
            if (IsOpened == false)
            {
                throw new RenrozoException(string.Format("{0} was called before Open()", System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            // bufferSize is passed by reference, so the native call can report the size actually
            // transferred back through it.
            return (NativeMethods.SetupRequest(hDevice, ref setupRequest, buffer, ref bufferSize, timeOut));
        }

        /// <summary>
        /// Sends a setup request on the USB bus
        /// </summary>
        /// <param name="setupRequest">The setup request. The data of the setup request should be stored as BUS – small-endian.</param>
        /// <param name="buffer">A buffer where to write data to or obtain data of the setup request.</param>
        /// <param name="bufferSize">Number of bytes in buffer to write/read.</param>
        /// <param name="timeOut">Timeout specified in milliseconds.</param>
        /// <returns>Returns the number of bytes transferred upon success, 0 otherwise.</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        [CLSCompliant(false)]
        public int SendSetupReq(ref UsbBulkSetupRequest setupRequest, Byte[] buffer, ref UInt32 bufferSize, uint timeOut)
        {
            // Passes the address of the array's first element to the pointer overload, which makes
            // the open check.
            return SendSetupReq(ref setupRequest, System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(buffer, 0), ref bufferSize, timeOut);
        }

        /// <summary>
        /// Sends the setup req.
        /// </summary>
        /// <param name="bRequestType">Type of the b request.</param>
        /// <param name="bRequest">The b request.</param>
        /// <param name="wValue">The w value.</param>
        /// <param name="wIndex">Index of the w.</param>
        /// <param name="wLength">Length of the w.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <param name="timeOut">The time out.</param>
        /// <returns>Returns the number of bytes transferred upon success, 0 otherwise</returns>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        public int SendSetupReq(Byte bRequestType, Byte bRequest, int wValue, int wIndex, int wLength,
                                Byte[] buffer, ref Int32 bufferSize, int timeOut)
        {
            // Fills a setup packet from int arguments. The unsigned buffer size travels by
            // reference to the native call and is copied back into the caller's int afterwards.
            UsbBulkSetupRequest pSetupRequest;
            UInt32 BufferSize = (UInt32)bufferSize;
            int BytesTxed;
            pSetupRequest.bRequestType = bRequestType;
            pSetupRequest.bRequest = bRequest;
            // Unchecked narrowing keeps the low 16 bits, so a wValue of 0x1_0005 is sent as
            // 0x0005. wIndex and wLength are narrowed the same way.
            pSetupRequest.wValue = (UInt16)wValue;
            pSetupRequest.wIndex = (UInt16)wIndex;
            pSetupRequest.wLength = (UInt16)wLength;
            // Calls the pointer overload directly, so the open check there still applies.
            BytesTxed = SendSetupReq(ref pSetupRequest, System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(buffer, 0), ref BufferSize, (UInt32)timeOut);
            // Copies back whatever size the native side left in BufferSize, so the caller sees the
            // transferred length.
            bufferSize = (Int32)BufferSize;
            return (BytesTxed);
        }
        /// <summary>
        /// Releases all resources used by this UsbBulkDevice class.
        /// </summary>
        public void Dispose()
        {
            // Runs the shared cleanup with Disposing true, then stops the finalizer, because the
            // device is already closed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Opens a device of the given device index. Device must be open in order to use the methods read(), write()
        /// etc.
        /// </summary>
        /// <param name="id">The index of the device.</param>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        /// <example>
        /// <code> 
        /// using System;
        /// using System.Text;
        /// using Renrozo;
        /// using Renrozo.USB;
        /// namespace Renrozo.UsbBulk.Example
        /// {
        ///         class OpeningDevicesConnectedExample
        ///         {
        ///         static void Main(string[] args)
        ///         {
        ///         UsbBulkDevice Dev;
        ///         Dev = new UsbBulkDevice();
        ///         Dev.Open(ID); //ID is the device index
        ///         Console.WriteLine("The Serial No of the device is:","Dev.SerialNo");
        ///         int SizeOfBuffer;
        ///         SizeOfBuffer = 40; //arbitary size
        ///         byte[] WriteBuffer = new byte[SizeOfBuffer];
        ///         byte[] ReadBuffer = new byte[SizeOfBuffer];
        ///         Dev.Write(WriteBuffer,SizeOfBuffer);
        ///         Dev.Read(ReadBuffer,SizeOfBuffer);
        ///         Dev.Close();
        ///         }
        ///         }
        /// }
        /// </code>
        /// </example>
        /// <seealso cref="Open()"/>
        public void Open(int id)
        {
            // Only the upper bound is checked here. The library exception wraps an
            // IndexOutOfRangeException so callers can tell this case apart.
            if (id >= MaxNumDevices)
                throw new RenrozoException(string.Format("Id is out of range Allowed id are 0 - {0}", UsbBulkDevice.MaxNumDevices - 1),
                        new IndexOutOfRangeException());
            // The index is stored before Open() runs, because Open() and the OpenCnt property both
            // read deviceId.
            deviceId = id;
            Open();
        }

        /// <summary>
        /// Opens this instance. The value of the device Id should be set before calling open. Or use Open(Int32 id)
        /// </summary>
        /// <exception cref="RenrozoException">If failed, an exception is thrown</exception>
        public void Open()
        {
            // Calling Open while already open does nothing: it gets no second handle and leaves
            // the count unchanged.
            if (IsOpened == false)
            {
                // Gets a handle for deviceId cast to uint. A handle of 0 is the failure value
                // tested below.
                hDevice = NativeMethods.Open((uint)deviceId);
                if (Initialized == false)
                {
                    // The buffers are created before the handle check. If this Open throws,
                    // Initialized stays false and the next Open runs the whole block again.
                    SerialNo = new StringBuilder(255);
                    _VendorName = new StringBuilder(UsbBulkDevice.MaxNumDevices);
                    _ProductName = new StringBuilder(UsbBulkDevice.MaxNumDevices);

                    UsbBulkDevInfo UsbdevInfo = new UsbBulkDevInfo();

                    ConfigDescriptor = new byte[255];
                    // On the first open, an index with no device yields handle 0 and is reported
                    // as an exception.
                    if (hDevice == 0)
                    {
                        string exceptionMessage = string.Format(CultureInfo.CurrentCulture, "Invalid id used, {0} does not exist", deviceId);
                        throw new RenrozoException(exceptionMessage);
                    }
                    // The serial number must be read successfully on the first open; a native 0
                    // aborts Open with an exception.
                    if (NativeMethods.GetSN(hDevice, SerialNo, (UInt32)SerialNo.Capacity) == 0)
                    {
                        throw new RenrozoException("The serial number could not be retrieved");
                    }
                    // The descriptor is read after the serial number, and a failure here also
                    // aborts the first open.
                    if (NativeMethods.GetConfigDescriptor(hDevice, ConfigDescriptor, ConfigDescriptor.Length) == 0)
                    {
                        throw new RenrozoException("The config descriptor could not retrieved");
                    }
                    // The result of this call is not checked. The product ID, vendor ID and
                    // interface number are copied from whatever the struct then holds.
                    NativeMethods.GetDevInfo(hDevice, ref UsbdevInfo);
                    ProductId = UsbdevInfo.ProductId;
                    VendorId = UsbdevInfo.VendorId;
                    InterfaceNo = UsbdevInfo.InterfaceNo;
                    Initialized = true;
                }
                // Raises the shared count for this index before the instance is marked open.
                OpenCnt = OpenCnt + 1;
                IsOpened = true;
            }

        }

        /// <summary>
        /// Closes the device.
        /// </summary>
        public void Close()
        {
            // A closed or never-opened instance passes through without touching the native side or
            // the count.
            if (IsOpened)
            {
                // Releases the native handle first; then the open flag and the shared count are
                // updated.
                NativeMethods.Close(hDevice);
                IsOpened = false;
                OpenCnt = OpenCnt - 1;
                // Zeroing the handle makes later handle-based calls on this instance use 0 and not
                // a released handle.
                hDevice = 0; // dummy value, set when open
            }
        }

        /// <summary>
        /// The event is called whenever the device is removed from the host system.
        /// </summary>
        /// <seealso cref="OnDeviceNotification"/>
        /// <example>
        /// <code>
        /// using System;
        /// using System.Text;
        /// using System.Diagnostics;
        /// using Renrozo.USBBULK;
        /// 
        /// namespace UsbClient
        /// {
        ///     class ClassObject 
        ///     {
        ///         static void Main(string[] args)
        ///         {
        ///             // Add Event
        ///             UsbBulkDevice Dev = new UsbBulkDevice();
        ///             Dev.Open(ID); //ID is the device index
        ///             Dev.OnRemove += MyFunction;
        ///             Dev.Close();
        ///         }
        ///         public static void MyFunction(object sender, EventArgs e)
        ///         {
        ///             Console.WriteLine("Called Event");
        ///         }
        ///     }
        /// }
        /// </code>
        /// </example>
        public event EventHandler OnRemove
        {
            // Each subscription registers the current deviceId. Subscribing after Open ensures the
            // pair carries the real index that removal notifications are matched against.
            add
            {
                Inst.ObjInstances.Add(new DeviceInstances(deviceId, this));
                // Adds the handler to the chain stored under this instance's key, which the
                // notification callback looks up.
                Events.AddHandler(this, value);
            }
            remove
            {
                // Removes the first pair matching the current deviceId and this instance. If the
                // index changed since subscribing, no pair matches and the original pair stays
                // listed.
                Inst.ObjInstances.Remove(new DeviceInstances(deviceId, this));
                Events.RemoveHandler(this, value);
            }
        }

        /// <summary>
        /// Type initialiser: it runs once, before the first use of any member, and sets up all the
        /// static state that the instances and the callback rely on.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Target = "IntrospectionTargetMember")]
        static UsbBulkDevice()
        {
            // Created outside the guard, so the handler table exists even though the remaining
            // setup is conditional.
            Events = new System.ComponentModel.EventHandlerList();
            if (IsInited == 0)
            {
                // The callback delegate is created and kept in the static field before it is
                // handed to the native library.
                _OnDeviceNotification = _GetCallBack();
                _DriverCompileDate = new StringBuilder(UsbBulkDevice.MaxNumDevices);
                Inst = new UsbBulkDeviceInstance();
                Inst.DeviceIdPresent = new bool[UsbBulkDevice.MaxNumDevices - 1];
                Inst.OpenCnt = new int[UsbBulkDevice.MaxNumDevices - 1];
                Inst.AllowedDeviceList = new List<UsbIdList>();
                Inst.ObjInstances = new List<DeviceInstances>();
                LockObject = new object();
                // The count starts at 0 and rises only through Added notifications.
                DeviceCount = 0;
                //Init static varaiables.
                for (int i = 0; i < Inst.OpenCnt.Length; i++)
                {
                    // Writes the same zero and false values that new arrays already hold, so every
                    // slot starts closed and absent.
                    Inst.OpenCnt[i] = 0;
                    Inst.DeviceIdPresent[i] = false;
                }
                // Registered only after the tables, list and lock are allocated, so a notification
                // arriving at any point after this call finds them ready. The context argument is
                // IntPtr.Zero, and the callback does not read it.
                NativeMethods.Init(_OnDeviceNotification, IntPtr.Zero);
                // A native result other than 0 means the buffer holds the compile date. A result
                // of 0 leaves DriverCompileDate null.
                if (NativeMethods.GetDriverCompileDate(_DriverCompileDate, (UInt32)_DriverCompileDate.Capacity) != 0)
                {
                    DriverCompileDate = _DriverCompileDate.ToString();
                }
                else
                {
                    DriverCompileDate = null;
                }
                // Set last, after registration and the compile-date query have both returned.
                IsInited = 1;
            }
        }
        /// <summary>
        /// Gets the serial number of the USB device with the given index.
        /// </summary>
        /// <param name="id">The index of the device.</param>
        /// <returns>The serial number as a string.</returns>
        [ComVisible(false)]
        public static string GetSerialNo(int id)
        {
            // Opens a separate handle by index just for this query, without changing any instance
            // or the shared open counts.
            int hDevice = NativeMethods.Open((uint)id);
            StringBuilder sn = new StringBuilder(255);
            // The handle is closed only inside the success branch, after the serial number was
            // read.
            if (NativeMethods.GetSN(hDevice, sn, (UInt32)sn.Capacity) != 0)
            {
                NativeMethods.Close(hDevice);
            }
            // Returns the text held by the 255-capacity buffer, which is empty unless the native
            // call wrote into it.
            return sn.ToString();
        }
    }
    /// <summary>
    /// Provides the details about the USB bulk device selected. All the parameters are exposed to
    /// the client using a structure
    /// </summary>
    [CLSCompliant(false)]
    public struct UsbBulkDevInfo
    {
        /// <summary>
        /// Vendor Id of the device selected
        /// Gets the Vendor Id. USB implementers forum assign the VendorId.
        /// USB vendors obtains the valid vendor ID from here.
        /// </summary>
        public UInt16 VendorId;
        /// <summary>
        /// Product Id of the device selected
        /// </summary>
        ///<value>
        ///The ProductID for a USB device is assigned by the vendor.
        ///</value>
        public UInt16 ProductId;
        /// <summary>
        /// The unique serial string for the device connected
        /// </summary>
        /// <value>The serial number</value>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public Byte[] acSN;
        /// <summary>
        /// The name of the product connected
        /// </summary>
        /// <value>The product name </value>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public Byte[] acDevName;
        /// <summary>
        /// The interface no 
        /// </summary>
        public Byte InterfaceNo;
    }

    /// <summary>
    /// Defines the device notification events.
    /// </summary>
    public enum UsbBulkDeviceEvent
    {

        /// <summary>
        /// Device is added
        /// </summary>
        Added = 0x00,
        /// <summary>
        /// Device is removed
        /// </summary>
        Removed = 0x01,

    };

    ///<summary>
    /// Defines possible modes for the UsbBulkDevice device buffer.
    /// By default the mode will be USBBULK_MODE_BIT_DEFAULT
    /// </summary>
    public enum UsbBulkMode
    {
        /// <summary>
        /// Default mode, read and write are blocking
        /// </summary>
        USBBULK_MODE_BIT_DEFAULT = 0x00,
        /// <summary>
        /// Allows short reads
        /// </summary>
        USBBULK_MODE_BIT_ALLOW_SHORT_READ = 0x01,
        /// <summary>
        /// Allows short writes
        /// </summary>       
        USBBULK_MODE_BIT_ALLOW_SHORT_WRITE = 0x02,
    }

    ///<summary>
    ///This structure is used in order to send a setup request to the unlying Operating System. Under Windows, the native Windows setup packet is used.
    /// <param name ="bRequestType">The bRequestType field tells whether the transfer is IN or OUT, who is in charge of processing it, and whether the request is standard, class-defined or vendor-defined. Please, refer to the USB 2.0 reference sheet for more information about these flags and values.</param>
    /// <param name ="bRequest">The bRequest field tells what functionality the host is trying to perform through this particular setup request transfer. For example, the value 5 tells the device to accept a newly assigned address in the wValue field.</param>
    /// <param name ="wValue">The wValue field varies according to request; it can be used to pass a parameter to the device, specific to the request.</param>
    /// <param name ="wIndex">The wIndex field is generally used to pass an index or offset in requests that require them, such as requests that access other requests.</param>
    /// <param name ="wLength">The wLength field tells the number of bytes in the data field of the request. For example, when performing a Get Descriptor request, wLength tells how many bytes to return. If the request has a data stage OUT, wLength tells how many bytes to transfer. In requests in which the data stage is IN, wLength is the maximum number of bytes to transfer.</param>
    ///</summary>
    [CLSCompliant(false)]
    [StructLayout(LayoutKind.Sequential, Size = 8, Pack = 1)]
    public struct UsbBulkSetupRequest
    {
        /// <summary>
        /// bRequestType tells whether the transfer is IN or OUT, who is in charge of 
        /// processing it, and whether the request is standard, class-defined or vendor-defined.
        /// </summary>
        public Byte bRequestType;
        /// <summary>
        /// Tells what functionality the host is trying 
        /// to perform through this particular setup request transfer
        /// </summary>
        public Byte bRequest;
        /// <summary>
        /// Varies according to request;it can be used to pass a parameter to the device, specific to the request
        /// </summary>
        public UInt16 wValue;
        /// <summary>
        /// Generally used to pass an index or offset in requests that require them, such as requests that access other requests.
        /// </summary>
        public UInt16 wIndex;
        /// <summary>
        /// Tells the number of bytes in the data field of the request.
        /// </summary>
        public UInt16 wLength;
    }
    //Delegate for Registering device notification callbacks
    internal delegate void UsbBulkNotificationFunc(System.IntPtr context, UInt32 deviceIndex, UsbBulkDeviceEvent eventOccurred);
}
