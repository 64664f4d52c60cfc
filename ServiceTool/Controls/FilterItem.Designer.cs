namespace ServiceTool.Controls
{
    partial class FilterItem
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.basePanel = new System.Windows.Forms.Panel();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.numberSpinner = new System.Windows.Forms.NumericUpDown();
            this.operatorsComboBox = new System.Windows.Forms.ComboBox();
            this.itemsList = new System.Windows.Forms.CheckedListBox();
            this.basePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // basePanel
            // 
            this.basePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.basePanel.Controls.Add(this.comboBox1);
            this.basePanel.Controls.Add(this.numberSpinner);
            this.basePanel.Controls.Add(this.operatorsComboBox);
            this.basePanel.Controls.Add(this.itemsList);
            this.basePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.basePanel.Location = new System.Drawing.Point(0, 0);
            this.basePanel.Name = "basePanel";
            this.basePanel.Size = new System.Drawing.Size(187, 172);
            this.basePanel.TabIndex = 0;
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(16, 141);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 21);
            this.comboBox1.TabIndex = 3;
            this.comboBox1.Visible = false;
            // 
            // numberSpinner
            // 
            this.numberSpinner.Location = new System.Drawing.Point(16, 115);
            this.numberSpinner.Name = "numberSpinner";
            this.numberSpinner.Size = new System.Drawing.Size(79, 20);
            this.numberSpinner.TabIndex = 2;
            // 
            // operatorsComboBox
            // 
            this.operatorsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operatorsComboBox.FormattingEnabled = true;
            this.operatorsComboBox.Location = new System.Drawing.Point(16, 88);
            this.operatorsComboBox.Name = "operatorsComboBox";
            this.operatorsComboBox.Size = new System.Drawing.Size(159, 21);
            this.operatorsComboBox.TabIndex = 1;
            // 
            // itemsList
            // 
            this.itemsList.CheckOnClick = true;
            this.itemsList.FormattingEnabled = true;
            this.itemsList.Location = new System.Drawing.Point(32, 3);
            this.itemsList.Name = "itemsList";
            this.itemsList.Size = new System.Drawing.Size(120, 79);
            this.itemsList.TabIndex = 0;
            this.itemsList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.itemsList_ItemCheck);
            // 
            // FilterItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.basePanel);
            this.Name = "FilterItem";
            this.Size = new System.Drawing.Size(187, 172);
            this.basePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numberSpinner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel basePanel;
        private System.Windows.Forms.ComboBox operatorsComboBox;
        private System.Windows.Forms.CheckedListBox itemsList;
        private System.Windows.Forms.NumericUpDown numberSpinner;
        private System.Windows.Forms.ComboBox comboBox1;


    }
}
