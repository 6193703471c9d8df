using System;
using System.Windows.Forms;

namespace NFTRedit {
	partial class MainForm {
		private System.ComponentModel.IContainer components = null;
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripMenuItem loadTableToolStripMenuItem;
		private ToolStripMenuItem saveTableToolStripMenuItem;
		private ToolStripMenuItem editToolStripMenuItem;
		private ToolStripMenuItem characterMapToolStripMenuItem;
		private ToolStripMenuItem autoApplyToolStripMenuItem;
		private TextBox textBoxText;
		private Panel panelDialog;
		private PictureBox pictureBoxDialog;
		private OpenFileDialog openFileDialogTable;
		private SaveFileDialog saveFileDialogTable;

		protected override void Dispose(Boolean disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.characterMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.autoApplyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.textBoxText = new System.Windows.Forms.TextBox();
			this.panelDialog = new System.Windows.Forms.Panel();
			this.pictureBoxDialog = new System.Windows.Forms.PictureBox();
			this.openFileDialogTable = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialogTable = new System.Windows.Forms.SaveFileDialog();
			this.menuStrip.SuspendLayout();
			this.panelDialog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialog)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.editToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(540, 24);
			this.menuStrip.TabIndex = 0;
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.saveToolStripMenuItem,
			this.loadTableToolStripMenuItem,
			this.saveTableToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveToolStripMenuItem.Text = "&Save Font";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItemClick);
			// 
			// loadTableToolStripMenuItem
			// 
			this.loadTableToolStripMenuItem.Name = "loadTableToolStripMenuItem";
			this.loadTableToolStripMenuItem.Text = "&Load Character Table...";
			this.loadTableToolStripMenuItem.Click += new System.EventHandler(this.LoadTableToolStripMenuItemClick);
			// 
			// saveTableToolStripMenuItem
			// 
			this.saveTableToolStripMenuItem.Name = "saveTableToolStripMenuItem";
			this.saveTableToolStripMenuItem.Text = "Save Character &Table...";
			this.saveTableToolStripMenuItem.Click += new System.EventHandler(this.SaveTableToolStripMenuItemClick);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.characterMapToolStripMenuItem,
			this.autoApplyToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// characterMapToolStripMenuItem
			// 
			this.characterMapToolStripMenuItem.Name = "characterMapToolStripMenuItem";
			this.characterMapToolStripMenuItem.Text = "&Character Map";
			this.characterMapToolStripMenuItem.Click += new System.EventHandler(this.CharacterMapToolStripMenuItemClick);
			// 
			// autoApplyToolStripMenuItem
			// 
			this.autoApplyToolStripMenuItem.CheckOnClick = true;
			this.autoApplyToolStripMenuItem.Name = "autoApplyToolStripMenuItem";
			this.autoApplyToolStripMenuItem.Text = "&Auto Apply";
			this.autoApplyToolStripMenuItem.CheckedChanged += new System.EventHandler(this.AutoApplyToolStripMenuItemCheckedChanged);
			// 
			// textBoxText
			// 
			this.textBoxText.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
									| AnchorStyles.Right)));
			this.textBoxText.Location = new System.Drawing.Point(12, 31);
			this.textBoxText.Multiline = true;
			this.textBoxText.Name = "textBoxText";
			this.textBoxText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxText.Size = new System.Drawing.Size(516, 60);
			this.textBoxText.TabIndex = 1;
			this.textBoxText.TextChanged += new System.EventHandler(this.TextBoxTextTextChanged);
			// 
			// panelDialog
			// 
			this.panelDialog.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
									| AnchorStyles.Left) 
									| AnchorStyles.Right)));
			this.panelDialog.AutoScroll = true;
			this.panelDialog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelDialog.Controls.Add(this.pictureBoxDialog);
			this.panelDialog.Location = new System.Drawing.Point(12, 97);
			this.panelDialog.Name = "panelDialog";
			this.panelDialog.Size = new System.Drawing.Size(516, 160);
			this.panelDialog.TabIndex = 2;
			// 
			// pictureBoxDialog
			// 
			this.pictureBoxDialog.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxDialog.Name = "pictureBoxDialog";
			this.pictureBoxDialog.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxDialog.TabIndex = 0;
			this.pictureBoxDialog.TabStop = false;
			// 
			// openFileDialogTable
			// 
			this.openFileDialogTable.Filter = "Character Tables (*.tbl)|*.tbl|All Files (*.*)|*.*";
			// 
			// saveFileDialogTable
			// 
			this.saveFileDialogTable.DefaultExt = "tbl";
			this.saveFileDialogTable.Filter = "Character Tables (*.tbl)|*.tbl|All Files (*.*)|*.*";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(540, 269);
			this.Controls.Add(this.panelDialog);
			this.Controls.Add(this.textBoxText);
			this.Controls.Add(this.menuStrip);
			this.MainMenuStrip = this.menuStrip;
			this.Name = "MainForm";
			this.Text = "NFTR Font Editor";
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.panelDialog.ResumeLayout(false);
			this.panelDialog.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialog)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
