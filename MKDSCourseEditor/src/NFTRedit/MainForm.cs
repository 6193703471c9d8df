using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace NFTRedit {
	/// <summary>
	/// The font editor: opens an NFTR font, shows text typed in the dialog box drawn with it, and
	/// opens the character map to edit its glyphs.
	/// </summary>
	public partial class MainForm : Form {
		private static readonly int scale = 2;
		private Font font;
		private String path;
		private CharacterTable table = new CharacterTable();

		public MainForm(String pPath) {
			InitializeComponent();
			path = pPath;
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
				font = new Font(reader);
			}
			Text += " - " + Path.GetFileName(path);
			RedrawDialogBox();
		}

		private void AutoApplyToolStripMenuItemCheckedChanged(object sender, EventArgs e) {
			Utility.AutoApply = autoApplyToolStripMenuItem.Checked;
		}

		private void CharacterMapToolStripMenuItemClick(object sender, EventArgs e) {
			new MapForm().Show(this, font, table);
		}

		private void LoadTableToolStripMenuItemClick(object sender, EventArgs e) {
			if (openFileDialogTable.ShowDialog() == DialogResult.OK) {
				using (StreamReader reader = new StreamReader(openFileDialogTable.FileName)) {
					table.Load(reader);
				}
				RedrawDialogBox();
			}
		}

		/// <summary>
		/// Draws each line of the text glyph by glyph, twice the size: a glyph sits at the pen plus
		/// its offset, and the pen moves on by its advance. A character found in the table takes
		/// its code from there, any other its own code; one no map assigns is skipped.
		/// </summary>
		public void RedrawDialogBox() {
			String[] lines = textBoxText.Lines;
			Int32 lineHeight = font.MaxHeight + 1;
			Bitmap box = new Bitmap(scale * 256, scale * lineHeight * Math.Max(lines.Length, 1));
			using (Graphics g = Graphics.FromImage(box)) {
				g.Clear(Color.White);
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				for (Int32 line = 0; line < lines.Length; line++) {
					Int32 x = 0;
					foreach (Char c in lines[line]) {
						Character glyph = font.GetTileByCode(table.Exists(c) ? table.GetCodeByChar(c) : (UInt16)c);
						if (glyph == null) {
							continue;
						}
						g.DrawImage(glyph.Tile, scale * (x + glyph.OffsetX), scale * line * lineHeight, scale * font.MaxWidth, scale * font.MaxHeight);
						x += glyph.Width;
					}
				}
			}
			if (pictureBoxDialog.Image != null) {
				pictureBoxDialog.Image.Dispose();
			}
			pictureBoxDialog.Image = box;
		}

		private void SaveTableToolStripMenuItemClick(object sender, EventArgs e) {
			if (saveFileDialogTable.ShowDialog() == DialogResult.OK) {
				using (StreamWriter writer = new StreamWriter(saveFileDialogTable.FileName)) {
					table.Save(writer);
				}
			}
		}

		private void SaveToolStripMenuItemClick(object sender, EventArgs e) {
			using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
				font.Save(writer);
			}
		}

		private void TextBoxTextTextChanged(object sender, EventArgs e) {
			RedrawDialogBox();
		}
	}
}
