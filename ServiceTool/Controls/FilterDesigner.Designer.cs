using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ServiceTool.Controls
{
    public partial class FilterDesigner : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel basePanel;

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterDesigner));
            this.basePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // basePanel
            // 
            this.basePanel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.basePanel, "basePanel");
            this.basePanel.Name = "basePanel";
            // 
            // FilterDesigner
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.basePanel);
            this.Name = "FilterDesigner";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
