/*
 * Stores and loads an object as XML of a given type, optionally wrapped in GZip. Only
 * FileCompression.GZip selects the compressed path; None and its aliases XML, Deflate and NONE all
 * mean plain XML. Open and Save must be given the same type and compression for a file to
 * round-trip.
 */
using System;
using System.IO;
using System.Xml;
using Advanced.FileProcessing;
using System.IO.Compression;
using System.Xml.Serialization;

namespace Advanced.FileProcessing.ServiceTool
{
    public class FileServiceServiceTool : IFileService
    {
        public Object Open(string filename, Type type, FileCompression compression)
        {
            Object obj = null;
            XmlSerializer serializer = new XmlSerializer(type);
            // Opening a missing file throws here, unlike the NCF service, which returns null.
            FileStream file_stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            if (compression == FileCompression.GZip)
            {
                obj = Decompress(file_stream, serializer);
            }
            else 
            {
                XmlTextReader reader = new XmlTextReader(file_stream);
                // Clearing the resolver stops the reader from fetching external resources such as
                // a referenced DTD.
                reader.XmlResolver = null;
                obj = serializer.Deserialize(reader);
            }
            file_stream.Close();
            return obj;
        }

        public void Save(string filename, Type type, FileCompression compression, Object obj)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            if (compression == FileCompression.GZip)
            {
                // FileMode.Create replaces any existing file, so a shorter save leaves no old
                // bytes behind.
                FileStream file_stream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                Compress(file_stream, serializer, obj);
                file_stream.Close();
            }
            else
            {
                // A StreamWriter built from a path alone overwrites an existing file.
                TextWriter writer = new StreamWriter(filename);
                serializer.Serialize(writer, obj);
                writer.Close();
            }
        }

        private void Compress(FileStream file_stream, XmlSerializer serializer, Object obj)
        {
            // With leaveOpen false, disposing the GZip stream also closes file_stream, and the
            // compressed data is flushed to it first.
            using (GZipStream destination_file = new GZipStream(file_stream, CompressionMode.Compress, false))
            {
                serializer.Serialize(destination_file, obj);
                destination_file.Close();
            }
        }

        private Object Decompress(FileStream file_stream, XmlSerializer serializer)
        {
            Object obj = null;
            // This constructor also closes file_stream when the GZip stream is disposed.
            using (Stream app_site_stream = new GZipStream(file_stream, CompressionMode.Decompress))
            {
                obj = serializer.Deserialize(app_site_stream);
                app_site_stream.Close();
            }
            return obj;
        }
    }
}
