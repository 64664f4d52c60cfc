using System;

namespace Advanced.FileProcessing
{
    /// <summary>
    /// File format strategy used through FileServices; type is the root type for serializers that
    /// need it.
    /// </summary>
    public interface IFileService
    {
        Object Open(string filename, Type type, FileCompression compression);
        void Save(string filename, Type type, FileCompression compression, Object obj);
    }

    public enum FileCompression
    {
        None,
        GZip,
        NONE = None,
        XML = None,
        // The support files read as Deflate are the ones the services read as XML.
        Deflate = None
    };
}
