namespace ServiceTool.Controls
{
    public partial class HistoryPanel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel titlePanel;
        private System.Windows.Forms.Label historyCaption;
        private System.Windows.Forms.Panel gridPanel;
        private DevExpress.XtraGrid.GridControl historyGrid;
        private DevExpress.XtraGrid.Views.Layout.LayoutView historyLayoutView;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.titlePanel = new System.Windows.Forms.Panel();
            this.historyCaption = new System.Windows.Forms.Label();
            this.gridPanel = new System.Windows.Forms.Panel();
            this.historyGrid = new DevExpress.XtraGrid.GridControl();
            this.historyLayoutView = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this.titlePanel.SuspendLayout();
            this.gridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.historyLayoutView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            this.SuspendLayout();
            // 
            // titlePanel
            // 
            this.titlePanel.Controls.Add(this.historyCaption);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Location = new System.Drawing.Point(0, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(235, 27);
            this.titlePanel.TabIndex = 0;
            // 
            // historyCaption
            // 
            this.historyCaption.AutoSize = true;
            this.historyCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.historyCaption.Location = new System.Drawing.Point(13, 7);
            this.historyCaption.Name = "historyCaption";
            this.historyCaption.Size = new System.Drawing.Size(41, 13);
            this.historyCaption.TabIndex = 0;
            this.historyCaption.Text = "label1";
            // 
            // gridPanel
            // 
            this.gridPanel.AutoSize = true;
            this.gridPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gridPanel.Controls.Add(this.historyGrid);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 27);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(235, 246);
            this.gridPanel.TabIndex = 1;
            // 
            // historyGrid
            // 
            this.historyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyGrid.Location = new System.Drawing.Point(0, 0);
            this.historyGrid.MainView = this.historyLayoutView;
            this.historyGrid.Name = "historyGrid";
            this.historyGrid.Size = new System.Drawing.Size(235, 246);
            this.historyGrid.TabIndex = 0;
            this.historyGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.historyLayoutView});
            // 
            // historyLayoutView
            // 
            this.historyLayoutView.GridControl = this.historyGrid;
            this.historyLayoutView.Name = "historyLayoutView";
            this.historyLayoutView.TemplateCard = this.layoutViewCard1;
            // 
            // layoutViewCard1
            // 
            this.layoutViewCard1.CustomizationFormText = "layoutViewCard1";
            this.layoutViewCard1.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.Name = "layoutViewCard1";
            this.layoutViewCard1.Text = "layoutViewCard1";
            // 
            // HistoryPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.gridPanel);
            this.Controls.Add(this.titlePanel);
            this.MinimumSize = new System.Drawing.Size(235, 273);
            this.Name = "HistoryPanel";
            this.Size = new System.Drawing.Size(235, 273);
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.gridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.historyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.historyLayoutView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
