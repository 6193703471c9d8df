using System;
using System.Windows.Forms;

namespace NFTRedit {
	partial class MapForm : Form {
		private System.ComponentModel.IContainer components;
		private ScrollPanel panelMap;
		private PictureBox pictureBoxMap;
		private TextBox textBoxMaxWidth;
		private Label labelBy;
		private TextBox textBoxMaxHeight;
		private GroupBox groupBoxTile;
		private Label labelCharacter;
		private TextBox textBoxCharacter;
		private Panel panelPen;
		private TextBox textBoxMapping;
		private Label labelMapping;
		private Button buttonApply;
		private Label labelNextTile;
		private Label labelOffset;
		private Label labelWidth;
		private TextBox textBoxNextOffset;
		private TextBox textBoxOffset;
		private TextBox textBoxWidth;
		private Panel panelTile;
		private TrackBar trackBarIntensity;
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapForm));
			this.panelMap = new ScrollPanel();
			this.pictureBoxMap = new System.Windows.Forms.PictureBox();
			this.textBoxMaxWidth = new System.Windows.Forms.TextBox();
			this.labelBy = new System.Windows.Forms.Label();
			this.textBoxMaxHeight = new System.Windows.Forms.TextBox();
			this.groupBoxTile = new System.Windows.Forms.GroupBox();
			this.labelCharacter = new System.Windows.Forms.Label();
			this.textBoxCharacter = new System.Windows.Forms.TextBox();
			this.panelPen = new System.Windows.Forms.Panel();
			this.textBoxMapping = new System.Windows.Forms.TextBox();
			this.labelMapping = new System.Windows.Forms.Label();
			this.buttonApply = new System.Windows.Forms.Button();
			this.labelNextTile = new System.Windows.Forms.Label();
			this.labelOffset = new System.Windows.Forms.Label();
			this.labelWidth = new System.Windows.Forms.Label();
			this.textBoxNextOffset = new System.Windows.Forms.TextBox();
			this.textBoxOffset = new System.Windows.Forms.TextBox();
			this.textBoxWidth = new System.Windows.Forms.TextBox();
			this.panelTile = new System.Windows.Forms.Panel();
			this.trackBarIntensity = new System.Windows.Forms.TrackBar();
			this.panelMap.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMap)).BeginInit();
			this.groupBoxTile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarIntensity)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMap
			// 
			this.panelMap.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
									| AnchorStyles.Left) 
									| AnchorStyles.Right)));
			this.panelMap.AutoScroll = true;
			this.panelMap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelMap.Controls.Add(this.pictureBoxMap);
			this.panelMap.Location = new System.Drawing.Point(12, 12);
			this.panelMap.Name = "panelMap";
			this.panelMap.Size = new System.Drawing.Size(204, 335);
			this.panelMap.TabIndex = 0;
			// 
			// pictureBoxMap
			// 
			this.pictureBoxMap.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxMap.Margin = new Padding(0);
			this.pictureBoxMap.Name = "pictureBoxMap";
			this.pictureBoxMap.Size = new System.Drawing.Size(200, 331);
			this.pictureBoxMap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxMap.TabIndex = 0;
			this.pictureBoxMap.TabStop = false;
			this.pictureBoxMap.MouseLeave += new System.EventHandler(this.PictureBoxMapMouseLeave);
			this.pictureBoxMap.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PictureBoxMapPreviewKeyDown);
			this.pictureBoxMap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBoxMapMouseMove);
			this.pictureBoxMap.Click += new System.EventHandler(this.PictureBoxMapClick);
			// 
			// textBoxMaxWidth
			// 
			this.textBoxMaxWidth.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.textBoxMaxWidth.Location = new System.Drawing.Point(250, 11);
			this.textBoxMaxWidth.Name = "textBoxMaxWidth";
			this.textBoxMaxWidth.ReadOnly = true;
			this.textBoxMaxWidth.Size = new System.Drawing.Size(20, 20);
			this.textBoxMaxWidth.TabIndex = 1;
			this.textBoxMaxWidth.TabStop = false;
			// 
			// labelBy
			// 
			this.labelBy.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.labelBy.Location = new System.Drawing.Point(276, 14);
			this.labelBy.Name = "labelBy";
			this.labelBy.Size = new System.Drawing.Size(13, 17);
			this.labelBy.TabIndex = 2;
			this.labelBy.Text = "×";
			// 
			// textBoxMaxHeight
			// 
			this.textBoxMaxHeight.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.textBoxMaxHeight.Location = new System.Drawing.Point(295, 11);
			this.textBoxMaxHeight.Name = "textBoxMaxHeight";
			this.textBoxMaxHeight.ReadOnly = true;
			this.textBoxMaxHeight.Size = new System.Drawing.Size(20, 20);
			this.textBoxMaxHeight.TabIndex = 3;
			this.textBoxMaxHeight.TabStop = false;
			// 
			// groupBoxTile
			// 
			this.groupBoxTile.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.groupBoxTile.Controls.Add(this.labelCharacter);
			this.groupBoxTile.Controls.Add(this.textBoxCharacter);
			this.groupBoxTile.Controls.Add(this.panelPen);
			this.groupBoxTile.Controls.Add(this.textBoxMapping);
			this.groupBoxTile.Controls.Add(this.labelMapping);
			this.groupBoxTile.Controls.Add(this.buttonApply);
			this.groupBoxTile.Controls.Add(this.labelNextTile);
			this.groupBoxTile.Controls.Add(this.labelOffset);
			this.groupBoxTile.Controls.Add(this.labelWidth);
			this.groupBoxTile.Controls.Add(this.textBoxNextOffset);
			this.groupBoxTile.Controls.Add(this.textBoxOffset);
			this.groupBoxTile.Controls.Add(this.textBoxWidth);
			this.groupBoxTile.Controls.Add(this.panelTile);
			this.groupBoxTile.Controls.Add(this.trackBarIntensity);
			this.groupBoxTile.Location = new System.Drawing.Point(230, 37);
			this.groupBoxTile.MinimumSize = new System.Drawing.Size(110, 284);
			this.groupBoxTile.Name = "groupBoxTile";
			this.groupBoxTile.Size = new System.Drawing.Size(110, 310);
			this.groupBoxTile.TabIndex = 4;
			this.groupBoxTile.TabStop = false;
			this.groupBoxTile.Text = "Tile";
			// 
			// labelCharacter
			// 
			this.labelCharacter.Location = new System.Drawing.Point(8, 42);
			this.labelCharacter.Name = "labelCharacter";
			this.labelCharacter.Size = new System.Drawing.Size(56, 17);
			this.labelCharacter.TabIndex = 2;
			this.labelCharacter.Text = "Character:";
			// 
			// textBoxCharacter
			// 
			this.textBoxCharacter.Location = new System.Drawing.Point(77, 39);
			this.textBoxCharacter.MaxLength = 1;
			this.textBoxCharacter.Name = "textBoxCharacter";
			this.textBoxCharacter.Size = new System.Drawing.Size(20, 20);
			this.textBoxCharacter.TabIndex = 3;
			this.textBoxCharacter.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
			// 
			// panelPen
			// 
			this.panelPen.BackColor = System.Drawing.Color.Black;
			this.panelPen.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelPen.Location = new System.Drawing.Point(6, 73);
			this.panelPen.Name = "panelPen";
			this.panelPen.Size = new System.Drawing.Size(20, 20);
			this.panelPen.TabIndex = 4;
			// 
			// textBoxMapping
			// 
			this.textBoxMapping.Location = new System.Drawing.Point(65, 13);
			this.textBoxMapping.MaxLength = 2;
			this.textBoxMapping.Name = "textBoxMapping";
			this.textBoxMapping.ReadOnly = true;
			this.textBoxMapping.Size = new System.Drawing.Size(32, 20);
			this.textBoxMapping.TabIndex = 1;
			// 
			// labelMapping
			// 
			this.labelMapping.Location = new System.Drawing.Point(8, 16);
			this.labelMapping.Name = "labelMapping";
			this.labelMapping.Size = new System.Drawing.Size(51, 17);
			this.labelMapping.TabIndex = 0;
			this.labelMapping.Text = "Mapping:";
			// 
			// buttonApply
			// 
			this.buttonApply.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
									| AnchorStyles.Right)));
			this.buttonApply.Enabled = false;
			this.buttonApply.Location = new System.Drawing.Point(6, 281);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(98, 23);
			this.buttonApply.TabIndex = 13;
			this.buttonApply.Text = "Apply Changes";
			this.buttonApply.UseVisualStyleBackColor = true;
			this.buttonApply.Click += new System.EventHandler(this.ButtonApplyClick);
			// 
			// labelNextTile
			// 
			this.labelNextTile.Location = new System.Drawing.Point(8, 258);
			this.labelNextTile.Name = "labelNextTile";
			this.labelNextTile.Size = new System.Drawing.Size(63, 17);
			this.labelNextTile.TabIndex = 11;
			this.labelNextTile.Text = "Next Offset:";
			// 
			// labelOffset
			// 
			this.labelOffset.Location = new System.Drawing.Point(33, 232);
			this.labelOffset.Name = "labelOffset";
			this.labelOffset.Size = new System.Drawing.Size(38, 17);
			this.labelOffset.TabIndex = 9;
			this.labelOffset.Text = "Offset:";
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(33, 206);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(38, 17);
			this.labelWidth.TabIndex = 7;
			this.labelWidth.Text = "Width:";
			// 
			// textBoxNextOffset
			// 
			this.textBoxNextOffset.Location = new System.Drawing.Point(77, 255);
			this.textBoxNextOffset.MaxLength = 2;
			this.textBoxNextOffset.Name = "textBoxNextOffset";
			this.textBoxNextOffset.Size = new System.Drawing.Size(20, 20);
			this.textBoxNextOffset.TabIndex = 12;
			this.textBoxNextOffset.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
			this.textBoxNextOffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
			// 
			// textBoxOffset
			// 
			this.textBoxOffset.Location = new System.Drawing.Point(77, 229);
			this.textBoxOffset.MaxLength = 2;
			this.textBoxOffset.Name = "textBoxOffset";
			this.textBoxOffset.Size = new System.Drawing.Size(20, 20);
			this.textBoxOffset.TabIndex = 10;
			this.textBoxOffset.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
			this.textBoxOffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
			// 
			// textBoxWidth
			// 
			this.textBoxWidth.Location = new System.Drawing.Point(77, 203);
			this.textBoxWidth.MaxLength = 2;
			this.textBoxWidth.Name = "textBoxWidth";
			this.textBoxWidth.Size = new System.Drawing.Size(20, 20);
			this.textBoxWidth.TabIndex = 8;
			this.textBoxWidth.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
			this.textBoxWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
			// 
			// panelTile
			// 
			this.panelTile.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
									| AnchorStyles.Right)));
			this.panelTile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelTile.Location = new System.Drawing.Point(6, 99);
			this.panelTile.Name = "panelTile";
			this.panelTile.Size = new System.Drawing.Size(98, 98);
			this.panelTile.TabIndex = 6;
			this.panelTile.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.PanelTileMouseWheel);
			this.panelTile.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelTilePaint);
			this.panelTile.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PanelTileMouseMove);
			this.panelTile.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelTileMouseDown);
			// 
			// trackBarIntensity
			// 
			this.trackBarIntensity.LargeChange = 1;
			this.trackBarIntensity.Location = new System.Drawing.Point(20, 65);
			this.trackBarIntensity.Maximum = 1;
			this.trackBarIntensity.Name = "trackBarIntensity";
			this.trackBarIntensity.Size = new System.Drawing.Size(84, 45);
			this.trackBarIntensity.TabIndex = 5;
			this.trackBarIntensity.Value = 1;
			this.trackBarIntensity.Scroll += new System.EventHandler(this.TrackBarIntensityScroll);
			// 
			// MapForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(352, 359);
			this.Controls.Add(this.groupBoxTile);
			this.Controls.Add(this.textBoxMaxHeight);
			this.Controls.Add(this.labelBy);
			this.Controls.Add(this.textBoxMaxWidth);
			this.Controls.Add(this.panelMap);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(200, 393);
			this.Name = "MapForm";
			this.Text = "Character Map";
			this.Resize += new System.EventHandler(this.MapFormResize);
			this.panelMap.ResumeLayout(false);
			this.panelMap.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMap)).EndInit();
			this.groupBoxTile.ResumeLayout(false);
			this.groupBoxTile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarIntensity)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
