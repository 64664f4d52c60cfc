/*
 * Represents a Sites row with an id, a name and Dirty and Empty flags, plus in-memory lists of
 * Node and Zone objects that have no DBColumn mapping. Both constructors set the id to -1 and
 * Empty to true. Add and Remove change only the node list, while zones are reached through the
 * Zones property.
 */
using System.Collections.Generic;

using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Sites", "dbo")]
    public class Site
    {
        public Site()
        {
            // Field initialisers run before the constructor body, so the list already exists and
            // is empty here.
            nodes.Clear();
            site_name = "";
            site_id = -1;
            empty = true;
        }
        public Site(string name)
        {
            nodes.Clear();
            site_name = name;
            site_id = -1;
            empty = true;
        } 

        #region Properties        
        private List<Node> nodes = new List<Node>();
        private List<Zone> zones = new List<Zone>();
        private int site_id; 
        private string site_name;
        private bool empty;
        private bool dirty;

        [DBColumn("SiteId", SqlDbType.Int, true, true, false)]
        public int SiteId
        {
            get { return site_id; }
            set { site_id = value; }
        }        
        [DBColumn("Name", SqlDbType.NText, true)]
        public string Name
        {
            get { return site_name; }
            set { site_name = value; }
        }        
        [DBColumn("Dirty", SqlDbType.Bit, true)]
        public bool Dirty
        {
            get { return dirty; }
            set { dirty = value; }
        }
        [DBColumn("Empty", SqlDbType.Bit, true)]
        public bool Empty
        {
            get { return empty; }
            set { empty = value; }
        }
        public List<Node> Nodes
        {
            get { return nodes; }
            // Once the list is replaced, later Add and Remove calls work on the new list, which is
            // shared with whoever supplied it.
            set { nodes = value; }
        }
        public List<Zone> Zones
        {
            get { return zones; }
            set { zones = value; }
        }
        

        #endregion Properties
        #region Methods

        public void Add(Node node)
        {
            nodes.Add(node);
        }
        public void Remove(Node node)
        {
            // List.Remove drops only the first equal entry and does nothing if the node is absent.
            nodes.Remove(node);
        }

        #endregion Methods
    }
}
