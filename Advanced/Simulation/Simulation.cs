/*
 * Holds a plain file-load result record (file name, cancelled and success flags) and an internal
 * Simulation class whose constructor does nothing.
 */
using Advanced.Communication;
using Advanced.Data;
using Advanced.Domain;
using Advanced.FileProcessing;
using Advanced.Simulation.Site;
using ServiceTool.DataAccess;
using ServiceTool.Domain;
using DevExpress.Xpo;

namespace Advanced.Simulation
{
    public class FileLoadedEventArgs
    {
        public string FileName { get; set; }

        public bool Cancelled { get; set; }

        public bool Success { get; set; }
    }

    class Simulation
    {

        public Simulation()
        {
        }
    }
}
