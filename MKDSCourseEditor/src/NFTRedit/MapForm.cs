/*
 * Shows every tile of a font as a grid in a scrolling picture box, highlights the hovered and the
 * selected tile by recolouring transparent pixels, and edits the selected tile in an enlarged
 * pixel grid next to its spacing values and mapped character. Show or ShowDialog must come first:
 * they set the parent, font and table and then call Initialize, which sizes the editor and builds
 * the map. Edits go into the working tileBuffer and the text boxes, then into the font and table
 * either through the Apply button or at once when Utility.AutoApply is set, and each apply asks
 * the parent to redraw its dialog box. Ctrl+C and Ctrl+V move one tile through the clipboard as a
 * Base64 string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace NFTRedit {
	public partial class MapForm : Form {
		public MapForm() {
			InitializeComponent();
		}

		/// <summary>
		/// Clipboard payload rebuilt by Deserialize, holding the tile image and the three spacing
		/// bytes.
		/// </summary>
		private class CharacterData {
			public Bitmap Tile;
			public Byte OffsetX;
			public Byte LetterWidth;
			public Byte Width;
		}

		/// <summary>
		/// Shared by every MapForm: DrawTile swaps in the hover or selected table only for one draw
		/// and then restores colorMap, so any other draw maps transparent pixels to the panel
		/// colour.
		/// </summary>
		private static ImageAttributes attr;
		private static ColorMap[] colorMap = new ColorMap[1] { new ColorMap() };
		private static Color panelBackgroundColor = Color.FromArgb(239, 222, 198);
		/// <summary>
		/// Each tile pixel is shown as an 8 × 8 block in panelTile, and mouse positions there are
		/// divided by it.
		/// </summary>
		private static readonly int scale = 8;
		private static Color tileBackgroundColor = Color.FromArgb(0, 0, 0, 0);
		/// <summary>
		/// hoverMap and selectedMap are declared lower down, but static field initializers run
		/// before this body, so their ColorMap entries already exist here.
		/// </summary>
		static MapForm() {
			colorMap[0].OldColor = Color.FromArgb(0, 0, 0, 0);
			colorMap[0].NewColor = Color.FromArgb(239, 222, 198);
			hoverMap[0].OldColor = Color.FromArgb(0, 0, 0, 0);
			hoverMap[0].NewColor = Color.FromArgb(255, 255, 102);
			selectedMap[0].OldColor = Color.FromArgb(0, 0, 0, 0);
			selectedMap[0].NewColor = Color.FromArgb(153, 255, 51);
			MapForm.attr = new ImageAttributes();
			MapForm.attr.SetRemapTable(MapForm.colorMap);
		}
		private Font font;
		private Bitmap gridBuffer;
		private int hoverIndex = -1;
		private static ColorMap[] hoverMap = new ColorMap[1] { new ColorMap() };

		private int hoverX = -1;
		private int hoverY = -1;
		private Bitmap mapBuffer;
		/// <summary>
		/// Columns in the map grid, set by RecalculateMapDimensions from the panel width and used
		/// by every index-to-cell calculation.
		/// </summary>
		private int numCols = 1;
		private int numRows = 1;
		/// <summary>
		/// Set while code fills the text boxes or the track bar, so TextBoxTextChanged and
		/// TrackBarIntensityScroll do not treat those changes as user edits.
		/// </summary>
		private bool isLoading = false;
		private MainForm parent;
		private int selectedIndex = -1;
		/// <summary>
		/// Index into font.Dots used as the left-button pen; right-click always draws Dots[0].
		/// </summary>
		private int selectedIntensity;
		private static ColorMap[] selectedMap = new ColorMap[1] { new ColorMap() };
		private CharacterTable table;
		/// <summary>
		/// Working copy of the tile being edited; it reaches the font only through ApplyTile.
		/// </summary>
		private Bitmap tileBuffer;
		private List<Char> validDec = new List<Char>(new Char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
		/// <summary>
		/// Three cases. An empty box removes the tile's mapping. A character that is already mapped
		/// is left alone if it maps to this tile, or else raises an error and leaves the table
		/// unchanged; the other apply steps in ButtonApplyClick still run. An unused character is
		/// reassigned to the tile's code.
		/// </summary>
		private void ApplyCharacter() {
			Character tile = font.GetTileByIndex((UInt16)selectedIndex);
			// Free up replaced character
			if (textBoxCharacter.Text.Length == 0) {
				if (table.Exists(tile.Code)) {
					table.Remove(tile.Code);
				}
			}
			else if (table.Exists(textBoxCharacter.Text[0])) {
				Char textBoxChar = textBoxCharacter.Text[0];
				if (table.GetCodeByChar(textBoxChar) != tile.Code) {
					MessageBox.Show("Error: Character is already in use", "Invalid value");
					textBoxCharacter.Focus();
				}
			}
			else {
				// Reassign old character,
				// new character is not used
				table.Reassign(tile.Code, textBoxCharacter.Text[0]);
			}
		}

		/// <summary>
		/// Properties[i][2] holds the same value as tile.Width; both are written so the font data
		/// and the Character object agree.
		/// </summary>
		private void ApplyNextOffset() {
			Character tile = font.GetTileByIndex((UInt16)selectedIndex);
			Byte nextWidth = (Byte)Int16.Parse(textBoxNextOffset.Text);
			font.Properties[selectedIndex][2] = nextWidth;
			tile.Width = nextWidth;
		}

		/// <summary>
		/// Properties[i][0] mirrors tile.OffsetX.
		/// </summary>
		private void ApplyOffset() {
			Character tile = font.GetTileByIndex((UInt16)selectedIndex);
			Byte newOffset = (Byte)Int16.Parse(textBoxOffset.Text);
			font.Properties[selectedIndex][0] = newOffset;
			tile.OffsetX = newOffset;
		}

		/// <summary>
		/// The old bitmap is disposed and a copy of tileBuffer is stored, so later pixel edits
		/// change only the working copy until the next apply; tile.Tile and font.Tiles then hold
		/// the same bitmap.
		/// </summary>
		private void ApplyTile() {
			Character tile = font.GetTileByIndex((UInt16)selectedIndex);
			tile.Tile.Dispose();
			tile.Tile = new Bitmap(tileBuffer);
			font.Tiles[selectedIndex] = tile.Tile;
			DrawTile(selectedIndex);
		}

		private void ApplyWidth() {
			Character tile = font.GetTileByIndex((UInt16)selectedIndex);
			Byte newWidth = (Byte)Int16.Parse(textBoxWidth.Text);
			font.Properties[selectedIndex][1] = newWidth;
			tile.LetterWidth = newWidth;
		}

		/// <summary>
		/// ApplyTile runs last and redraws the map cell, so the grid shows the tile after all the
		/// values are written.
		/// </summary>
		private void ButtonApplyClick(object sender, EventArgs e) {
			ApplyCharacter();
			ApplyOffset();
			ApplyWidth();
			ApplyNextOffset();
			ApplyTile();
			buttonApply.Enabled = false;
			parent.RedrawDialogBox();
		}
		/// <summary>
		/// Both the old and the new cell are redrawn so the highlight moves; the fields follow the
		/// hover only while nothing is selected.
		/// </summary>
		private void ChangeHover(Int32 x, Int32 y, Int32 index) {
			Int32 oldHoverIndex = hoverIndex;
			hoverX = x;
			hoverY = y;
			hoverIndex = index;
			if (oldHoverIndex != -1) {
				DrawTile(oldHoverIndex);
			}
			if (hoverIndex != -1) {
				DrawTile(hoverIndex);
			}
			pictureBoxMap.Invalidate();
			if (selectedIndex == -1) {
				LoadTileFields();
			}
		}

		private void ChangeSelected(Int32 index) {
			Int32 oldSelectedIndex = selectedIndex;
			selectedIndex = index;
			if (oldSelectedIndex != -1) {
				DrawTile(oldSelectedIndex);
			}
			if (selectedIndex != -1) {
				DrawTile(selectedIndex);
			}
			pictureBoxMap.Invalidate();

			// Auto scroll logic
			if (selectedIndex != -1) {
				// Rows are MaxHeight + 1 pixels apart. With MaxHeight 15, 10 columns and index 37,
				// the row is 3, topDist is 48 and bottomDist is 4 × 16 + 3 = 67.
				Int32 selectedRow = selectedIndex / numCols;
				Int32 topDist = selectedRow * (font.MaxHeight + 1);
				Int32 bottomDist = (selectedRow + 1) * (font.MaxHeight + 1) + 3;
				// Scroll up
				Int32 viewTop = -panelMap.AutoScrollPosition.Y;
				if (viewTop > topDist) {
					panelMap.AutoScrollPosition = new Point(0, topDist);
				}
				// Scroll down
				Int32 viewBottom = panelMap.Height - panelMap.AutoScrollPosition.Y;
				if (viewBottom < bottomDist) {
					panelMap.AutoScrollPosition = new Point(0, bottomDist - panelMap.Height);
				}
			}
			LoadTileFields();
		}
		private void CopyCharacter() {
			if (selectedIndex >= 0 && selectedIndex < font.Tiles.Length && font.GetTileByIndex((UInt16)selectedIndex) != null) {
				Character tile = font.GetTileByIndex((UInt16)selectedIndex);
				Clipboard.SetData("NFTRChar", Serialize(tile));
			}
		}

		/// <summary>
		/// Reads the layout Serialize writes: three bytes, an Int32 length, then that many PNG
		/// bytes. The image is copied into a new Bitmap because an Image loaded from a stream needs
		/// that stream for its whole life, and both streams close here.
		/// </summary>
		private CharacterData Deserialize(String serializationString) {
			Byte[] raw = Convert.FromBase64String(serializationString);
			using (MemoryStream ms = new MemoryStream(raw))
			using (BinaryReader reader = new BinaryReader(ms)) {
				CharacterData data = new CharacterData();
				data.OffsetX = reader.ReadByte();
				data.LetterWidth = reader.ReadByte();
				data.Width = reader.ReadByte();
				Int32 imageLength = reader.ReadInt32();
				using (MemoryStream imageStream = new MemoryStream(reader.ReadBytes(imageLength)))
				using (Image image = Image.FromStream(imageStream)) {
					data.Tile = new Bitmap(image);
				}
				return data;
			}
		}

		protected override void Dispose(Boolean disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// numRows rounds up, so 100 tiles in 12 columns give 9 rows. Each cell takes one extra
		/// pixel of white gap, and the trailing gap is dropped: 12 columns of an 8-wide font give a
		/// map 12 × 9 − 1 = 107 pixels wide.
		/// </summary>
		private void DrawMap() {
			numRows = (Int32)Math.Ceiling(1.0 * font.Tiles.Length / numCols);
			Int32 cellWidth = font.MaxWidth + 1;
			Int32 cellHeight = font.MaxHeight + 1;
			mapBuffer = new Bitmap(numCols * cellWidth - 1, numRows * cellHeight - 1);
			Graphics g = Graphics.FromImage(mapBuffer);
			g.Clear(Color.White);
			g.Dispose();
			for (Int32 index = 0; index < font.Tiles.Length; index++) {
				DrawTile(index);
			}
			pictureBoxMap.Image = mapBuffer;
		}
		private void DrawPixel(Int32 x, Int32 y, Int32 intensity) {
			// A tile that no code maps to has no character to edit, and its fields stay empty.
			if (selectedIndex == -1 || font.GetTileByIndex((UInt16)selectedIndex) == null) {
				return;
			}
			// Mouse events arrive from the whole panel, including its border, so points outside
			// the tile are dropped.
			if (x < 0 || x >= font.MaxWidth || y < 0 || y >= font.MaxHeight) {
				return;
			}
			Graphics g = Graphics.FromImage(tileBuffer);
			// The pixel is cleared to transparent first, so a partly transparent dot replaces the
			// old pixel instead of blending with it.
			tileBuffer.SetPixel(x, y, tileBackgroundColor);
			g.DrawImageUnscaled(font.Dots[intensity], x, y);
			g.Dispose();
			panelTile.Invalidate();
			if (!Utility.AutoApply) {
				buttonApply.Enabled = true;
			}
			else {
				ApplyTile();
				parent.RedrawDialogBox();
			}
		}
		private void DrawTile(Int32 index) {
			if (index < 0 || index >= font.Tiles.Length) {
				return;
			}
			Int32 cellWidth = font.MaxWidth + 1;
			Int32 cellHeight = font.MaxHeight + 1;
			// Index 25 with 10 columns, MaxWidth 8 and MaxHeight 12 lands at cellX 5 × 9 = 45 and
			// cellY 2 × 13 = 26.
			Int32 cellX = (index % numCols) * cellWidth;
			Int32 cellY = (index / numCols) * cellHeight;
			Rectangle bounds = new Rectangle(cellX, cellY, font.MaxWidth, font.MaxHeight);
			Graphics g = Graphics.FromImage(mapBuffer);
			Brush background = new SolidBrush(Color.White);
			// The cell is filled white first, since the tile is drawn over it and its transparent
			// pixels would otherwise keep the old highlight.
			g.FillRectangle(background, bounds);
			if (index == selectedIndex) {
				attr.SetRemapTable(MapForm.selectedMap);
			}
			else if (index == hoverIndex) {
				attr.SetRemapTable(MapForm.hoverMap);
			}
			g.DrawImage(font.Tiles[index], bounds, 0, 0, font.MaxWidth, font.MaxHeight, GraphicsUnit.Pixel, attr);
			attr.SetRemapTable(MapForm.colorMap);
			g.Dispose();
			pictureBoxMap.Invalidate();
		}
		private void Initialize() {
			// Set tile view size
			trackBarIntensity.Maximum = font.Dots.Length - 1;
			trackBarIntensity.Value = trackBarIntensity.Maximum;
			selectedIntensity = trackBarIntensity.Maximum;
			textBoxMaxWidth.Text = "" + font.MaxWidth;
			textBoxMaxHeight.Text = "" + font.MaxHeight;
			// sizeX and sizeY are how far panelTile must grow to show the tile at scale plus a
			// 2-pixel border. A 16 × 16 font needs 130 − 98 = 32 more in each direction, while a
			// 12-wide font needs none.
			Int32 sizeX = scale * font.MaxWidth + 2 - panelTile.Width;
			Int32 sizeY = scale * font.MaxHeight + 2 - panelTile.Height;
			// Shrinking stops at the group box minimum: an 8-wide font gives sizeX −32, which
			// would leave 78 < 110, so sizeX becomes 0.
			if (groupBoxTile.Width + sizeX < groupBoxTile.MinimumSize.Width) {
				sizeX = groupBoxTile.MinimumSize.Width - groupBoxTile.Width;
			}
			if (groupBoxTile.Height + sizeY < groupBoxTile.MinimumSize.Height) {
				sizeY = groupBoxTile.MinimumSize.Height - groupBoxTile.Height;
			}
			// Right is dropped while the form is resized, so the map keeps its width and only the
			// tile editor grows.
			panelMap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.Size = new Size(Width + sizeX, Height + sizeY);
			// The group box is anchored right and moved with the form, so this puts its left edge
			// back and widens it instead.
			groupBoxTile.Left -= sizeX;
			groupBoxTile.Width += sizeX;
			groupBoxTile.Height += sizeY;
			// Controls below panelTile are moved down by the height it gains.
			buttonApply.Top += sizeY;
			labelNextTile.Top += sizeY;
			textBoxNextOffset.Top += sizeY;
			labelOffset.Top += sizeY;
			textBoxOffset.Top += sizeY;
			labelWidth.Top += sizeY;
			textBoxWidth.Top += sizeY;
			panelTile.Width = scale * font.MaxWidth + 2;
			panelTile.Height = scale * font.MaxHeight + 2;
			tileBuffer = new Bitmap(font.MaxWidth, font.MaxHeight);
			gridBuffer = new Bitmap(panelTile.Width, panelTile.Height);
			Graphics bg = Graphics.FromImage(gridBuffer);
			bg.Clear(Color.Transparent);
			Pen p = new Pen(Color.Red);
			// Red lines are drawn only between tile pixels, from 1 to Max − 1, so the outer border
			// stays free of grid lines.
			for (Int32 y = 1; y < font.MaxHeight; ++y) {
				bg.DrawLine(p, 0, y * scale, panelTile.Width, y * scale);
			}
			for (Int32 x = 1; x < font.MaxWidth; ++x) {
				bg.DrawLine(p, x * scale, 0, x * scale, panelTile.Height);
			}
			bg.Dispose();
			panelMap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			RecalculateMapDimensions();
		}
		/// <summary>
		/// The selected tile wins over the hovered one. The code is shown as four lowercase hex
		/// digits. Emptied number boxes are refilled with 0 by TextBoxTextChanged before its
		/// isLoading check, so with no tile the three number boxes show 0.
		/// </summary>
		private void LoadTileFields() {
			Character tile = null;
			isLoading = true;
			if (selectedIndex >= 0) {
				tile = font.GetTileByIndex((UInt16)selectedIndex);
			}
			else if (hoverIndex >= 0) {
				tile = font.GetTileByIndex((UInt16)hoverIndex);
			}
			if (tile != null) {
				textBoxMapping.Text = String.Format("{0:x4}", tile.Code);
				if (table.Exists(tile.Code)) {
					textBoxCharacter.Text = "" + table.GetCharByCode(tile.Code);
				}
				else {
					textBoxCharacter.Text = "";
				}
				tileBuffer = new Bitmap(tile.Tile);
				textBoxWidth.Text = "" + tile.LetterWidth;
				textBoxOffset.Text = "" + tile.OffsetX;
				textBoxNextOffset.Text = "" + tile.Width;
			}
			else {
				textBoxMapping.Text = "";
				textBoxCharacter.Text = "";
				tileBuffer = new Bitmap(font.MaxWidth, font.MaxHeight);
				textBoxWidth.Text = "";
				textBoxOffset.Text = "";
				textBoxNextOffset.Text = "";
			}
			buttonApply.Enabled = false;
			isLoading = false;
			panelTile.Invalidate();
		}
		private void MapFormResize(object sender, EventArgs e) {
			RecalculateMapDimensions();
		}
		/// <summary>
		/// Divides the panel point by scale to get the tile pixel: panel point (37, 20) is tile
		/// pixel (4, 2).
		/// </summary>
		private void PanelTileMouseDown(object sender, MouseEventArgs e) {
			Int32 x = e.X / scale;
			Int32 y = e.Y / scale;
			if (e.Button == MouseButtons.Left) {
				DrawPixel(x, y, selectedIntensity); 
			}
			else if (e.Button == MouseButtons.Right) {
				DrawPixel(x, y, 0); 
			}
			panelTile.Select();
		}
		private void PanelTileMouseMove(object sender, MouseEventArgs e) {
			Int32 x = e.X / scale;
			Int32 y = e.Y / scale;
			if (e.Button == MouseButtons.Left) {
				DrawPixel(x, y, selectedIntensity); 
			}
			else if (e.Button == MouseButtons.Right) {
				DrawPixel(x, y, 0); 
			}
		}
		private void PanelTileMouseWheel(object sender, MouseEventArgs e) {
			// One wheel notch is 120, so each notch moves the pen by one intensity, clamped to the
			// Dots range.
			Int32 intensity = selectedIntensity + (e.Delta / 120);
			if (intensity < 0) {
				intensity = 0;
			}
			else if (intensity >= font.Dots.Length) {
				intensity = font.Dots.Length - 1;
			}
			isLoading = true;
			selectedIntensity = intensity;
			trackBarIntensity.Value = selectedIntensity;
			isLoading = false;
		}
		private void PanelTilePaint(object sender, PaintEventArgs e) {
			Graphics g = panelTile.CreateGraphics();
			g.Clear(panelBackgroundColor);
			if (tileBuffer != null) {
				// The tile is copied one pixel in from the top-left corner of a bitmap one pixel
				// larger, then enlarged without smoothing and shifted up and left by half a scaled
				// pixel.
				Bitmap tileView = new Bitmap(tileBuffer.Width + 1, tileBuffer.Height + 1);
				Graphics tvg = Graphics.FromImage(tileView);
				tvg.DrawImageUnscaled(tileBuffer, 1, 1);
				tvg.Dispose();				
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				Int32 offset = -scale / 2;
				// With a scale of 1, −1 / 2 is 0 in integer division, so the shift is forced to
				// −1.
				if (offset == 0) {
					offset = -1;
				}
				Rectangle dest = new Rectangle(offset, offset, tileView.Width * scale, tileView.Height * scale);
				g.DrawImage(tileView, dest, 0, 0, tileView.Width, tileView.Height, GraphicsUnit.Pixel);
				tileView.Dispose();
				g.DrawImageUnscaled(gridBuffer, 0, 0);
			}
			g.Dispose();
		}

		/// <summary>
		/// The copied image is drawn into the existing font bitmap after clearing it, and the three
		/// values go to both Properties and the Character. ChangeSelected on the same index redraws
		/// the cell and reloads the fields.
		/// </summary>
		private void PasteCharacter() {
			if (selectedIndex >= 0 && selectedIndex < font.Tiles.Length && font.GetTileByIndex((UInt16)selectedIndex) != null) {
				Object objectData = Clipboard.GetData("NFTRChar");
				if (objectData != null) {
					CharacterData copiedCharacter = Deserialize(objectData.ToString());
					if (copiedCharacter != null) {
						Graphics graphics = Graphics.FromImage(font.Tiles[selectedIndex]);
						graphics.Clear(Color.Transparent);
						graphics.DrawImage(copiedCharacter.Tile, 0, 0);
						font.Properties[selectedIndex][0] = copiedCharacter.OffsetX;
						font.Properties[selectedIndex][1] = copiedCharacter.LetterWidth;
						font.Properties[selectedIndex][2] = copiedCharacter.Width;
						Character tile = font.GetTileByIndex((UInt16)selectedIndex);
						tile.OffsetX = copiedCharacter.OffsetX;
						tile.LetterWidth = copiedCharacter.LetterWidth;
						tile.Width = copiedCharacter.Width;
						ChangeSelected(selectedIndex);
					}
				}
			}
		}
		/// <summary>
		/// Clicking outside the tiles or on the tile already selected clears the selection.
		/// </summary>
		private void PictureBoxMapClick(object sender, EventArgs e) {
			if (hoverIndex == -1) {
				ChangeSelected(-1);
			}
			else if (selectedIndex == hoverIndex) {
				ChangeSelected(-1);
			}
			else {
				ChangeSelected(hoverIndex);
			}
			pictureBoxMap.Select();
		}
		private void PictureBoxMapMouseLeave(object sender, EventArgs e) {
			ChangeHover(-1, -1, -1);
		}
		private void PictureBoxMapMouseMove(object sender, MouseEventArgs e) {
			// Cells are MaxWidth + 1 pixels wide: with MaxWidth 8, x = 50 is column 5. Points past
			// the last tile in a partial row give index −1.
			Int32 x = e.X / (font.MaxWidth + 1);
			Int32 y = e.Y / (font.MaxHeight + 1);
			Int32 index = (y * numCols) + x;
			if (index < 0 || index >= font.Tiles.Length) {
				x = -1;
				y = -1;
				index = -1;
			}
			if (index != hoverIndex) {
				ChangeHover(x, y, index);
			}
		}
		private void PictureBoxMapPreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			Int32 index = selectedIndex;
			if (e.KeyCode == Keys.Left) {
				index--;
			}
			else if (e.KeyCode == Keys.Right) {
				index++;
			}
			else if (e.KeyCode == Keys.Up) {
				index -= numCols;
			}
			else if (e.KeyCode == Keys.Down) {
				index += numCols;
			}
			else if (e.KeyCode == Keys.PageUp) {
				// A page moves by the number of whole rows visible minus one: a 335-pixel panel
				// with MaxHeight 15 fits 20 rows, so 19.
				Int32 row = (panelMap.Height / (font.MaxHeight + 1)) - 1;
				index -= row * numCols;
			}
			else if (e.KeyCode == Keys.PageDown) {
				Int32 row = (panelMap.Height / (font.MaxHeight + 1)) - 1;
				index += row * numCols;
			}
			else if (e.KeyCode == Keys.Home) {
				index = 0;
			}
			else if (e.KeyCode == Keys.End) {
				index = font.Tiles.Length - 1;
			}
			else if (e.KeyCode == Keys.C && (e.Modifiers & Keys.Control) == Keys.Control) {
				CopyCharacter();
			}
			else if (e.KeyCode == Keys.V && (e.Modifiers & Keys.Control) == Keys.Control) {
				PasteCharacter();
			}
			// With nothing selected, index starts at −1, so this clamp selects the first tile on
			// any key, listed or not.
			if (index < 0) {
				index = 0;
			}
			if (index >= font.Tiles.Length) {
				index = font.Tiles.Length - 1;
			}
			if (index != selectedIndex) {
				ChangeSelected(index);
			}
		}
		/// <summary>
		/// Keeps 20 pixels of the panel width free of columns: a 204-wide panel with MaxWidth 8
		/// gives 184 / 9 = 20 columns. The map is rebuilt only when that count changes.
		/// </summary>
		private void RecalculateMapDimensions() {
			// A minimized form reports height zero, and rebuilding the map then would size it from
			// a collapsed panel. Mono scales the form inside InitializeComponent, before Show hands
			// over the font.
			if (panelMap.Height == 0 || font == null) {
				return;
			}
			Int32 width = (panelMap.Width - 20) / (font.MaxWidth + 1);
			if (width != numCols) {
				numCols = width;
				DrawMap();
			}
		}

		// Converts a character's spacing values and tile image (as PNG)
		// into a Base64 string for the clipboard.
		private String Serialize(Character tile) {
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(ms)) {
				// BinaryWriter writes the Int32 length in little-endian order, and Deserialize
				// reads it back the same way.
				writer.Write((Byte)tile.OffsetX);
				writer.Write((Byte)tile.LetterWidth);
				writer.Write((Byte)tile.Width);
				using (MemoryStream imageStream = new MemoryStream()) {
					tile.Tile.Save(imageStream, ImageFormat.Png);
					Byte[] image = imageStream.ToArray();
					writer.Write(image.Length);
					writer.Write(image);
				}
				writer.Flush();
				return Convert.ToBase64String(ms.ToArray());
			}
		}
		/// <summary>
		/// parent, font and table must be set before Initialize, which reads the font and builds
		/// the map.
		/// </summary>
		public void Show(MainForm pParent, Font pFont, CharacterTable pTable) {
			parent = pParent;
			font = pFont;
			table = pTable;
			Initialize();
			base.Show();
		}

		public void ShowDialog(MainForm pParent, Font pFont, CharacterTable pTable) {
			parent = pParent;
			font = pFont;
			table = pTable;
			Initialize();
			base.ShowDialog();
		}
		private void TextBoxKeyPress(object sender, KeyPressEventArgs e) {
			// Only digits and backspace (char 8) reach the number boxes.
			if (e.KeyChar != 8 && !validDec.Contains(e.KeyChar)) {
				e.Handled = true;
			}
		}
		private void TextBoxTextChanged(object sender, EventArgs e) {
			TextBox s = sender as TextBox;
			// An emptied number box is set back to 0, which keeps Int16.Parse in the apply methods
			// from getting an empty string. The character box may stay empty to remove the
			// mapping.
			if (s.Text.Length == 0 && s != textBoxCharacter) {
				s.Text = "0";
				s.SelectAll();
			}
			// Only the value that changed is applied; pixel edits go through DrawPixel, not
			// through here.
			if (isLoading || selectedIndex == -1 || font.GetTileByIndex((UInt16)selectedIndex) == null) {
				return;
			}
			if (!Utility.AutoApply) {
				buttonApply.Enabled = true;
			}
			else {
				if (sender == textBoxCharacter) {
					ApplyCharacter();
				}
				else if (sender == textBoxOffset) {
					ApplyOffset();
				}
				else if (sender == textBoxWidth) {
					ApplyWidth();
				}
				else if (sender == textBoxNextOffset) {
					ApplyNextOffset();
				}
				parent.RedrawDialogBox();
			}
		}
		private void TrackBarIntensityScroll(object sender, EventArgs e) {
			if (!isLoading) {
				selectedIntensity = trackBarIntensity.Value;
				// The dot is drawn over one background-coloured pixel, so the swatch shows how a
				// partly transparent dot looks on the panel.
				Bitmap penBuffer = new Bitmap(1, 1);
				penBuffer.SetPixel(0, 0, MapForm.panelBackgroundColor);
				Graphics g = Graphics.FromImage(penBuffer);
				g.DrawImageUnscaled(font.Dots[selectedIntensity], 0, 0);
				g.Dispose();
				panelPen.BackColor = penBuffer.GetPixel(0, 0);
				penBuffer.Dispose();
			}
		}
	}
}
