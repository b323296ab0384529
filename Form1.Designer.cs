namespace PSVeeterPrototype
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnGo = new System.Windows.Forms.Button();
            this.tvContentTree = new System.Windows.Forms.TreeView();
            this.picItem = new System.Windows.Forms.PictureBox();
            this.ilItem = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picItem)).BeginInit();
            this.SuspendLayout();
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.Location = new System.Drawing.Point(429, 474);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.TabIndex = 0;
            this.btnGo.Text = "Go";
            this.btnGo.UseVisualStyleBackColor = true;
            // 
            // tvContentTree
            // 
            this.tvContentTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvContentTree.Location = new System.Drawing.Point(12, 12);
            this.tvContentTree.Name = "tvContentTree";
            this.tvContentTree.Size = new System.Drawing.Size(492, 456);
            this.tvContentTree.TabIndex = 1;
            this.tvContentTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvContentTree_AfterSelect);
            // 
            // picItem
            // 
            this.picItem.Location = new System.Drawing.Point(510, 12);
            this.picItem.Name = "picItem";
            this.picItem.Size = new System.Drawing.Size(294, 159);
            this.picItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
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
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(816, 503);
            this.Controls.Add(this.picItem);
            this.Controls.Add(this.tvContentTree);
            this.Controls.Add(this.btnGo);
            this.Name = "Form1";
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.picItem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.TreeView tvContentTree;
        private System.Windows.Forms.PictureBox picItem;
        private System.Windows.Forms.ImageList ilItem;

    }
}
