/*
 * Passes Open and Save straight to the IFileService given at construction, so callers choose the
 * NCF or XML service once and then use the same calls for either.
 */
using System;

namespace Advanced.FileProcessing
{
    public class FileServices
    {
        private IFileService fileService;
        public FileServices(IFileService fileService)
        {
            this.fileService = fileService;
        }

        public Object Open(string filename, Type type, FileCompression compression)
        {
            return fileService.Open(filename, type, compression);
        }
        public void Save(string filename, Type type, FileCompression compression, Object obj)
        {
            fileService.Save(filename, type, compression, obj);
        }
    }
}
