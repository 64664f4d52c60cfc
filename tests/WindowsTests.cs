/*
 * Checks two pieces of window state. A Layout's size, location and window state are written to an
 * XML file and read back. A recent-files list keeps its order and its limit in the registry, and
 * drops files that no longer exist when it is read again. Each test cleans up the temporary folder
 * and registry key it creates.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Advanced.Layout;
using Advanced.Windows.Mruf;
using Advanced.Windows.Registry;
using Xunit;

namespace ServiceTool.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void LayoutIsSavedAndLoadedBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The test creates neither the folder nor its Store subfolder; Save gets the path as
            // it is, and the final Delete removes both.
            string file = Path.Combine(folder, "Store", "main.xml");
            Layout layout = new Layout();
            layout.Size = new Size(800, 600);
            layout.Location = new Point(10, 20);
            layout.WindowState = FormWindowState.Maximized;
            layout.Save(file);

            Layout loaded = Layout.Load(file);
            Assert.Equal(new Size(800, 600), loaded.Size);
            Assert.Equal(new Point(10, 20), loaded.Location);
            Assert.Equal(FormWindowState.Maximized, loaded.WindowState);
            // Loading a file that does not exist gives null.
            Assert.Null(Layout.Load(Path.Combine(folder, "missing.xml")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RecentFilesKeepOrderAndLimitAndDropMissingFiles()
        {
            string key = "ServiceToolTests\\" + Path.GetRandomFileName();
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string[] files = new string[4];
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = Path.Combine(folder, "site" + i + ".sif");
                File.WriteAllText(files[i], "");
            }
            RegistryServices registry = new RegistryServices();
            registry.CreateSubKey(key);

            MrufList list = new MrufList("", registry, 3);
            foreach (string file in files)
            {
                list.InsertItem(file);
            }
            // With a limit of 3, inserting files 0 to 3 leaves 3, 2, 1 (newest first, 0 dropped);
            // inserting 2 again moves it to the front without adding a fourth entry.
            list.InsertItem(files[2]);
            Assert.Equal(new[] { files[2], files[3], files[1] }, list.Items);
            Assert.Null(registry.GetValue("MRUF3"));

            File.Delete(files[3]);
            MrufList reread = new MrufList("", registry, 3);
            // Once file 3 is deleted, a list read back from the registry keeps 2 and 1, and the
            // remaining entries move up one registry slot.
            Assert.Equal(new[] { files[2], files[1] }, reread.Items);
            Assert.Equal(files[1], registry.GetValue("MRUF1"));
            Assert.Null(registry.GetValue("MRUF2"));

            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key);
            Directory.Delete(folder, true);
        }
    }
}
