using System;
using System.Reflection;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The program reads its support files (.ssf) from beside its exe. Under the test host the exe
    /// is the host's, so the support data is pointed at the files the build puts beside the tests.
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
                    Type data = typeof(Advanced.Data.Data);
                    data.GetField("applicationPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, AppDomain.CurrentDomain.BaseDirectory);
                    foreach (string loader in new[] { "LoadMeasurements", "LoadBaseMeasurements", "LoadVisibleStates" })
                    {
                        data.GetMethod(loader, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    }
                    loaded = true;
                }
            }
        }
    }
}
