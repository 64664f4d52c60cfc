/*
 * Saves a small object through FileServices and reads it back, once for each compression. The XML
 * case must leave the element text readable in the file, and the GZip case must not.
 */
using System.IO;
using Advanced.FileProcessing;
using Advanced.FileProcessing.ServiceTool;
using Xunit;

namespace ServiceTool.Tests
{
    public class FileServicesTests
    {
        public class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Theory]
        [InlineData(FileCompression.XML)]
        [InlineData(FileCompression.GZip)]
        public void AnObjectIsWrittenAndReadBack(FileCompression compression)
        {
            string file = Path.GetTempFileName();
            FileServices services = new FileServices(new FileServiceServiceTool());
            services.Save(file, typeof(Sample), compression, new Sample { Name = "Site A", Count = 3 });

            // The gzip output does not contain the element text as plain text, so plain must be
            // true exactly when the compression is not GZip.
            bool plain = File.ReadAllText(file).Contains("<Name>Site A</Name>");
            Assert.Equal(compression != FileCompression.GZip, plain);
            Sample read = (Sample)services.Open(file, typeof(Sample), compression);
            Assert.Equal("Site A", read.Name);
            Assert.Equal(3, read.Count);
            File.Delete(file);
        }
    }
}
