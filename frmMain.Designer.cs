namespace PSVeeterPrototype
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tvContentTree = new System.Windows.Forms.TreeView();
            this.mnuTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteItemFromHarddiskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.picItem = new System.Windows.Forms.PictureBox();
            this.ilItem = new System.Windows.Forms.ImageList(this.components);
            this.lTitle = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblID = new System.Windows.Forms.Label();
            this.lID = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.lSize = new System.Windows.Forms.Label();
            this.btnCollapse = new System.Windows.Forms.Button();
            this.mnuTreeView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picItem)).BeginInit();
            this.SuspendLayout();
            // 
            // tvContentTree
            // 
            this.tvContentTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvContentTree.BackColor = System.Drawing.Color.Black;
            this.tvContentTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvContentTree.ContextMenuStrip = this.mnuTreeView;
            this.tvContentTree.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvContentTree.ForeColor = System.Drawing.Color.White;
            this.tvContentTree.FullRowSelect = true;
            this.tvContentTree.Location = new System.Drawing.Point(12, 12);
            this.tvContentTree.Name = "tvContentTree";
            this.tvContentTree.Size = new System.Drawing.Size(492, 288);
            this.tvContentTree.TabIndex = 1;
            this.tvContentTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvContentTree_AfterSelect);
            // 
            // mnuTreeView
            // 
            this.mnuTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteItemFromHarddiskToolStripMenuItem});
            this.mnuTreeView.Name = "mnuTreeView";
            this.mnuTreeView.Size = new System.Drawing.Size(214, 48);
            this.mnuTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTreeView_Opening);
            // 
            // deleteItemFromHarddiskToolStripMenuItem
            // 
            this.deleteItemFromHarddiskToolStripMenuItem.Name = "deleteItemFromHarddiskToolStripMenuItem";
            this.deleteItemFromHarddiskToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.deleteItemFromHarddiskToolStripMenuItem.Text = "Delete Item from Harddisk";
            this.deleteItemFromHarddiskToolStripMenuItem.Click += new System.EventHandler(this.deleteItemFromHarddiskToolStripMenuItem_Click);
            // 
            // picItem
            // 
            this.picItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picItem.Location = new System.Drawing.Point(513, 12);
            this.picItem.Name = "picItem";
            this.picItem.Size = new System.Drawing.Size(291, 159);
            this.picItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picItem.TabIndex = 2;
            this.picItem.TabStop = false;
            // 
            // ilItem
            // 
            this.ilItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilItem.ImageStream")));
            this.ilItem.TransparentColor = System.Drawing.Color.Transparent;
            this.ilItem.Images.SetKeyName(0, "Ques.png");
            this.ilItem.Images.SetKeyName(1, "PSV.png");
            this.ilItem.Images.SetKeyName(2, "PSP.png");
            this.ilItem.Images.SetKeyName(3, "PSN.png");
            // 
            // lTitle
            // 
            this.lTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lTitle.AutoSize = true;
            this.lTitle.BackColor = System.Drawing.Color.Black;
            this.lTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTitle.ForeColor = System.Drawing.Color.White;
            this.lTitle.Location = new System.Drawing.Point(515, 193);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(41, 16);
            this.lTitle.TabIndex = 3;
            this.lTitle.Text = "Title: ";
            this.lTitle.Visible = false;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.Black;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(554, 190);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(255, 23);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Visible = false;
            // 
            // lblID
            // 
            this.lblID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblID.BackColor = System.Drawing.Color.Black;
            this.lblID.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblID.ForeColor = System.Drawing.Color.White;
            this.lblID.Location = new System.Drawing.Point(554, 227);
            this.lblID.Name = "lblID";
            this.lblID.Size = new System.Drawing.Size(255, 23);
            this.lblID.TabIndex = 6;
            this.lblID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblID.Visible = false;
            // 
            // lID
            // 
            this.lID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lID.AutoSize = true;
            this.lID.BackColor = System.Drawing.Color.Black;
            this.lID.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lID.ForeColor = System.Drawing.Color.White;
            this.lID.Location = new System.Drawing.Point(515, 230);
            this.lID.Name = "lID";
            this.lID.Size = new System.Drawing.Size(28, 16);
            this.lID.TabIndex = 5;
            this.lID.Text = "ID: ";
            this.lID.Visible = false;
            // 
            // lblSize
            // 
            this.lblSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSize.BackColor = System.Drawing.Color.Black;
            this.lblSize.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSize.ForeColor = System.Drawing.Color.White;
            this.lblSize.Location = new System.Drawing.Point(554, 263);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(255, 23);
            this.lblSize.TabIndex = 8;
            this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSize.Visible = false;
            // 
            // lSize
            // 
            this.lSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lSize.AutoSize = true;
            this.lSize.BackColor = System.Drawing.Color.Black;
            this.lSize.Font = new System.Drawing.Font("Lucida Sans Unicode", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSize.ForeColor = System.Drawing.Color.White;
            this.lSize.Location = new System.Drawing.Point(515, 266);
            this.lSize.Name = "lSize";
            this.lSize.Size = new System.Drawing.Size(39, 16);
            this.lSize.TabIndex = 7;
            this.lSize.Text = "Size: ";
            this.lSize.Visible = false;
            // 
            // btnCollapse
            // 
            this.btnCollapse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCollapse.ForeColor = System.Drawing.Color.Black;
            this.btnCollapse.Location = new System.Drawing.Point(3, 2);
            this.btnCollapse.Name = "btnCollapse";
            this.btnCollapse.Size = new System.Drawing.Size(17, 16);
            this.btnCollapse.TabIndex = 9;
            this.btnCollapse.Text = "-";
            this.btnCollapse.UseVisualStyleBackColor = true;
            this.btnCollapse.Click += new System.EventHandler(this.btnCollapse_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(816, 312);
            this.Controls.Add(this.btnCollapse);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.lSize);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.lID);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lTitle);
            this.Controls.Add(this.picItem);
            this.Controls.Add(this.tvContentTree);
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PSVeeter";
            this.mnuTreeView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView tvContentTree;
        private System.Windows.Forms.PictureBox picItem;
        private System.Windows.Forms.ImageList ilItem;
        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.Label lID;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.Label lSize;
        private System.Windows.Forms.Button btnCollapse;
        private System.Windows.Forms.ContextMenuStrip mnuTreeView;
        private System.Windows.Forms.ToolStripMenuItem deleteItemFromHarddiskToolStripMenuItem;
    }
}
