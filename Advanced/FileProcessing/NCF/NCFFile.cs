using System;
using System.Collections.Generic;

namespace Advanced.FileProcessing.NCF
{
    /// <summary>
    ///  A model for the NCF File
    /// </summary>
    public class NCFFile
    {
        #region Properties

        /// <summary>
        /// The name of the file
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// A list of nodes in the file
        /// </summary>
        public List<FileNode> Nodes { get; set; }

        /// <summary>
        /// A list of zones in the file
        /// </summary>
        public List<FileZone> Zones { get; set; }

        #endregion
        #region Constructors

        /// <summary>
        /// The lists are always created, so a file without SiteNode or ZoneDetails records still
        /// gives empty lists, never null.
        /// </summary>
        public NCFFile()
        {
            this.Name = "";
            this.Nodes = new List<FileNode>();
            this.Zones = new List<FileZone>();
        }

        /// <summary>
        /// Same as the default constructor but keeps the given name.
        /// </summary>
        public NCFFile(string name)
        {
            this.Name = name;
            this.Nodes = new List<FileNode>();
            this.Zones = new List<FileZone>();
        }

        #endregion
    }
}
