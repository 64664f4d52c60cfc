/*
 * Delegate reporting download progress to listeners as an integer percent.
 */
namespace Advanced.Communication.Service
{
    public delegate void DownloadProgressEventHandler(int percent);
}
