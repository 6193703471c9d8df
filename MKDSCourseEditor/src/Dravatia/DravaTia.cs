/*
 * A Windows Forms window that shows and edits the banner of an NDS cartridge file: its icon,
 * embedded title, ROM title, game code and header checksum result. Opening a file reads it through
 * NdsIcon and fills both the read-only labels and the edit boxes. Apply Changes builds new banner
 * data with NdsIconBuilder, hands the raw bytes to ROMEditor to write into the file, repairs the
 * checksums and reads the file again. The handlers share state through controls: RomFile's text is
 * the current path, openFileBmp.FileName is the chosen image (empty means none), checkBox1 is the
 * homebrew flag and myBitmap is the last icon read.
 */
namespace Dravatia
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Holds no file contents of its own; each read or write opens the file again by the path in
    /// RomFile, using a fresh NdsIcon, NdsIconBuilder or ROMEditor.
    /// </summary>
    public class DravaTia : Form
    {
        private Button button1;
        private Button button2;
        private Button button3;
        private CheckBox checkBox1;
        private ComboBox comboBox1;
        private IContainer components = null;
        private Label CountryCode;
        private Label CRC;
        /// <summary>
        /// Shows the current icon after a file is opened or refreshed, and the chosen replacement
        /// image after one is selected.
        /// </summary>
        private PictureBox EditBitmap;
        /// <summary>
        /// InitializeComponent limits this box to 4 upper-case characters.
        /// </summary>
        private TextBox EditCountryCode;
        /// <summary>
        /// Multiline, limited to 128 characters by InitializeComponent.
        /// </summary>
        private TextBox EditEmbedTitle;
        /// <summary>
        /// Limited to 12 upper-case characters by InitializeComponent.
        /// </summary>
        private TextBox EditRomTitle;
        private Label EmbTitle;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ToolStripMenuItem helpToolStripMenuItem;
        private Label lab;
        private Label label1;
        private Label label2;
        private Label label4;
        private Label label5;
        private Label label7;
        private Label label8;
        private Label label9;
        private MenuStrip menuStrip1;
        /// <summary>
        /// Its FileName is read by the apply handler as the image choice, so setting it to empty is
        /// how the form drops a selection.
        /// </summary>
        private OpenFileDialog openFileBmp;
        private OpenFileDialog openFileDialog1;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem1;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem patchPrefrencesToolStripMenuItem;
        /// <summary>
        /// Shows the icon read from the file, stretched to the 64 by 64 box.
        /// </summary>
        private PictureBox pictureBox1;
        /// <summary>
        /// An editable text box, so a path typed here is used for reads and writes just like one
        /// picked with Browse.
        /// </summary>
        private TextBox RomFile;
        private Label RomTitle;
        private ToolStripMenuItem selectBitmapToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;

        public DravaTia()
        {
            // Creates and wires every control; the handlers assume it has run.
            this.InitializeComponent();
        }

        public void button1_Click(object sender, EventArgs e)
        {
            this.OpenRom();
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            // Every apply path needs a cartridge path; with none chosen, nothing is built or
            // written and only the error box is shown.
            if (this.RomFile.Text != "")
            {
                // Every path that reaches a read of these variables assigns them first; the only
                // branch that leaves iconBuilt unassigned returns.
                bool checkHeader;
                bool iconBuilt;
                int[] writePoint;
                NdsIconBuilder builder = new NdsIconBuilder {
                    NdsFile = this.RomFile.Text
                };
                // Receives the raw icon bytes from the builder and does the file writes.
                ROMEditor romEditor = new ROMEditor();
                builder.NewEmbedTitle = this.EditEmbedTitle.Text;
                builder.NewRomTitle = this.EditRomTitle.Text;
                builder.NewCountryCode = this.EditCountryCode.Text;
                // The bitmap dialog's file name is cleared each time a cartridge is opened, so an
                // image chosen before opening the current file is never used here.
                if (this.openFileBmp.FileName != "")
                {
                    // The image is loaded again from its path rather than taken from the preview
                    // box; an exception from this constructor is not caught in this method.
                    Bitmap bitmap = new Bitmap(this.openFileBmp.FileName);
                    iconBuilt = builder.BuildNdsIcon(bitmap);
                }
                else if (!this.checkBox1.Checked)
                {
                    iconBuilt = builder.BuildNdsIconNoImage();
                }
                else
                {
                    MessageBox.Show("ERROR: No image selected for homebrew", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // The raw icon is handed over before either write branch runs, so both branches
                // work on the same bytes.
                romEditor.Philsbyte = builder.RAWIcon;
                // For homebrew images FileWritePoint and WriteBannerStart run before the icon is
                // appended, and checkHeader is passed on so AppendIcon can handle that case. The
                // checkbox is cleared so a second apply in the same session takes the other branch
                // unless the image is reopened. Neither happens when the icon build failed.
                if (iconBuilt && this.checkBox1.Checked)
                {
                    checkHeader = true;
                    this.checkBox1.Checked = false;
                    romEditor.NdsFile = this.RomFile.Text;
                    romEditor.FileWritePoint();
                    romEditor.WriteBannerStart();
                }
                else
                {
                    romEditor.NdsFile = this.RomFile.Text;
                    checkHeader = false;
                }
                // When the icon build fails, nothing is written and no message is shown.
                if (iconBuilt)
                {
                    // Only the second element returned by FileWritePoint is passed to AppendIcon.
                    writePoint = romEditor.FileWritePoint();
                    romEditor.AppendIcon(checkHeader, writePoint[1]);
                    builder.NdsFile = this.RomFile.Text;
                    // Header and logo checksums are repaired after the banner is written, so they
                    // cover the final bytes; RefreshIcon then reads the file again so the checksum
                    // label reflects the repaired state.
                    builder.FixHeaderAndLogoCRC();
                    this.RefreshIcon();
                    MessageBox.Show("ROM Edited");
                }
            }
            else
            {
                MessageBox.Show("ERROR: No file selected", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Opens the same image dialog as the Select Bitmap menu item, but without setting
        /// ImageLocation.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // This only previews the chosen picture; the file itself is loaded again when changes
            // are applied, so a file that cannot be loaded is not kept.
            if (this.openFileBmp.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Bitmap image = new Bitmap(this.openFileBmp.FileName);
                    this.EditBitmap.Image = image;
                }
                catch
                {
                    // Clearing the name makes a later apply treat the image as not chosen: it
                    // builds without an image, or shows the homebrew error when the box is
                    // checked.
                    this.openFileBmp.FileName = "";
                    MessageBox.Show("ERROR: Image format not supported", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Reads the icon in the same order used by OpenRom and RefreshIcon: bounds, palette,
            // tile, then the image.
            NdsIcon icon = new NdsIcon {
                NdsFile = this.RomFile.Text
            };
            icon.GetBounds();
            icon.GetPalette();
            icon.GetTile();
            this.pictureBox1.Image = icon.GetIcon();
            // The title index comes from the selected text of comboBox1, which InitializeComponent
            // hides.
            this.EmbTitle.Text = icon.GetTitle(icon.GetIndex(this.comboBox1.SelectedText));
        }

        /// <summary>
        /// Shows 0x4762 and its remainder by 0x200; for example 18274 and 354.
        /// </summary>
        private void button4_Click_1(object sender, EventArgs e)
        {
            int value = 0x4762;
            int remainder = value % 0x200;
            MessageBox.Show(value + " and " + remainder);
        }

        private void button4_Click_2(object sender, EventArgs e)
        {
            ulong value = 0x4000L;
            MessageBox.Show(Convert.ToString(value));
            value = 0x7fffL;
            MessageBox.Show(Convert.ToString(value));
            value = 0x3fffL;
            MessageBox.Show(Convert.ToString(value));
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This instance never receives NdsFile before GetBounds and GetTitle are called.
            NdsIcon icon = new NdsIcon();
            icon.GetBounds();
            this.EmbTitle.Text = icon.GetTitle(icon.GetIndex(this.comboBox1.SelectedText));
        }

        private void comboBox1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Releases the component container, when one is set, before the base form disposes its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void EditCountryCode_TextChanged(object sender, EventArgs e)
        {
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing the main form ends the window; nothing is saved first.
            base.Close();
        }

        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        public void Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// All positions and sizes are in pixels, many given in hex. Layout is suspended while
        /// controls are added to the two group boxes and the menu, then resumed at the end so
        /// layout runs once. The window is fixed in size: its minimum and maximum sizes are equal
        /// and the maximize box is off. The Browse button, Select Bitmap button, Apply Changes
        /// button and menu items are wired to the handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.openFileDialog1 = new OpenFileDialog();
            this.button1 = new Button();
            this.RomFile = new TextBox();
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.groupBox1 = new GroupBox();
            this.comboBox1 = new ComboBox();
            this.checkBox1 = new CheckBox();
            this.label8 = new Label();
            this.CRC = new Label();
            this.lab = new Label();
            this.CountryCode = new Label();
            this.EmbTitle = new Label();
            this.RomTitle = new Label();
            this.label4 = new Label();
            this.label2 = new Label();
            this.groupBox2 = new GroupBox();
            this.button3 = new Button();
            this.button2 = new Button();
            this.label9 = new Label();
            this.EditCountryCode = new TextBox();
            this.label7 = new Label();
            this.label5 = new Label();
            this.EditBitmap = new PictureBox();
            this.EditEmbedTitle = new TextBox();
            this.EditRomTitle = new TextBox();
            this.openFileBmp = new OpenFileDialog();
            this.menuStrip1 = new MenuStrip();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.openToolStripMenuItem1 = new ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new ToolStripMenuItem();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.selectBitmapToolStripMenuItem = new ToolStripMenuItem();
            this.patchPrefrencesToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize) this.EditBitmap).BeginInit();
            this.menuStrip1.SuspendLayout();
            base.SuspendLayout();
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "NDS Files (*.nds)|*.nds";
            this.button1.Location = new Point(0x166, 0x16);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x3f, 0x14);
            this.button1.TabIndex = 0;
            this.button1.Text = "Browse..";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.RomFile.Location = new Point(0x2d, 0x17);
            this.RomFile.Name = "RomFile";
            this.RomFile.Size = new Size(0x133, 20);
            this.RomFile.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 0x1a);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x1a, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "File:";
            this.pictureBox1.BackColor = SystemColors.InactiveBorder;
            this.pictureBox1.BorderStyle = BorderStyle.Fixed3D;
            this.pictureBox1.Location = new Point(0x148, 0x6b);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x40, 0x40);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.groupBox1.Controls.Add(this.comboBox1);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.CRC);
            this.groupBox1.Controls.Add(this.lab);
            this.groupBox1.Controls.Add(this.CountryCode);
            this.groupBox1.Controls.Add(this.EmbTitle);
            this.groupBox1.Controls.Add(this.RomTitle);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.RomFile);
            this.groupBox1.Location = new Point(11, 0x1b);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x1ac, 0xb3);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Rom";
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(0x149, 80);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(0x47, 0x15);
            this.comboBox1.TabIndex = 0x12;
            this.comboBox1.Visible = false;
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(0x13e, 0x39);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(0x63, 0x11);
            this.checkBox1.TabIndex = 0x11;
            this.checkBox1.Text = "Homebrew App";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.label8.AutoSize = true;
            this.label8.Location = new Point(13, 0x85);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x42, 13);
            this.label8.TabIndex = 0x10;
            this.label8.Text = "Game Code:";
            this.CRC.BackColor = SystemColors.InactiveBorder;
            this.CRC.BorderStyle = BorderStyle.Fixed3D;
            this.CRC.Location = new Point(0x6b, 0x9b);
            this.CRC.Name = "CRC";
            this.CRC.Size = new Size(0xba, 0x10);
            this.CRC.TabIndex = 12;
            this.lab.AutoSize = true;
            this.lab.Location = new Point(13, 0x9e);
            this.lab.Name = "lab";
            this.lab.Size = new Size(0x47, 13);
            this.lab.TabIndex = 6;
            this.lab.Text = "Header Valid:";
            this.CountryCode.BackColor = SystemColors.InactiveBorder;
            this.CountryCode.BorderStyle = BorderStyle.Fixed3D;
            this.CountryCode.Location = new Point(0x6b, 130);
            this.CountryCode.Name = "CountryCode";
            this.CountryCode.Size = new Size(0xba, 0x10);
            this.CountryCode.TabIndex = 15;
            this.EmbTitle.BackColor = SystemColors.InactiveBorder;
            this.EmbTitle.BorderStyle = BorderStyle.Fixed3D;
            this.EmbTitle.Location = new Point(0x6b, 0x4e);
            this.EmbTitle.Name = "EmbTitle";
            this.EmbTitle.Size = new Size(0xba, 0x2b);
            this.EmbTitle.TabIndex = 11;
            this.RomTitle.BackColor = SystemColors.InactiveBorder;
            this.RomTitle.BorderStyle = BorderStyle.Fixed3D;
            this.RomTitle.Location = new Point(0x6b, 0x39);
            this.RomTitle.Name = "RomTitle";
            this.RomTitle.Size = new Size(0xba, 0x10);
            this.RomTitle.TabIndex = 10;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(13, 0x4e);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x4e, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Embeded Title:";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 0x39);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x3a, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "ROM Title:";
            this.groupBox2.Controls.Add(this.button3);
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.EditCountryCode);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.EditBitmap);
            this.groupBox2.Controls.Add(this.EditEmbedTitle);
            this.groupBox2.Controls.Add(this.EditRomTitle);
            this.groupBox2.Location = new Point(12, 0xe0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x1ab, 0x98);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Edit Rom";
            this.button3.Location = new Point(0x12a, 0x5b);
            this.button3.Name = "button3";
            this.button3.Size = new Size(0x76, 0x17);
            this.button3.TabIndex = 12;
            this.button3.Text = "Select Bitmap";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.button2.Location = new Point(0x12a, 120);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x76, 0x17);
            this.button2.TabIndex = 11;
            this.button2.Text = "Apply Changes";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click_1);
            this.label9.AutoSize = true;
            this.label9.Location = new Point(13, 0x7b);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x42, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = "Game Code:";
            this.EditCountryCode.CharacterCasing = CharacterCasing.Upper;
            this.EditCountryCode.Location = new Point(0x6b, 120);
            this.EditCountryCode.MaxLength = 4;
            this.EditCountryCode.Name = "EditCountryCode";
            this.EditCountryCode.Size = new Size(0xb9, 20);
            this.EditCountryCode.TabIndex = 3;
            this.EditCountryCode.TextChanged += new EventHandler(this.EditCountryCode_TextChanged);
            this.label7.AutoSize = true;
            this.label7.Location = new Point(13, 0x32);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x4e, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "Embeded Title:";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(13, 0x18);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x37, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Rom Title:";
            this.EditBitmap.BackColor = SystemColors.InactiveBorder;
            this.EditBitmap.BorderStyle = BorderStyle.Fixed3D;
            this.EditBitmap.Location = new Point(0x148, 0x13);
            this.EditBitmap.Name = "EditBitmap";
            this.EditBitmap.Size = new Size(0x40, 0x40);
            this.EditBitmap.SizeMode = PictureBoxSizeMode.StretchImage;
            this.EditBitmap.TabIndex = 2;
            this.EditBitmap.TabStop = false;
            this.EditEmbedTitle.Location = new Point(0x6b, 0x2f);
            this.EditEmbedTitle.MaxLength = 0x80;
            this.EditEmbedTitle.Multiline = true;
            this.EditEmbedTitle.Name = "EditEmbedTitle";
            this.EditEmbedTitle.Size = new Size(0xb9, 0x43);
            this.EditEmbedTitle.TabIndex = 1;
            this.EditRomTitle.CharacterCasing = CharacterCasing.Upper;
            this.EditRomTitle.Location = new Point(0x6a, 0x15);
            this.EditRomTitle.MaxLength = 12;
            this.EditRomTitle.Name = "EditRomTitle";
            this.EditRomTitle.Size = new Size(0xba, 20);
            this.EditRomTitle.TabIndex = 0;
            this.openFileBmp.Filter = "Image Files(*.BMP;*.PNG;*.GIF)|*.BMP;*.PNG;*.GIF|All files (*.*)|*.*";
            this.openFileBmp.FileOk += new CancelEventHandler(this.openFileBmp_FileOk);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItem1, this.optionsToolStripMenuItem, this.helpToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(0x1c4, 0x18);
            this.menuStrip1.TabIndex = 7;
            this.menuStrip1.Text = "menuStrip1";
            this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { this.openToolStripMenuItem1, this.exitToolStripMenuItem1 });
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(0x23, 20);
            this.toolStripMenuItem1.Text = "File";
            this.openToolStripMenuItem1.Name = "openToolStripMenuItem1";
            this.openToolStripMenuItem1.Size = new Size(0x98, 0x16);
            this.openToolStripMenuItem1.Text = "Open";
            this.openToolStripMenuItem1.Click += new EventHandler(this.openToolStripMenuItem1_Click);
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new Size(0x98, 0x16);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new EventHandler(this.exitToolStripMenuItem1_Click);
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.selectBitmapToolStripMenuItem, this.patchPrefrencesToolStripMenuItem });
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new Size(0x38, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            this.selectBitmapToolStripMenuItem.Name = "selectBitmapToolStripMenuItem";
            this.selectBitmapToolStripMenuItem.Size = new Size(0x8a, 0x16);
            this.selectBitmapToolStripMenuItem.Text = "Select Bitmap";
            this.selectBitmapToolStripMenuItem.Click += new EventHandler(this.selectBitmapToolStripMenuItem_Click);
            this.patchPrefrencesToolStripMenuItem.Name = "patchPrefrencesToolStripMenuItem";
            this.patchPrefrencesToolStripMenuItem.Size = new Size(0x8a, 0x16);
            this.patchPrefrencesToolStripMenuItem.Text = "Settings";
            this.patchPrefrencesToolStripMenuItem.Click += new EventHandler(this.patchPrefrencesToolStripMenuItem_Click);
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(0x64, 0x16);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(0x64, 0x16);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1c4, 0x184);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.menuStrip1);
            base.MaximizeBox = false;
            base.MaximumSize = new Size(0x1cc, 422);
            base.MinimumSize = new Size(0x1cc, 422);
            base.Name = "DravaTia";
            base.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "NDS Banner Editor";
            base.Load += new EventHandler(this.Form1_Load);
            ((ISupportInitialize) this.pictureBox1).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize) this.EditBitmap).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void openFileBmp_FileOk(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Loads every field shown from the chosen file and copies the current values into the edit
        /// boxes, so applying without changes writes back what was read.
        /// </summary>
        private void OpenRom()
        {
            // A cancelled dialog leaves the path, labels and edit boxes as they were.
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The image choice is cleared before anything is read, so an image picked for an
                // earlier file is not applied to this one.
                this.openFileBmp.FileName = "";
                this.RomFile.Text = this.openFileDialog1.FileName;
                // The path is copied into NdsFile before any read, because every read below goes
                // through this instance.
                NdsIcon icon = new NdsIcon {
                    NdsFile = this.RomFile.Text
                };
                icon.GetBounds();
                icon.GetPalette();
                icon.GetTile();
                // The same bitmap is shown in both picture boxes and kept in myBitmap.
                this.myBitmap = icon.GetIcon();
                this.pictureBox1.Image = this.myBitmap;
                this.EditBitmap.Image = this.myBitmap;
                // Trailing spaces are trimmed for display; the edit boxes get these trimmed
                // values, so the title length written back comes from the trimmed text.
                this.EmbTitle.Text = icon.GetTitle(icon.GetIndex(this.comboBox1.SelectedText)).TrimEnd(new char[] { ' ' });
                // The header checksum result is shown as text, so the label reads whatever
                // Convert.ToString produces for that value.
                this.CRC.Text = Convert.ToString(icon.CheckHeaderCRC());
                this.RomTitle.Text = icon.GetROMTitle().TrimEnd(new char[] { ' ' });
                this.CountryCode.Text = icon.GetCountryCode().TrimEnd(new char[] { ' ' });
                this.EditEmbedTitle.Text = this.EmbTitle.Text;
                this.EditCountryCode.Text = this.CountryCode.Text;
                this.EditRomTitle.Text = this.RomTitle.Text;
                // The homebrew box follows the file just opened, so it is cleared again when a
                // normal image follows a homebrew one.
                if (icon.Homebrew)
                {
                    this.checkBox1.Checked = true;
                }
                else
                {
                    this.checkBox1.Checked = false;
                }
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.OpenRom();
        }

        private void openToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.OpenRom();
        }

        /// <summary>
        /// Opens the settings dialog modally; its result is ignored.
        /// </summary>
        private void patchPrefrencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new Options().ShowDialog();
        }

        /// <summary>
        /// Same reads as OpenRom but leaves the homebrew checkbox and the chosen image path
        /// unchanged.
        /// </summary>
        private void RefreshIcon()
        {
            // Called after a successful apply, so the labels show the repaired file rather than
            // the values typed in.
            NdsIcon icon = new NdsIcon {
                NdsFile = this.RomFile.Text
            };
            icon.GetBounds();
            icon.GetPalette();
            icon.GetTile();
            this.myBitmap = icon.GetIcon();
            this.pictureBox1.Image = this.myBitmap;
            // The edit preview is reset to the file's icon, so the chosen image is no longer shown
            // even though openFileBmp.FileName still holds its path.
            this.EditBitmap.Image = this.myBitmap;
            this.EmbTitle.Text = icon.GetTitle(icon.GetIndex(this.comboBox1.SelectedText)).TrimEnd(new char[] { ' ' });
            this.CRC.Text = Convert.ToString(icon.CheckHeaderCRC());
            this.RomTitle.Text = icon.GetROMTitle().TrimEnd(new char[] { ' ' });
            this.CountryCode.Text = icon.GetCountryCode().TrimEnd(new char[] { ' ' });
            this.EditEmbedTitle.Text = this.EmbTitle.Text;
            this.EditCountryCode.Text = this.CountryCode.Text;
            this.EditRomTitle.Text = this.RomTitle.Text;
        }

        private void selectBitmapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.openFileBmp.ShowDialog() == DialogResult.OK)
            {
                // ImageLocation is set and then Image replaces it; the Image assigned last is what
                // the box shows.
                this.EditBitmap.ImageLocation = this.openFileBmp.FileName;
                try
                {
                    Bitmap image = new Bitmap(this.openFileBmp.FileName);
                    this.EditBitmap.Image = image;
                }
                catch
                {
                    // On failure the name is cleared, but ImageLocation keeps the path set above.
                    this.openFileBmp.FileName = "";
                    MessageBox.Show("ERROR: Image format not supported", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// The 32 by 32 start value is replaced whenever an icon is read.
        /// </summary>
        public Bitmap myBitmap = new Bitmap(0x20, 0x20);
    }
}
