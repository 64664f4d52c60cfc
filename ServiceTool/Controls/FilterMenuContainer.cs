/*
 * A panel whose OnKeyDown forwards each key press through its own KeyDown event, which hides the
 * inherited one; FilterPopupMenu listens to it for arrow-key navigation.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServiceTool.Controls
{
	/// <summary>
	/// Summary description for FilterMenuContainer.
	/// </summary>
	public class FilterMenuContainer : PanelControl
	{
        public event KeyEventHandler KeyDown;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
            base.OnKeyDown(e);
        }
    }
}
