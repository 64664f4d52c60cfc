/*
 * Persists a form's window state, size and location as XML. Save writes this instance's public
 * properties to a file, creating its folder first, and Load reads them back, returning null when
 * the file is absent or unreadable.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace Advanced.Layout
{
    [Serializable]
    public class Layout
    {
        private FormWindowState windowState;
        private Size size;
        /// <summary>
        /// This field has no public property, so XmlSerializer neither writes nor restores it.
        /// </summary>
        private Size minimumSize;
        private Point location;

        public Size Size { get { return size; } set { size = value; } }
        public Point Location { get { return location; } set { location = value; } }
        public FormWindowState WindowState { get { return windowState; } set { windowState = value; } }


        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build the instance during
        /// Load.
        /// </summary>
        public Layout() { }

        public void Save(string fileName)
        {
            // make directory if it doesn't already exist
            string directory = Path.GetDirectoryName(fileName);
            // A bare file name yields an empty directory, so nothing is created and the file lands
            // in the current directory.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            XmlSerializer xmls = new XmlSerializer(typeof(Layout));
            // FileMode.Create truncates an existing file, so no leftover XML from a longer earlier
            // layout remains.
            FileStream fileStream =
               new FileStream(fileName, FileMode.Create,
                 FileAccess.ReadWrite, FileShare.ReadWrite);
            // Serialize object to file
            xmls.Serialize(fileStream, this);
            fileStream.Close();
        }

        public static Layout Load(string fileName)
        {
            Layout h = null;
            if (File.Exists(fileName))
            {
                // Any read or parse failure is swallowed and leaves h null, so callers must handle
                // null as well as a missing file.
                try
                {
                    // Read in layout from file
                    XmlSerializer xmls = new XmlSerializer(typeof(Layout));
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // Deserialize blob
                        h = (Layout)xmls.Deserialize(fileStream);
                        fileStream.Close();
                    }
                }
                catch { }
            }
            return h;
        }
    }
}
