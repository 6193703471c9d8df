namespace MKDS_Course_Editor
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nKMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kCLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nCLRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nSBTPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nSBMDToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.nSCRNCGRNCLRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lZ77DecompressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.decompressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nSBMDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToNSBTXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToOBJToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importNSBTXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.staffGhostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createFromMemoryDumpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sDATToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sWARSWAVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sWAVWAVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sTRMWAVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wAVSTRMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wAVSWAVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mIDSSEQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aRM9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.overlayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compressToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.overlayDecompressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.decompressToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.editOverlaysInRomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.nDSBannerEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateCoursePictureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.form2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gCNToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bCKNSBCAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bMDNSBMDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bCOOBJToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mKDSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.courseEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nitroIntermediateFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fixUVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cWAVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.setFileAssociationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.treeView2 = new System.Windows.Forms.TreeView();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.openFileDialog3 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog3 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog4 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog4 = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openInHexeditorToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog5 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog6 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog5 = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog7 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog8 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog6 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog9 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog10 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog7 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog8 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog11 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog9 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog12 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog10 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog13 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog14 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog11 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog15 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog16 = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openInHexeditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog17 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog18 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog19 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog20 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog12 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog21 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog13 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog22 = new System.Windows.Forms.OpenFileDialog();
            this.iNCGR1 = new Tinke.iNCGR();
            this.openFileDialog23 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog24 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog14 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog25 = new System.Windows.Forms.OpenFileDialog();
            this.cBMDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog26 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(798, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nKMToolStripMenuItem,
            this.kCLToolStripMenuItem,
            this.nCLRToolStripMenuItem,
            this.nSBTPToolStripMenuItem,
            this.nSBMDToolStripMenuItem1,
            this.nSCRNCGRNCLRToolStripMenuItem});
            this.newToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.newToolStripMenuItem.Text = "&New";
            // 
            // nKMToolStripMenuItem
            // 
            this.nKMToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("nKMToolStripMenuItem.Image")));
            this.nKMToolStripMenuItem.Name = "nKMToolStripMenuItem";
            this.nKMToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.nKMToolStripMenuItem.Text = "NKM File";
            // 
            // kCLToolStripMenuItem
            // 
            this.kCLToolStripMenuItem.Name = "kCLToolStripMenuItem";
            this.kCLToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.kCLToolStripMenuItem.Text = "KCL";
            this.kCLToolStripMenuItem.Click += new System.EventHandler(this.kCLToolStripMenuItem_Click);
            // 
            // nCLRToolStripMenuItem
            // 
            this.nCLRToolStripMenuItem.Image = global::MKDS_Course_Editor.Properties.Resources.palette;
            this.nCLRToolStripMenuItem.Name = "nCLRToolStripMenuItem";
            this.nCLRToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.nCLRToolStripMenuItem.Text = "NCLR";
            this.nCLRToolStripMenuItem.Click += new System.EventHandler(this.nCLRToolStripMenuItem_Click);
            // 
            // nSBTPToolStripMenuItem
            // 
            this.nSBTPToolStripMenuItem.Name = "nSBTPToolStripMenuItem";
            this.nSBTPToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.nSBTPToolStripMenuItem.Text = "NSBTP";
            this.nSBTPToolStripMenuItem.Click += new System.EventHandler(this.nSBTPToolStripMenuItem_Click);
            // 
            // nSBMDToolStripMenuItem1
            // 
            this.nSBMDToolStripMenuItem1.Name = "nSBMDToolStripMenuItem1";
            this.nSBMDToolStripMenuItem1.Size = new System.Drawing.Size(178, 22);
            this.nSBMDToolStripMenuItem1.Text = "NSBMD";
            this.nSBMDToolStripMenuItem1.Click += new System.EventHandler(this.nSBMDToolStripMenuItem1_Click);
            // 
            // nSCRNCGRNCLRToolStripMenuItem
            // 
            this.nSCRNCGRNCLRToolStripMenuItem.Name = "nSCRNCGRNCLRToolStripMenuItem";
            this.nSCRNCGRNCLRToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.nSCRNCGRNCLRToolStripMenuItem.Text = "NSCR, NCGR, NCLR";
            this.nSCRNCGRNCLRToolStripMenuItem.Click += new System.EventHandler(this.nSCRNCGRNCLRToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem1,
            this.openTextureToolStripMenuItem});
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem1
            // 
            this.openToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem1.Image")));
            this.openToolStripMenuItem1.Name = "openToolStripMenuItem1";
            this.openToolStripMenuItem1.Size = new System.Drawing.Size(166, 22);
            this.openToolStripMenuItem1.Text = "&Open";
            this.openToolStripMenuItem1.Click += new System.EventHandler(this.openToolStripMenuItem1_Click);
            // 
            // openTextureToolStripMenuItem
            // 
            this.openTextureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openTextureToolStripMenuItem.Image")));
            this.openTextureToolStripMenuItem.Name = "openTextureToolStripMenuItem";
            this.openTextureToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.openTextureToolStripMenuItem.Text = "Open Second File";
            this.openTextureToolStripMenuItem.Click += new System.EventHandler(this.openTextureToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(143, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveAsToolStripMenuItem.Text = "Save &As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(143, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lZ77DecompressToolStripMenuItem,
            this.nSBMDToolStripMenuItem,
            this.staffGhostToolStripMenuItem,
            this.sDATToolStripMenuItem,
            this.aRM9ToolStripMenuItem,
            this.generateCoursePictureToolStripMenuItem,
            this.testFormToolStripMenuItem,
            this.form2ToolStripMenuItem,
            this.gCNToolStripMenuItem,
            this.mKDSToolStripMenuItem,
            this.nitroIntermediateFormatToolStripMenuItem,
            this.dSToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // lZ77DecompressToolStripMenuItem
            // 
            this.lZ77DecompressToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compressToolStripMenuItem,
            this.decompressToolStripMenuItem});
            this.lZ77DecompressToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("lZ77DecompressToolStripMenuItem.Image")));
            this.lZ77DecompressToolStripMenuItem.Name = "lZ77DecompressToolStripMenuItem";
            this.lZ77DecompressToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.lZ77DecompressToolStripMenuItem.Text = "&LZ77";
            // 
            // compressToolStripMenuItem
            // 
            this.compressToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("compressToolStripMenuItem.Image")));
            this.compressToolStripMenuItem.Name = "compressToolStripMenuItem";
            this.compressToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.compressToolStripMenuItem.Text = "&Compress";
            this.compressToolStripMenuItem.Click += new System.EventHandler(this.compressToolStripMenuItem_Click);
            // 
            // decompressToolStripMenuItem
            // 
            this.decompressToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("decompressToolStripMenuItem.Image")));
            this.decompressToolStripMenuItem.Name = "decompressToolStripMenuItem";
            this.decompressToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.decompressToolStripMenuItem.Text = "&Decompress";
            this.decompressToolStripMenuItem.Click += new System.EventHandler(this.decompressToolStripMenuItem_Click);
            // 
            // nSBMDToolStripMenuItem
            // 
            this.nSBMDToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToNSBTXToolStripMenuItem,
            this.convertToOBJToolStripMenuItem,
            this.importNSBTXToolStripMenuItem});
            this.nSBMDToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("nSBMDToolStripMenuItem.Image")));
            this.nSBMDToolStripMenuItem.Name = "nSBMDToolStripMenuItem";
            this.nSBMDToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.nSBMDToolStripMenuItem.Text = "&NSBMD";
            // 
            // exportToNSBTXToolStripMenuItem
            // 
            this.exportToNSBTXToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportToNSBTXToolStripMenuItem.Image")));
            this.exportToNSBTXToolStripMenuItem.Name = "exportToNSBTXToolStripMenuItem";
            this.exportToNSBTXToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.exportToNSBTXToolStripMenuItem.Text = "&Export to NSBTX";
            this.exportToNSBTXToolStripMenuItem.Click += new System.EventHandler(this.exportToNSBTXToolStripMenuItem_Click);
            // 
            // convertToOBJToolStripMenuItem
            // 
            this.convertToOBJToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("convertToOBJToolStripMenuItem.Image")));
            this.convertToOBJToolStripMenuItem.Name = "convertToOBJToolStripMenuItem";
            this.convertToOBJToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.convertToOBJToolStripMenuItem.Text = "&Convert to OBJ";
            this.convertToOBJToolStripMenuItem.Click += new System.EventHandler(this.convertToOBJToolStripMenuItem_Click);
            // 
            // importNSBTXToolStripMenuItem
            // 
            this.importNSBTXToolStripMenuItem.Enabled = false;
            this.importNSBTXToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("importNSBTXToolStripMenuItem.Image")));
            this.importNSBTXToolStripMenuItem.Name = "importNSBTXToolStripMenuItem";
            this.importNSBTXToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.importNSBTXToolStripMenuItem.Text = "&Import NSBTX";
            this.importNSBTXToolStripMenuItem.Click += new System.EventHandler(this.importNSBTXToolStripMenuItem_Click);
            // 
            // staffGhostToolStripMenuItem
            // 
            this.staffGhostToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createFromMemoryDumpToolStripMenuItem});
            this.staffGhostToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("staffGhostToolStripMenuItem.Image")));
            this.staffGhostToolStripMenuItem.Name = "staffGhostToolStripMenuItem";
            this.staffGhostToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.staffGhostToolStripMenuItem.Text = "&Staff Ghost";
            // 
            // createFromMemoryDumpToolStripMenuItem
            // 
            this.createFromMemoryDumpToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("createFromMemoryDumpToolStripMenuItem.Image")));
            this.createFromMemoryDumpToolStripMenuItem.Name = "createFromMemoryDumpToolStripMenuItem";
            this.createFromMemoryDumpToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
            this.createFromMemoryDumpToolStripMenuItem.Text = "&Create From Memory Dump";
            this.createFromMemoryDumpToolStripMenuItem.Click += new System.EventHandler(this.createFromMemoryDumpToolStripMenuItem_Click);
            // 
            // sDATToolStripMenuItem
            // 
            this.sDATToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sWARSWAVToolStripMenuItem,
            this.sWAVWAVToolStripMenuItem,
            this.sTRMWAVToolStripMenuItem,
            this.wAVSTRMToolStripMenuItem,
            this.wAVSWAVToolStripMenuItem,
            this.mIDSSEQToolStripMenuItem});
            this.sDATToolStripMenuItem.Image = global::MKDS_Course_Editor.Properties.Resources.music;
            this.sDATToolStripMenuItem.Name = "sDATToolStripMenuItem";
            this.sDATToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.sDATToolStripMenuItem.Text = "S&DAT";
            // 
            // sWARSWAVToolStripMenuItem
            // 
            this.sWARSWAVToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("sWARSWAVToolStripMenuItem.Image")));
            this.sWARSWAVToolStripMenuItem.Name = "sWARSWAVToolStripMenuItem";
            this.sWARSWAVToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.sWARSWAVToolStripMenuItem.Text = "SWAR -> SWAV";
            this.sWARSWAVToolStripMenuItem.Click += new System.EventHandler(this.sWARSWAVToolStripMenuItem_Click);
            // 
            // sWAVWAVToolStripMenuItem
            // 
            this.sWAVWAVToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("sWAVWAVToolStripMenuItem.Image")));
            this.sWAVWAVToolStripMenuItem.Name = "sWAVWAVToolStripMenuItem";
            this.sWAVWAVToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.sWAVWAVToolStripMenuItem.Text = "SWAV -> WAV";
            this.sWAVWAVToolStripMenuItem.Click += new System.EventHandler(this.sWAVWAVToolStripMenuItem_Click);
            // 
            // sTRMWAVToolStripMenuItem
            // 
            this.sTRMWAVToolStripMenuItem.Image = global::MKDS_Course_Editor.Properties.Resources.speaker;
            this.sTRMWAVToolStripMenuItem.Name = "sTRMWAVToolStripMenuItem";
            this.sTRMWAVToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.sTRMWAVToolStripMenuItem.Text = "STRM -> WAV";
            this.sTRMWAVToolStripMenuItem.Click += new System.EventHandler(this.sTRMWAVToolStripMenuItem_Click);
            // 
            // wAVSTRMToolStripMenuItem
            // 
            this.wAVSTRMToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("wAVSTRMToolStripMenuItem.Image")));
            this.wAVSTRMToolStripMenuItem.Name = "wAVSTRMToolStripMenuItem";
            this.wAVSTRMToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.wAVSTRMToolStripMenuItem.Text = "WAV -> STRM";
            this.wAVSTRMToolStripMenuItem.Click += new System.EventHandler(this.wAVSTRMToolStripMenuItem_Click);
            // 
            // wAVSWAVToolStripMenuItem
            // 
            this.wAVSWAVToolStripMenuItem.Image = global::MKDS_Course_Editor.Properties.Resources.snd;
            this.wAVSWAVToolStripMenuItem.Name = "wAVSWAVToolStripMenuItem";
            this.wAVSWAVToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.wAVSWAVToolStripMenuItem.Text = "WAV -> SWAV";
            this.wAVSWAVToolStripMenuItem.Click += new System.EventHandler(this.wAVSWAVToolStripMenuItem_Click);
            // 
            // mIDSSEQToolStripMenuItem
            // 
            this.mIDSSEQToolStripMenuItem.Enabled = false;
            this.mIDSSEQToolStripMenuItem.Name = "mIDSSEQToolStripMenuItem";
            this.mIDSSEQToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.mIDSSEQToolStripMenuItem.Text = "MID -> SSEQ";
            this.mIDSSEQToolStripMenuItem.Click += new System.EventHandler(this.mIDSSEQToolStripMenuItem_Click);
            // 
            // aRM9ToolStripMenuItem
            // 
            this.aRM9ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.overlayToolStripMenuItem,
            this.decompressToolStripMenuItem1,
            this.editOverlaysInRomToolStripMenuItem,
            this.toolStripSeparator3,
            this.nDSBannerEditorToolStripMenuItem});
            this.aRM9ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aRM9ToolStripMenuItem.Image")));
            this.aRM9ToolStripMenuItem.Name = "aRM9ToolStripMenuItem";
            this.aRM9ToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.aRM9ToolStripMenuItem.Text = "NDS Rom";
            // 
            // overlayToolStripMenuItem
            // 
            this.overlayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compressToolStripMenuItem1,
            this.overlayDecompressToolStripMenuItem});
            this.overlayToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("overlayToolStripMenuItem.Image")));
            this.overlayToolStripMenuItem.Name = "overlayToolStripMenuItem";
            this.overlayToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.overlayToolStripMenuItem.Text = "&Overlay";
            // 
            // compressToolStripMenuItem1
            // 
            this.compressToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("compressToolStripMenuItem1.Image")));
            this.compressToolStripMenuItem1.Name = "compressToolStripMenuItem1";
            this.compressToolStripMenuItem1.Size = new System.Drawing.Size(139, 22);
            this.compressToolStripMenuItem1.Text = "&Compress";
            this.compressToolStripMenuItem1.Click += new System.EventHandler(this.compressToolStripMenuItem1_Click);
            // 
            // overlayDecompressToolStripMenuItem
            // 
            this.overlayDecompressToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("overlayDecompressToolStripMenuItem.Image")));
            this.overlayDecompressToolStripMenuItem.Name = "overlayDecompressToolStripMenuItem";
            this.overlayDecompressToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.overlayDecompressToolStripMenuItem.Text = "&Decompress";
            this.overlayDecompressToolStripMenuItem.Click += new System.EventHandler(this.overlayDecompressToolStripMenuItem_Click);
            // 
            // decompressToolStripMenuItem1
            // 
            this.decompressToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("decompressToolStripMenuItem1.Image")));
            this.decompressToolStripMenuItem1.Name = "decompressToolStripMenuItem1";
            this.decompressToolStripMenuItem1.Size = new System.Drawing.Size(191, 22);
            this.decompressToolStripMenuItem1.Text = "Edit ARM9 (In Rom)";
            this.decompressToolStripMenuItem1.Click += new System.EventHandler(this.decompressToolStripMenuItem1_Click);
            // 
            // editOverlaysInRomToolStripMenuItem
            // 
            this.editOverlaysInRomToolStripMenuItem.Name = "editOverlaysInRomToolStripMenuItem";
            this.editOverlaysInRomToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.editOverlaysInRomToolStripMenuItem.Text = "Edit Overlays (In Rom)";
            this.editOverlaysInRomToolStripMenuItem.Click += new System.EventHandler(this.editOverlaysInRomToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(188, 6);
            // 
            // nDSBannerEditorToolStripMenuItem
            // 
            this.nDSBannerEditorToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("nDSBannerEditorToolStripMenuItem.Image")));
            this.nDSBannerEditorToolStripMenuItem.Name = "nDSBannerEditorToolStripMenuItem";
            this.nDSBannerEditorToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.nDSBannerEditorToolStripMenuItem.Text = "NDS &Banner Editor";
            this.nDSBannerEditorToolStripMenuItem.Click += new System.EventHandler(this.nDSBannerEditorToolStripMenuItem_Click);
            // 
            // generateCoursePictureToolStripMenuItem
            // 
            this.generateCoursePictureToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("generateCoursePictureToolStripMenuItem.Image")));
            this.generateCoursePictureToolStripMenuItem.Name = "generateCoursePictureToolStripMenuItem";
            this.generateCoursePictureToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.generateCoursePictureToolStripMenuItem.Text = "Generate Course Picture";
            this.generateCoursePictureToolStripMenuItem.Click += new System.EventHandler(this.generateCoursePictureToolStripMenuItem_Click);
            // 
            // testFormToolStripMenuItem
            // 
            this.testFormToolStripMenuItem.Name = "testFormToolStripMenuItem";
            this.testFormToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.testFormToolStripMenuItem.Text = "Test Form";
            this.testFormToolStripMenuItem.Click += new System.EventHandler(this.testFormToolStripMenuItem_Click);
            // 
            // form2ToolStripMenuItem
            // 
            this.form2ToolStripMenuItem.Name = "form2ToolStripMenuItem";
            this.form2ToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.form2ToolStripMenuItem.Text = "Form2";
            this.form2ToolStripMenuItem.Visible = false;
            this.form2ToolStripMenuItem.Click += new System.EventHandler(this.form2ToolStripMenuItem_Click);
            // 
            // gCNToolStripMenuItem
            // 
            this.gCNToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bCKNSBCAToolStripMenuItem,
            this.bMDNSBMDToolStripMenuItem,
            this.bCOOBJToolStripMenuItem});
            this.gCNToolStripMenuItem.Name = "gCNToolStripMenuItem";
            this.gCNToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.gCNToolStripMenuItem.Text = "GCN";
            // 
            // bCKNSBCAToolStripMenuItem
            // 
            this.bCKNSBCAToolStripMenuItem.Name = "bCKNSBCAToolStripMenuItem";
            this.bCKNSBCAToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.bCKNSBCAToolStripMenuItem.Text = "BCK -> NSBCA";
            this.bCKNSBCAToolStripMenuItem.Click += new System.EventHandler(this.bCKNSBCAToolStripMenuItem_Click);
            // 
            // bMDNSBMDToolStripMenuItem
            // 
            this.bMDNSBMDToolStripMenuItem.Name = "bMDNSBMDToolStripMenuItem";
            this.bMDNSBMDToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.bMDNSBMDToolStripMenuItem.Text = "BMD -> NSBMD";
            this.bMDNSBMDToolStripMenuItem.Click += new System.EventHandler(this.bMDNSBMDToolStripMenuItem_Click);
            // 
            // bCOOBJToolStripMenuItem
            // 
            this.bCOOBJToolStripMenuItem.Name = "bCOOBJToolStripMenuItem";
            this.bCOOBJToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.bCOOBJToolStripMenuItem.Text = "BCO -> OBJ";
            this.bCOOBJToolStripMenuItem.Click += new System.EventHandler(this.bCOOBJToolStripMenuItem_Click);
            // 
            // mKDSToolStripMenuItem
            // 
            this.mKDSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.courseEditorToolStripMenuItem});
            this.mKDSToolStripMenuItem.Name = "mKDSToolStripMenuItem";
            this.mKDSToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.mKDSToolStripMenuItem.Text = "MKDS";
            // 
            // courseEditorToolStripMenuItem
            // 
            this.courseEditorToolStripMenuItem.Name = "courseEditorToolStripMenuItem";
            this.courseEditorToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.courseEditorToolStripMenuItem.Text = "Course Editor";
            this.courseEditorToolStripMenuItem.Click += new System.EventHandler(this.courseEditorToolStripMenuItem_Click);
            // 
            // nitroIntermediateFormatToolStripMenuItem
            // 
            this.nitroIntermediateFormatToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fixUVToolStripMenuItem});
            this.nitroIntermediateFormatToolStripMenuItem.Name = "nitroIntermediateFormatToolStripMenuItem";
            this.nitroIntermediateFormatToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.nitroIntermediateFormatToolStripMenuItem.Text = "Nitro Intermediate Format";
            // 
            // fixUVToolStripMenuItem
            // 
            this.fixUVToolStripMenuItem.Name = "fixUVToolStripMenuItem";
            this.fixUVToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.fixUVToolStripMenuItem.Text = "FixUV";
            this.fixUVToolStripMenuItem.Click += new System.EventHandler(this.fixUVToolStripMenuItem_Click);
            // 
            // dSToolStripMenuItem
            // 
            this.dSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cWAVToolStripMenuItem,
            this.cBMDToolStripMenuItem});
            this.dSToolStripMenuItem.Name = "dSToolStripMenuItem";
            this.dSToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.dSToolStripMenuItem.Text = "3DS";
            // 
            // cWAVToolStripMenuItem
            // 
            this.cWAVToolStripMenuItem.Name = "cWAVToolStripMenuItem";
            this.cWAVToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.cWAVToolStripMenuItem.Text = "CWAV->WAV";
            this.cWAVToolStripMenuItem.Click += new System.EventHandler(this.cWAVToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.contentsToolStripMenuItem,
            this.toolStripSeparator5,
            this.setFileAssociationsToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Image = global::MKDS_Course_Editor.Properties.Resources.question_white;
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.contentsToolStripMenuItem.Text = "&Index";
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(177, 6);
            // 
            // setFileAssociationsToolStripMenuItem
            // 
            this.setFileAssociationsToolStripMenuItem.Name = "setFileAssociationsToolStripMenuItem";
            this.setFileAssociationsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.setFileAssociationsToolStripMenuItem.Text = "Set File Associations";
            this.setFileAssociationsToolStripMenuItem.Click += new System.EventHandler(this.setFileAssociationsToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = resources.GetString("openFileDialog1.Filter");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 49);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(219, 348);
            this.treeView1.TabIndex = 1;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "page_white.png");
            this.imageList1.Images.SetKeyName(1, "image.png");
            this.imageList1.Images.SetKeyName(2, "map.png");
            this.imageList1.Images.SetKeyName(3, "folder.png");
            this.imageList1.Images.SetKeyName(4, "image_animated.png");
            this.imageList1.Images.SetKeyName(5, "nkm.png");
            this.imageList1.Images.SetKeyName(6, "kcl.png");
            this.imageList1.Images.SetKeyName(7, "palette.png");
            this.imageList1.Images.SetKeyName(8, "picture.png");
            this.imageList1.Images.SetKeyName(9, "images.png");
            this.imageList1.Images.SetKeyName(10, "pictures.png");
            this.imageList1.Images.SetKeyName(11, "film_link.png");
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(219, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 348);
            this.panel1.TabIndex = 2;
            this.panel1.SizeChanged += new System.EventHandler(this.panel1_SizeChanged);
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Nitro Archive (*.narc)|*.narc|Compressed Nitro Archive (*.carc)|*.carc|All files (*.*)|*.*";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(108, 26);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportToolStripMenuItem.Image")));
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // saveFileDialog2
            // 
            this.saveFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog2_FileOk);
            // 
            // treeView2
            // 
            this.treeView2.Dock = System.Windows.Forms.DockStyle.Right;
            this.treeView2.ImageIndex = 0;
            this.treeView2.ImageList = this.imageList1;
            this.treeView2.Location = new System.Drawing.Point(579, 49);
            this.treeView2.Name = "treeView2";
            this.treeView2.SelectedImageIndex = 0;
            this.treeView2.Size = new System.Drawing.Size(219, 348);
            this.treeView2.TabIndex = 3;
            this.treeView2.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView2.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            // 
            // openFileDialog2
            // 
            this.openFileDialog2.FileName = "openFileDialog1";
            this.openFileDialog2.Filter = "Nintendo Files(*.carc;*.narc;*.nsbtx)|*.nsbtx;*.narc;*.carc|Nitro Archive (*.narc)|*.narc|Compressed Nitro Archive (*.carc)|*.carc|Nitro Texture (*.nsbtx)|*.nsbtx|All files (*.*)|*.*";
            this.openFileDialog2.RestoreDirectory = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripButton1,
            this.saveToolStripButton,
            this.toolStripSeparator4,
            this.toolStripButton3,
            this.toolStripButton6,
            this.toolStripButton7,
            this.toolStripButton8,
            this.toolStripButton5,
            this.toolStripButton4,
            this.toolStripSeparator1,
            this.toolStripButton2,
            this.openToolStripButton,
            this.toolStripLabel2});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(798, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(34, 22);
            this.toolStripLabel1.Text = "File 1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "&Open File 1";
            this.toolStripButton1.Click += new System.EventHandler(this.openToolStripMenuItem1_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "&Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "Export File";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton6.Text = "toolStripButton5";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton7.Text = "toolStripButton7";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton8.Text = "toolStripButton8";
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton5.Text = "toolStripButton5";
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "toolStripButton4";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "&Save";
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripButton.Image")));
            this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.openToolStripButton.Text = "Open &File 2";
            this.openToolStripButton.Click += new System.EventHandler(this.openTextureToolStripMenuItem_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(34, 22);
            this.toolStripLabel2.Text = "File 2";
            // 
            // openFileDialog3
            // 
            this.openFileDialog3.FileName = "openFileDialog3";
            // 
            // openFileDialog4
            // 
            this.openFileDialog4.FileName = "openFileDialog4";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showTextureToolStripMenuItem,
            this.openInHexeditorToolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(169, 48);
            // 
            // showTextureToolStripMenuItem
            // 
            this.showTextureToolStripMenuItem.Name = "showTextureToolStripMenuItem";
            this.showTextureToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.showTextureToolStripMenuItem.Text = "Show &Texture";
            this.showTextureToolStripMenuItem.Click += new System.EventHandler(this.showTextureToolStripMenuItem_Click);
            // 
            // openInHexeditorToolStripMenuItem1
            // 
            this.openInHexeditorToolStripMenuItem1.Name = "openInHexeditorToolStripMenuItem1";
            this.openInHexeditorToolStripMenuItem1.Size = new System.Drawing.Size(168, 22);
            this.openInHexeditorToolStripMenuItem1.Text = "Open in hexeditor";
            this.openInHexeditorToolStripMenuItem1.Click += new System.EventHandler(this.openInHexeditorToolStripMenuItem_Click);
            // 
            // openFileDialog5
            // 
            this.openFileDialog5.FileName = "openFileDialog5";
            // 
            // openFileDialog6
            // 
            this.openFileDialog6.FileName = "openFileDialog6";
            // 
            // openFileDialog7
            // 
            this.openFileDialog7.FileName = "openFileDialog7";
            // 
            // openFileDialog8
            // 
            this.openFileDialog8.FileName = "openFileDialog8";
            // 
            // openFileDialog9
            // 
            this.openFileDialog9.FileName = "openFileDialog9";
            // 
            // openFileDialog10
            // 
            this.openFileDialog10.FileName = "openFileDialog10";
            // 
            // openFileDialog11
            // 
            this.openFileDialog11.FileName = "openFileDialog11";
            // 
            // openFileDialog12
            // 
            this.openFileDialog12.FileName = "openFileDialog12";
            // 
            // openFileDialog13
            // 
            this.openFileDialog13.FileName = "openFileDialog13";
            // 
            // openFileDialog14
            // 
            this.openFileDialog14.FileName = "openFileDialog14";
            // 
            // openFileDialog15
            // 
            this.openFileDialog15.FileName = "openFileDialog15";
            this.openFileDialog15.Filter = "NDS Roms(*.nds)|*.nds";
            // 
            // openFileDialog16
            // 
            this.openFileDialog16.FileName = "openFileDialog16";
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openInHexeditorToolStripMenuItem});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            this.contextMenuStrip3.Size = new System.Drawing.Size(169, 26);
            // 
            // openInHexeditorToolStripMenuItem
            // 
            this.openInHexeditorToolStripMenuItem.Name = "openInHexeditorToolStripMenuItem";
            this.openInHexeditorToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.openInHexeditorToolStripMenuItem.Text = "Open in hexeditor";
            this.openInHexeditorToolStripMenuItem.Click += new System.EventHandler(this.openInHexeditorToolStripMenuItem_Click);
            // 
            // openFileDialog17
            // 
            this.openFileDialog17.FileName = "openFileDialog17";
            this.openFileDialog17.Filter = "Wavefront OBJ Files(*.obj)|*.obj";
            // 
            // openFileDialog18
            // 
            this.openFileDialog18.FileName = "openFileDialog18";
            this.openFileDialog18.Filter = "Gamecube Animation Files(*.bck)|*.bck";
            // 
            // openFileDialog19
            // 
            this.openFileDialog19.FileName = "openFileDialog19";
            this.openFileDialog19.Filter = "Gamecube Model Files(*.bmd)|*.bmd";
            // 
            // openFileDialog20
            // 
            this.openFileDialog20.FileName = "openFileDialog20";
            // 
            // saveFileDialog12
            // 
            this.saveFileDialog12.Filter = "Mario Kart DS Collision(*.kcl)|*.kcl";
            // 
            // openFileDialog21
            // 
            this.openFileDialog21.FileName = "openFileDialog21";
            this.openFileDialog21.Filter = "Basic Collision(*.bco)|*.bco";
            // 
            // saveFileDialog13
            // 
            this.saveFileDialog13.Filter = "Wavefront OBJ files(*.obj)|*.obj";
            // 
            // openFileDialog22
            // 
            this.openFileDialog22.FileName = "openFileDialog22";
            // 
            // iNCGR1
            // 
            this.iNCGR1.AutoScroll = true;
            this.iNCGR1.BackColor = System.Drawing.Color.Transparent;
            this.iNCGR1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iNCGR1.Location = new System.Drawing.Point(0, 0);
            this.iNCGR1.Name = "iNCGR1";
            this.iNCGR1.Size = new System.Drawing.Size(579, 373);
            this.iNCGR1.TabIndex = 0;
            // 
            // openFileDialog23
            // 
            this.openFileDialog23.FileName = "openFileDialog23";
            // 
            // openFileDialog24
            // 
            this.openFileDialog24.FileName = "openFileDialog24";
            // 
            // openFileDialog25
            // 
            this.openFileDialog25.FileName = "openFileDialog25";
            // 
            // cBMDToolStripMenuItem
            // 
            this.cBMDToolStripMenuItem.Name = "cBMDToolStripMenuItem";
            this.cBMDToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.cBMDToolStripMenuItem.Text = "CBMD";
            this.cBMDToolStripMenuItem.Click += new System.EventHandler(this.cBMDToolStripMenuItem_Click);
            // 
            // openFileDialog26
            // 
            this.openFileDialog26.FileName = "openFileDialog26";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 397);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.treeView2);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "MKDS Course Modifier";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openTextureToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TreeView treeView1;
        public System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private Tinke.iNCGR iNCGR1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
        private System.Windows.Forms.TreeView treeView2;
        private System.Windows.Forms.OpenFileDialog openFileDialog2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripButton toolStripButton8;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lZ77DecompressToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compressToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem decompressToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog3;
        private System.Windows.Forms.SaveFileDialog saveFileDialog3;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nKMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nSBMDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToNSBTXToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog4;
        private System.Windows.Forms.SaveFileDialog saveFileDialog4;
        private System.Windows.Forms.ToolStripMenuItem kCLToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem showTextureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem staffGhostToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createFromMemoryDumpToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog5;
        private System.Windows.Forms.OpenFileDialog openFileDialog6;
        private System.Windows.Forms.SaveFileDialog saveFileDialog5;
        private System.Windows.Forms.ToolStripMenuItem sDATToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sWARSWAVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sWAVWAVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sTRMWAVToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog7;
        private System.Windows.Forms.OpenFileDialog openFileDialog8;
        private System.Windows.Forms.SaveFileDialog saveFileDialog6;
        private System.Windows.Forms.OpenFileDialog openFileDialog9;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wAVSTRMToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog10;
        private System.Windows.Forms.SaveFileDialog saveFileDialog7;
        private System.Windows.Forms.ToolStripMenuItem wAVSWAVToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog8;
        private System.Windows.Forms.ToolStripMenuItem convertToOBJToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog11;
        private System.Windows.Forms.SaveFileDialog saveFileDialog9;
        private System.Windows.Forms.ToolStripMenuItem importNSBTXToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog12;
        private System.Windows.Forms.SaveFileDialog saveFileDialog10;
        private System.Windows.Forms.OpenFileDialog openFileDialog13;
        private System.Windows.Forms.ToolStripMenuItem mIDSSEQToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nCLRToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog14;
        private System.Windows.Forms.SaveFileDialog saveFileDialog11;
        private System.Windows.Forms.ToolStripMenuItem aRM9ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem decompressToolStripMenuItem1;
        private System.Windows.Forms.OpenFileDialog openFileDialog15;
        private System.Windows.Forms.ToolStripMenuItem overlayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compressToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem overlayDecompressToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem nDSBannerEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateCoursePictureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testFormToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog16;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem openInHexeditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openInHexeditorToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem form2ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog17;
        private System.Windows.Forms.ToolStripMenuItem gCNToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bCKNSBCAToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog18;
        private System.Windows.Forms.ToolStripMenuItem bMDNSBMDToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog19;
        private System.Windows.Forms.ToolStripMenuItem mKDSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem courseEditorToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog20;
        private System.Windows.Forms.SaveFileDialog saveFileDialog12;
        private System.Windows.Forms.ToolStripMenuItem nSBTPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bCOOBJToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog21;
        private System.Windows.Forms.SaveFileDialog saveFileDialog13;
        private System.Windows.Forms.ToolStripMenuItem nitroIntermediateFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fixUVToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog22;
        private System.Windows.Forms.ToolStripMenuItem nSBMDToolStripMenuItem1;
        private System.Windows.Forms.OpenFileDialog openFileDialog23;
        private System.Windows.Forms.ToolStripMenuItem dSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cWAVToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog24;
        private System.Windows.Forms.SaveFileDialog saveFileDialog14;
        private System.Windows.Forms.ToolStripMenuItem editOverlaysInRomToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem setFileAssociationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nSCRNCGRNCLRToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog25;
        private System.Windows.Forms.ToolStripMenuItem cBMDToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog26;
    }
}
