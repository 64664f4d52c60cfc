/*
 * Pairs a node kind (group, logic or condition) with its popup edits; the list is made once per
 * instance, and the property only reads it while its contents stay changeable.
 */
using DevExpress.XtraEditors;
using System.Collections.Generic;


namespace ServiceTool.Controls
{
    public class FilterNode
    {
        public List<PopupContainerEdit> Items
        {
            get { return items; }
        }
        public enum FilterNodeType
        {
            GroupNode = 0,
            LogicNode = 1,
            ConditionNode = 2
        }
        private FilterNodeType node_type;
        public FilterNodeType NodeType
        {
            set { node_type = value; }
            get { return node_type; }
        }
        private List<PopupContainerEdit> items = new List<PopupContainerEdit>();
    }
}
