/*
 * Pairs a selection id with a selection value as a plain two-property holder; it has no
 * DomainObject attribute, so TOHelper.GetDomainTypeFromTO returns null for it.
 */
using ServiceTool.TransferObjects;

namespace ServiceTool.TransferObjects
{
    public class SelectionTO
    {
        private int selection_id;
        private int selection_value;

        public int SelectionId
        {
            get
            {
                return selection_id;
            }

            set
            {
                selection_id = value;
            }
        }

        public int SelectionValue
        {
            get
            {
                return selection_value;
            }

            set
            {
                selection_value = value;
            }
        }
    }
}
