using System;
using System.Reflection;

// The program keeps process-wide state (XPO's default session, the registry, the support data),
// so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceTool.Tests
{
    /// <summary>
    /// The program reads its support files (.ssf) from beside its exe. Under the test host the exe
    /// is the host's: the files the build puts beside the tests are copied beside it, and the
    /// support data, which may have been read before, is read again from them.
    /// </summary>
    public static class SupportFiles
    {
        private static bool loaded;

        public static void Load()
        {
            lock (typeof(SupportFiles))
            {
                if (!loaded)
                {
                    string host = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                    foreach (string file in System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.ssf"))
                    {
                        System.IO.File.Copy(file, System.IO.Path.Combine(host, System.IO.Path.GetFileName(file)), true);
                    }
                    if (Advanced.Data.Data.Measurements.Count == 0)
                    {
                        Type data = typeof(Advanced.Data.Data);
                        data.GetField("applicationPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, host);
                        foreach (string loader in new[] { "LoadMeasurements", "LoadBaseMeasurements", "LoadVisibleStates" })
                        {
                            data.GetMethod(loader, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                        }
                    }
                    loaded = true;
                }
            }
        }
    }

    /// <summary>
    /// Mono's WinForms synchronization context posts every completion to one control, made on the
    /// first thread that used WinForms; xunit may run a later test class on another thread, which
    /// would then never see its background work complete. Adopt makes that control anew on the
    /// calling thread.
    /// </summary>
    public static class UiThread
    {
        public static void Adopt()
        {
            System.Windows.Forms.Control control = new System.Windows.Forms.Control();
            IntPtr handle = control.Handle;
            typeof(System.Windows.Forms.WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, control);
        }
    }
}
