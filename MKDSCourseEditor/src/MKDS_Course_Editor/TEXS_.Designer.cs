namespace MKDS_Course_Editor
{
    partial class TEXS_
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TEXS_));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripSplitButton();
            this.anotherTextureTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.colorPaletteTextureToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.colorPaletteTextureToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.colorPaletteTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.x4TexelCompressedTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.a5I3TranslucentTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.directColorTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 25);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(120, 292);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(120, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(430, 292);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripSeparator1,
            this.toolStripButton4,
            this.toolStripProgressBar1,
            this.toolStripLabel1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(550, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(60, 22);
            this.toolStripButton1.Text = "Export";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.anotherTextureTypeToolStripMenuItem});
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(75, 22);
            this.toolStripButton3.Text = "Import";
            this.toolStripButton3.ButtonClick += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // anotherTextureTypeToolStripMenuItem
            // 
            this.anotherTextureTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.colorPaletteTextureToolStripMenuItem2,
            this.colorPaletteTextureToolStripMenuItem1,
            this.colorPaletteTextureToolStripMenuItem,
            this.x4TexelCompressedTextureToolStripMenuItem,
            this.a5I3TranslucentTextureToolStripMenuItem,
            this.directColorTextureToolStripMenuItem});
            this.anotherTextureTypeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("anotherTextureTypeToolStripMenuItem.Image")));
            this.anotherTextureTypeToolStripMenuItem.Name = "anotherTextureTypeToolStripMenuItem";
            this.anotherTextureTypeToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.anotherTextureTypeToolStripMenuItem.Text = "Another Texture Type";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem2.Image")));
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(246, 22);
            this.toolStripMenuItem2.Text = "1: A3I5 Translucent Texture";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // colorPaletteTextureToolStripMenuItem2
            // 
            this.colorPaletteTextureToolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("colorPaletteTextureToolStripMenuItem2.Image")));
            this.colorPaletteTextureToolStripMenuItem2.Name = "colorPaletteTextureToolStripMenuItem2";
            this.colorPaletteTextureToolStripMenuItem2.Size = new System.Drawing.Size(246, 22);
            this.colorPaletteTextureToolStripMenuItem2.Text = "2: 4-Color Palette Texture";
            this.colorPaletteTextureToolStripMenuItem2.Click += new System.EventHandler(this.colorPaletteTextureToolStripMenuItem2_Click);
            // 
            // colorPaletteTextureToolStripMenuItem1
            // 
            this.colorPaletteTextureToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("colorPaletteTextureToolStripMenuItem1.Image")));
            this.colorPaletteTextureToolStripMenuItem1.Name = "colorPaletteTextureToolStripMenuItem1";
            this.colorPaletteTextureToolStripMenuItem1.Size = new System.Drawing.Size(246, 22);
            this.colorPaletteTextureToolStripMenuItem1.Text = "3: 16-Color Palette Texture";
            this.colorPaletteTextureToolStripMenuItem1.Click += new System.EventHandler(this.colorPaletteTextureToolStripMenuItem1_Click);
            // 
            // colorPaletteTextureToolStripMenuItem
            // 
            this.colorPaletteTextureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("colorPaletteTextureToolStripMenuItem.Image")));
            this.colorPaletteTextureToolStripMenuItem.Name = "colorPaletteTextureToolStripMenuItem";
            this.colorPaletteTextureToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
            this.colorPaletteTextureToolStripMenuItem.Text = "4: 256-Color Palette Texture";
            this.colorPaletteTextureToolStripMenuItem.Click += new System.EventHandler(this.colorPaletteTextureToolStripMenuItem_Click);
            // 
            // x4TexelCompressedTextureToolStripMenuItem
            // 
            this.x4TexelCompressedTextureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("x4TexelCompressedTextureToolStripMenuItem.Image")));
            this.x4TexelCompressedTextureToolStripMenuItem.Name = "x4TexelCompressedTextureToolStripMenuItem";
            this.x4TexelCompressedTextureToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
            this.x4TexelCompressedTextureToolStripMenuItem.Text = "5: 4x4-Texel Compressed Texture";
            this.x4TexelCompressedTextureToolStripMenuItem.Click += new System.EventHandler(this.x4TexelCompressedTextureToolStripMenuItem_Click);
            // 
            // a5I3TranslucentTextureToolStripMenuItem
            // 
            this.a5I3TranslucentTextureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("a5I3TranslucentTextureToolStripMenuItem.Image")));
            this.a5I3TranslucentTextureToolStripMenuItem.Name = "a5I3TranslucentTextureToolStripMenuItem";
            this.a5I3TranslucentTextureToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
            this.a5I3TranslucentTextureToolStripMenuItem.Text = "6: A5I3 Translucent Texture";
            this.a5I3TranslucentTextureToolStripMenuItem.Click += new System.EventHandler(this.a5I3TranslucentTextureToolStripMenuItem_Click);
            // 
            // directColorTextureToolStripMenuItem
            // 
            this.directColorTextureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("directColorTextureToolStripMenuItem.Image")));
            this.directColorTextureToolStripMenuItem.Name = "directColorTextureToolStripMenuItem";
            this.directColorTextureToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
            this.directColorTextureToolStripMenuItem.Text = "7: Direct Texture";
            this.directColorTextureToolStripMenuItem.Click += new System.EventHandler(this.directColorTextureToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(150, 22);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "PNG Pictures(*.png)|*.png";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(51, 22);
            this.toolStripLabel1.Text = "Finished";
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Enabled = false;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "Stop";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // TEXS_
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 317);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TEXS_";
            this.Text = "TEXS Viewer";
            this.Load += new System.EventHandler(this.spa_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripSplitButton toolStripButton3;
        private System.Windows.Forms.ToolStripMenuItem anotherTextureTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem colorPaletteTextureToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem colorPaletteTextureToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem colorPaletteTextureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem x4TexelCompressedTextureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem a5I3TranslucentTextureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem directColorTextureToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
    }
}
