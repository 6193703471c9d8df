/*
 * Runs the tool's main window. It has two side-by-side tree panes, and each one lists an archive
 * (a NARC, or an LZ77-compressed CARC) that has been written and unpacked into its own GUID-named
 * folder under AppData "MKDS temp". File and Tools handlers open single files in dedicated viewer
 * forms or run one-step conversions. The panes share state through path and path2 (each pane's
 * temp folder), dirpath (the folder of the pane used last), the ncgr, nclr, nscr, ncer, nanr and
 * bncl paths collected by clicks, and the two ROM file IDs. A load must unpack into the unpack
 * subfolder before the tree is built, and nodes must sit in a tree before ParseNode reads their
 * FullPath. Save repacks the first pane's unpack folder into its source file or, through dialog,
 * back into the ROM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor.NSBMD;
using NSMBe4;
using System.Runtime.InteropServices;
using MKDS_Course_Editor.Players;
using PuyoTools;
using Ionic.Zlib;
using DSDecmp;
using MKDS_Course_Editor.NSBTX;

namespace MKDS_Course_Editor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set on each right-click in either tree. The context-menu handlers dereference
        /// tree.SelectedNode, so they depend on a right-click having happened first; before that,
        /// tree is null.
        /// </summary>
        public TreeView tree;
        Panel gpsPanel;
        IntPtr gpsHandle;
        /// <summary>
        /// A value of -1 marks the first pane's archive as opened from disk rather than taken from
        /// a ROM, and Save branches on it. Open from disk resets it to -1, and the first-pane
        /// archive overload of doAction sets it to the ROM file ID.
        /// </summary>
        public short useNDSfileID1 = -1;
        // File > New writes its fixed test outputs to C:\ on Windows, elsewhere to the temp folder.
        static readonly string testDir = Path.DirectorySeparatorChar == '\\' ? @"C:\" : Path.GetTempPath();
        /// <summary>
        /// Second-pane counterpart of useNDSfileID1. It starts at 0 rather than -1, and it is set
        /// to -1 only by the first pane's Open handler. The second-pane doAction overload stores
        /// the ROM file ID in it.
        /// </summary>
        public short useNDSfileID2 = 0;
        /// <summary>
        /// ROM window from the most recent .nds open. Save calls getName and replace on it whenever
        /// useNDSfileID1 is not -1, so that ID must only be set while this field refers to the
        /// window the ID came from.
        /// </summary>
        public nds_rom dialog;
        private TreeNode m_OldSelectNode;
        /// <summary>
        /// Command-line text handed to the one-argument constructor.
        /// </summary>
        public string args = "";
        /// <summary>
        /// Disposes the designer's component container, which owns the image list and the three
        /// context menus created with it. The base form then releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one keeps the twelve images the designer
        /// loaded from resources. ParseNode's icon indexes 1 to 11 and the folder index 3 point at
        /// the same pictures in both lists.
        /// </summary>
        public Form1(string args2)
        {
            args = args2;
            InitializeComponent();
        }
        #region Win32 API Declarations
        /// <summary>
        /// Win32 window style bits, typed uint so that values with the top bit set fit. Some values
        /// coincide: WS_GROUP and WS_MINIMIZEBOX are both 0x20000, and WS_TABSTOP and
        /// WS_MAXIMIZEBOX are both 0x10000. Windows reads these bits differently for controls and
        /// for top-level windows, so the name used should match the kind of window.
        /// </summary>
        public abstract class WindowStyles
        {
            /// <summary>The window has no border and is a child window.</summary>
            public const UInt32 WS_CHILD = 0x40000000;
            /// <summary>The window is initially maximized.</summary>
            public const uint WS_MAXIMIZE = 0x01000000;
            /// <summary>The window is initially minimized. Same as the WS_ICONIC style.</summary>
            public const uint WS_MINIMIZE = 0x20000000;
            /// <summary>Clips child windows relative to each other when one of them receives a paint message.</summary>
            public const uint WS_CLIPSIBLINGS = 0x04000000;
            /// <summary>
            /// Zero, so it adds no bits when OR-ed. WS_OVERLAPPEDWINDOW works out to 0x00C00000 |
            /// 0x80000 | 0x40000 | 0x20000 | 0x10000 = 0x00CF0000, the same value given for
            /// WS_TILEDWINDOW.
            /// </summary>
            public const uint WS_OVERLAPPED = 0x00000000;
            /// <summary>
            /// Sets the top bit, which is why the class uses uint: 0x80000000 does not fit a
            /// positive int. WS_POPUPWINDOW is this value OR-ed with WS_BORDER and WS_SYSMENU:
            /// 0x80000000 | 0x800000 | 0x80000 = 0x80880000.
            /// </summary>
            public const uint WS_POPUP = 0x80000000;
            /// <summary>The window has a title bar (includes the WS_BORDER style).</summary>
            public const uint WS_CAPTION = 0xC00000;
            /// <summary>The window has a thin-line border</summary>
            public const uint WS_BORDER = 0x800000;
            /// <summary>The window has a border of a style typically used with dialog boxes. A window with this style cannot have a title bar.</summary>
            public const uint WS_DLGFRAME = 0x400000;
            /// <summary>The window has a vertical scroll bar</summary>
            public const uint WS_VSCROLL = 0x200000;
            /// <summary>The window has a horizontal scroll bar</summary>
            public const uint WS_HSCROLL = 0x100000;
            /// <summary>The window has a window menu on its title bar. The WS_CAPTION style must also be specified</summary>
            public const uint WS_SYSMENU = 0x80000;
            /// <summary>The window is a control that can receive the keyboard focus when the user presses the TAB key.</summary>
            public const uint WS_TABSTOP = 0x10000;
            /// <summary>The window has a minimize button. Cannot be combined with the WS_EX_CONTEXTHELP style. The WS_SYSMENU style must also be specified</summary>
            public const uint WS_MINIMIZEBOX = 0x20000;
            /// <summary>The window is the first control of a group of controls. The group consists of this first control and all controls defined after it,</summary>
            public const uint WS_GROUP = 0x20000;
            /// <summary>The window is initially minimized. Same as the WS_MINIMIZE style.</summary>
            public const uint WS_ICONIC = 0x20000000;
            /// <summary>The window has a sizing border. Same as the WS_THICKFRAME style.</summary>
            public const uint WS_SIZEBOX = 0x40000;
            /// <summary>The window has a sizing border. Same as the WS_SIZEBOX style.</summary>
            public const uint WS_THICKFRAME = 0x40000;
            /// <summary>The window has a maximize button. Cannot be combined with the WS_EX_CONTEXTHELP style. The WS_SYSMENU style must also be specified</summary>
            public const uint WS_MAXIMIZEBOX = 0x10000;
            /// <summary>The window is an overlapped window. An overlapped window has a title bar and a border. Same as the WS_TILED style.</summary>
            public const uint WS_TILED = 0x00000000;
            /// <summary>The window is initially visible.</summary>
            /// <remarks>This style can be turned on and off by using the ShowWindow or SetWindowPos function.</remarks>
            public const uint WS_VISIBLE = 0x10000000;
            /// <summary>The window is initially disabled. A disabled window cannot receive input from the user. To change this after a window has been created, use the EnableWindow function.</summary>
            public const uint WS_DISABLED = 0x08000000;
            /// <summary>Excludes the area occupied by child windows when drawing occurs within the parent window. This style is used when creating the parent window.</summary>
            public const uint WS_CLIPCHILDREN = 0x02000000;
            /// <summary>Same as the WS_TILEDWINDOW style.</summary>
            public const uint WS_TILEDWINDOW = 0x00cf0000;
            /// <summary>Same as the WS_OVERLAPPEDWINDOW style.</summary>
            public const uint WS_OVERLAPPEDWINDOW =
                WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX;

            /// <summary>Same as the WS_POPUP | WS_BORDER | WS_SYSMENU style.</summary>
            public const uint WS_POPUPWINDOW = 0x80880000;
            /// <summary>Same as the WS_CHILD style.</summary>
            public const uint WS_CHILDWINDOW = 0x40000000;

            // Extended Window Styles
            /// <summary>
            /// The window has a double border; the window can, optionally, be created with a title bar by specifying the WS_CAPTION style in the dwStyle parameter.
            /// </summary>
            public const uint WS_EX_DLGMODALFRAME = 0x00000001;
            /// <summary>The child window created with this style does not send the WM_PARENTNOTIFY message to its parent window when it is created or destroyed.</summary>
            public const uint WS_EX_NOPARENTNOTIFY = 0x00000004;
            /// <summary>
            /// The window should be placed above all non-topmost windows and should stay above them, even when the window is deactivated.
            /// To add or remove this style, use the SetWindowPos function.
            /// </summary>
            public const uint WS_EX_TOPMOST = 0x00000008;
            /// <summary>The window accepts drag-drop files.</summary>
            public const uint WS_EX_ACCEPTFILES = 0x00000010;
            /// <summary>
            /// The window should not be painted until siblings beneath the window (that were created by the same thread) have been painted. The window appears transparent because the bits of underlying sibling windows have already been painted.
            /// To achieve transparency without these restrictions, use the SetWindowRgn function.
            /// </summary>
            public const uint WS_EX_TRANSPARENT = 0x00000020;
            /// <summary>The window is a MDI child window.</summary>
            public const uint WS_EX_MDICHILD = 0x00000040;
            /// <summary>The window is intended to be used as a floating toolbar. A tool window has a title bar that is shorter than a normal title bar, and the window title is drawn using a smaller font. A tool window does not appear in the taskbar or in the dialog that appears when the user presses ALT+TAB. If a tool window has a system menu, its icon is not displayed on the title bar. However, you can display the system menu by right-clicking or by typing ALT+SPACE.</summary>
            public const uint WS_EX_TOOLWINDOW = 0x00000080;
            /// <summary>The window has a border with a raised edge.</summary>
            public const uint WS_EX_WINDOWEDGE = 0x00000100;
            /// <summary>The window has a border with a sunken edge.</summary>
            public const uint WS_EX_CLIENTEDGE = 0x00000200;
            /// <summary>
            /// The title bar of the window includes a question mark. When the user clicks the question mark, the cursor changes to a question mark with a pointer. If the user then clicks a child window, the child receives a WM_HELP message. The child window should pass the message to the parent window procedure, which should call the WinHelp function using the HELP_WM_HELP command. The Help application displays a pop-up window that typically contains help for the child window.
            /// WS_EX_CONTEXTHELP cannot be used with the WS_MAXIMIZEBOX or WS_MINIMIZEBOX styles.
            /// </summary>
            public const uint WS_EX_CONTEXTHELP = 0x00000400;
            /// <summary>The window has generic "right-aligned" properties. This depends on the window class. This style has an effect only if the shell language is Hebrew, Arabic, or another language that supports reading-order alignment; otherwise, the style is ignored.</summary>  
            public const uint WS_EX_RIGHT = 0x00001000;
            /// <summary>The window has generic left-aligned properties. This is the default.</summary>
            public const uint WS_EX_LEFT = 0x00000000;
            /// <summary>If the shell language is Hebrew, Arabic, or another language that supports reading-order alignment, the window text is displayed using right-to-left reading-order properties. For other languages, the style is ignored.</summary>
            public const uint WS_EX_RTLREADING = 0x00002000;
            /// <summary>The window text is displayed using left-to-right reading-order properties. This is the default.</summary>
            public const uint WS_EX_LTRREADING = 0x00000000;
            /// <summary>If the shell language is Hebrew, Arabic, or another language that supports reading-order alignment, the vertical scroll bar (if present) is to the left of the client area. For other languages, the style is ignored.</summary>
            public const uint WS_EX_LEFTSCROLLBAR = 0x00004000;
            /// <summary>The vertical scroll bar (if present) is to the right of the client area. This is the default.</summary>
            public const uint WS_EX_RIGHTSCROLLBAR = 0x00000000;
            /// <summary>Allows the user to navigate among the child windows of the window by using the TAB key.</summary>
            public const uint WS_EX_CONTROLPARENT = 0x00010000;
            /// <summary>The window has a three-dimensional border style intended to be used for items that do not accept user input.</summary>
            public const uint WS_EX_STATICEDGE = 0x00020000;
            /// <summary>Forces a top-level window onto the taskbar when the window is visible.</summary>
            public const uint WS_EX_APPWINDOW = 0x00040000;
            /// <summary>The window is an overlapped window.</summary>
            public const uint WS_EX_OVERLAPPEDWINDOW = WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE;
            /// <summary>The window is palette window, which is a modeless dialog box that presents an array of commands.</summary>
            public const uint WS_EX_PALETTEWINDOW = WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
            /// <summary>
            /// The window is a layered window.
            /// This cannot be used for child windows or if the window has a class style of either CS_OWNDC or CS_CLASSDC.
            /// </summary>
            public const uint WS_EX_LAYERED = 0x00080000;
            /// <summary>
            /// Belongs in the extended-style value, not in the plain style word. Several WS_EX_
            /// bits reuse positions that mean something else among the plain WS_ values.
            /// </summary>
            public const uint WS_EX_NOINHERITLAYOUT = 0x00100000; // Disable inheritence of mirroring by children
            public const uint WS_EX_LAYOUTRTL = 0x00400000; // Right to left mirroring
            /// <summary>Paints all descendants of a window in bottom-to-top painting order using double-buffering. This cannot be used if the window has a class style of either CS_OWNDC or CS_CLASSDC. Windows 2000:  This style is not supported.</summary>
            public const uint WS_EX_COMPOSITED = 0x02000000;
            /// <summary>A top-level window created with this style does not become the foreground window when the user clicks it. The system does not bring this window to the foreground when the user minimizes or closes the foreground window.</summary>
            /// <remarks>To activate the window, use the SetActiveWindow or SetForegroundWindow function.</remarks>
            public const uint WS_EX_NOACTIVATE = 0x08000000;
        }
        /// <summary>
        /// Binds user32's FindWindow with the class-name argument typed as a pointer. A caller can
        /// then pass IntPtr.Zero and match a top-level window by its title alone.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern long GetWindowThreadProcessId(long hWnd, long lpdwProcessId);
        /// <summary>
        /// Same entry point with both names typed as strings. A null string is marshalled as a null
        /// pointer, and Windows then ignores that criterion.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Moves hWndChild under hWndNewParent, so the child is clipped to the new parent's client
        /// area and positioned within it.
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)]
        static extern Int64 SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        /// <summary>
        /// Binds the ANSI export explicitly by name, and the return value is widened to Int64.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongA", SetLastError = true)]
        static extern Int64 GetWindowLong(IntPtr hwnd, int nIndex);
        /// <summary>
        /// Replaces the whole window long. To change single style bits, read the current value with
        /// GetWindowLong first, then OR or mask it before passing it back.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", SetLastError = true)]
static extern Int64 SetWindowPos(IntPtr hwnd, Int64 hWndInsertAfter, Int64 x, Int64 y, Int64 cx, Int64 cy, Int64 wFlags);
        /// <summary>
        /// SetWindowPos flags, one bit each, combined with OR. For example, SWP_NOMOVE | SWP_NOSIZE
        /// is 0x0003: position and size are kept while only Z-order or frame changes apply.
        /// </summary>
        private const int SWP_NOOWNERZORDER = 0x200;
        private const int SWP_NOREDRAW = 0x8;
        private const int SWP_NOZORDER = 0x4;
        private const int SWP_SHOWWINDOW = 0x0040;
        private const int WS_EX_MDICHILD = 0x40;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const int SWP_NOACTIVATE = 0x0010;
        private const int SWP_ASYNCWINDOWPOS = 0x4000;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOSIZE = 0x0001;
        /// <summary>
        /// Negative index that GetWindowLong and SetWindowLong take to address the window's style
        /// word.
        /// </summary>
        private const int GWL_STYLE = (-16);
        /// <summary>
        /// int copies of two bits from WindowStyles, sized for SetWindowLong's int parameter.
        /// 0x10000000 and 0x40000000 both stay below 0x80000000, so each fits a positive int.
        /// </summary>
        private const int WS_VISIBLE = 0x10000000;
        /// <summary>
        /// Message that PostMessage can queue to ask a window to close. Posting returns at once,
        /// without waiting for the window to handle it.
        /// </summary>
        private const int WM_CLOSE = 0x0010;
        private const int WS_CHILD = 0x40000000;
        /// <summary>
        /// ShowWindow command that panel1_SizeChanged passes for handle2.
        /// </summary>
        private const int SW_MAXIMIZE = 0x3;

        /// <summary>
        /// Sets position and size in one call; for a child window the coordinates are in the
        /// parent's client area. Passing true for repaint requests a redraw of the moved window.
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)]
        static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);
        [DllImport("user32.dll", EntryPoint = "PostMessageA", SetLastError = true)]
        static extern bool PostMessage(IntPtr hwnd, uint Msg, int wParam, int lParam);
        #endregion
        /// <summary>
        /// ShowWindow returns whether the window was visible before the call, not whether the
        /// command succeeded.
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// One player, created with the form and handed to the ROM, SDAT and SSEQ windows, so all
        /// of them play through the same instance.
        /// </summary>
        MusicPlayer midi = new MusicPlayer();
        public Process nsbmd = new Process();
        /// <summary>
        /// Window handle that panel1_SizeChanged passes to ShowWindow. Every double-click on a
        /// dotted node resets it to IntPtr.Zero after killing processes named nsbmd.
        /// </summary>
        public IntPtr handle2 = new IntPtr(0);
        Process gpsProcess = null;
        ProcessStartInfo gpsPSI = new ProcessStartInfo();

        /// <summary>
        /// Temp folder of the first pane's archive. It holds the archive file itself and an
        /// "unpack" subfolder with the extracted files, and Save, Save As, export, add and replace
        /// all build their paths from it. Each open into the first pane replaces it with a new
        /// GUID-named folder.
        /// </summary>
        public string path = "";
        /// <summary>
        /// Temp folder of the second pane. Clicks and double-clicks read it when treeView2 is the
        /// sender. The first pane's model and pattern lookups also read it when they search the
        /// other pane for a partner file.
        /// </summary>
        public string path2 = "";
        public Tinke.PluginHost pluginHost = new Tinke.PluginHost();
        /// <summary>
        /// Last picked palette, graphic, screen, cell, animation and BNCL file paths; an empty
        /// string means none picked. Clicks in either tree fill them, and opening another archive
        /// does not clear them, so a double-click can pair files from both panes or from an earlier
        /// temp folder.
        /// </summary>
        public string ncgr = "";
        public string nclr = "";
        public string nscr = "";
        public string nanr = "";
        public string ncer = "";
        public string bncl = "";
        /// <summary>
        /// Temp folder of whichever pane was used last. Clicks, double-clicks, ParseNode and the
        /// toolbar handlers overwrite it, and the context-menu handlers read it together with tree.
        /// </summary>
        public string dirpath = "";
        public Process p = new Process();
        /// <summary>
        /// Directory object returned by narc.unpack when the first pane is opened from disk. The
        /// pane's nodes come from its getNodes.
        /// </summary>
        private narc.directory Narc1 = null;
        private narc.directory Narc2 = null;
        #region actions
        
        /// <summary>
        /// Loads a file handed over as bytes, with its ROM file ID, into the first pane. A .nclr is
        /// shown directly in the panel. A .carc or .narc is written into a fresh temp folder,
        /// unpacked into its unpack subfolder and listed in treeView1, and the ID is kept so Save
        /// writes back into the ROM. Any other extension leaves the first tree empty.
        /// </summary>
        public void doAction(byte[] file, string name, ushort fileID)
        {
            // Cleared on every call, so the palette case and unknown extensions also empty the
            // first tree.
            treeView1.Nodes.Clear();
            switch (System.IO.Path.GetExtension(name).ToLower())
            {
                case ".nclr":
                    PluginInterface.NCLR nclr = Tinke.Imagen_NCLR.Leer(file);
                    Tinke.iNCLR nclrControl = new Tinke.iNCLR(nclr);
                    panel1.Controls.Clear();
                    panel1.Controls.Add(nclrControl);
                    panel1.Show();
                    panel1.Visible = true;
                    break;
                case ".carc":
                    // A new GUID-named folder for each load keeps two loads of the same file name
                    // from overwriting each other's files.
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                    Directory.CreateDirectory(path);
                    // The original compressed bytes are kept beside the decompressed copy. The
                    // copy's name swaps "carc" for "NARC", so "course.carc" becomes "course.NARC".
                    // Save's ROM branch builds the same name to find the repacked result.
                    System.IO.File.WriteAllBytes(path + "\\" + name, file);
                    System.IO.File.WriteAllBytes(path + "\\" + name.Replace("carc", "NARC"), ROM.LZ77_Decompress(System.IO.File.ReadAllBytes(path + "\\" + name)));
                    System.IO.Directory.CreateDirectory(path + "\\unpack");
                    narc.unpack(path + "\\" + name.Replace("carc", "NARC"), path + "\\unpack");
                    dirpath = path;
                    string[] entries = Directory.GetFileSystemEntries(path+"\\unpack", "*.*", SearchOption.AllDirectories);
                    for (int i = 0; i < entries.Length; i++)
                    {
                        entries[i] = entries[i].Replace(path + "\\unpack", "");
                    }
                    PopulateTreeView(treeView1, entries, '\\');
                    // The root's child collection is taken before Clear. Clearing detaches only
                    // the root from the tree, so its collection still holds the children and
                    // CopyTo can lift them to the top level.
                    System.Windows.Forms.TreeNodeCollection nodeCollection = treeView1.Nodes[0].Nodes;

                    treeView1.Nodes.Clear();

                    System.Windows.Forms.TreeNode[] topNodes = new TreeNode[nodeCollection.Count];
                    nodeCollection.CopyTo(topNodes, 0);
                    treeView1.Nodes.AddRange(topNodes);
                    // Runs after the nodes are attached. ParseNode reads FullPath, which WinForms
                    // only provides for a node inside a TreeView, to build the file path for its
                    // LZ77 check.
                    foreach (TreeNode nodex in treeView1.Nodes)
                    {
                        ParseNode(nodex, 1);
                    }
                    // Narrowing cast: a ushort ID above 32767 wraps to a negative number. For
                    // example, 65535 becomes -1, and Save would then treat the archive as opened
                    // from disk.
                    useNDSfileID1 = (short)fileID;

                    break;
                // Same steps as the compressed case, except that the bytes are unpacked directly
                // with no decompression.
                case ".narc":
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                    Directory.CreateDirectory(path);
                    System.IO.File.WriteAllBytes(path + "\\" + name, file);
                    System.IO.Directory.CreateDirectory(path + "\\unpack");
                    narc.unpack(path + "\\" + name, path + "\\unpack");
                    dirpath = path;
                    string[] entries2 = Directory.GetFileSystemEntries(path + "\\unpack", "*.*", SearchOption.AllDirectories);
                    for (int i = 0; i < entries2.Length; i++)
                    {
                        entries2[i] = entries2[i].Replace(path + "\\unpack", "");
                    }
                    PopulateTreeView(treeView1, entries2, '\\');
                    System.Windows.Forms.TreeNodeCollection nodeCollection2 = treeView1.Nodes[0].Nodes;

                    treeView1.Nodes.Clear();

                    System.Windows.Forms.TreeNode[] topNodes2 = new TreeNode[nodeCollection2.Count];
                    nodeCollection2.CopyTo(topNodes2, 0);
                    treeView1.Nodes.AddRange(topNodes2);
                                       foreach (TreeNode nodex in treeView1.Nodes)
                    {
                        ParseNode(nodex, 1);
                    }
                    useNDSfileID1 = (short)fileID;

                    break;
            }
        }
        /// <summary>
        /// Shows a graphic with its palette, both passed as bytes. The extension of name1 picks the
        /// case, and only .ncgr is handled, with file2 read as the palette.
        /// </summary>
        public void doAction(byte[] file1, byte[] file2, string name1, string name2)
        {
            switch (System.IO.Path.GetExtension(name1).ToLower())
            {
                case ".ncgr":
                    PluginInterface.NCGR ncgr = Tinke.Imagen_NCGR.Leer(file1);
                    PluginInterface.NCLR nclr = Tinke.Imagen_NCLR.Leer(file2);
                    Tinke.iNCGR ncgrControl = new Tinke.iNCGR(ncgr, nclr);
                    panel1.Controls.Clear();
                    panel1.Controls.Add(ncgrControl);
                    break;
            }
        }
        /// <summary>
        /// Three-file viewer. The extension of name1 picks the case, and in both cases file2 and
        /// file3 are read as the graphic and the palette.
        /// </summary>
        public void doAction(byte[] file1, byte[] file2, byte[] file3, string name1, string name2, string name3)
        {
            switch (System.IO.Path.GetExtension(name1).ToLower())
            {
                case ".ncer":
                    PluginInterface.NCER ncer = Tinke.Imagen_NCER.Leer(file1);
                    PluginInterface.NCGR ncgr = Tinke.Imagen_NCGR.Leer(file2);
                    PluginInterface.NCLR nclr = Tinke.Imagen_NCLR.Leer(file3);
                    Tinke.iNCER ncerControl = new Tinke.iNCER(ncer, ncgr, nclr);
                    panel1.Controls.Clear();
                    panel1.Controls.Add(ncerControl);
                    break;
                case ".nscr":
                    PluginInterface.NCGR ncgr2 = Tinke.Imagen_NCGR.Leer(file2);
                    PluginInterface.NCLR nclr2 = Tinke.Imagen_NCLR.Leer(file3);
                    PluginInterface.NSCR nscr = Tinke.Imagen_NSCR.Leer(file1);
                    // The screen's tile map rearranges the graphic's tiles into the full picture,
                    // and the tile grid is resized from the screen size in pixels. For example, a
                    // 256 by 192 screen gives 32 by 24 tiles of 8 pixels each.
                    ncgr2.rahc.tileData = Tinke.Imagen_NSCR.Modificar_Tile(nscr, ncgr2.rahc.tileData);
                    ncgr2.rahc.nTilesX = (ushort)(nscr.section.width / 8);
                    ncgr2.rahc.nTilesY = (ushort)(nscr.section.height / 8);
                    Tinke.iNCGR ncgrControl = new Tinke.iNCGR(ncgr2, nclr2);
                    panel1.Controls.Clear();
                    panel1.Controls.Add(ncgrControl);
                    break;
            }
        }
        /// <summary>
        /// Animation viewer. The files are passed as animation, cells, graphic and palette, in that
        /// order, while the control takes them reversed, palette first.
        /// </summary>
        public void doAction(byte[] file1, byte[] file2, byte[] file3, byte[] file4, string name1, string name2, string name3, string name4)
        {
            switch (System.IO.Path.GetExtension(name1).ToLower())
            {
                case ".nanr":
                    PluginInterface.NANR nanr = Tinke.Imagen_NANR.Leer(file1);
                    PluginInterface.NCER ncer = Tinke.Imagen_NCER.Leer(file2);
                    PluginInterface.NCGR ncgr = Tinke.Imagen_NCGR.Leer(file3);
                    PluginInterface.NCLR nclr = Tinke.Imagen_NCLR.Leer(file4);
                    Tinke.iNANR nanrControl = new Tinke.iNANR(nclr, ncgr,ncer,nanr);
                    panel1.Controls.Clear();
                    panel1.Controls.Add(nanrControl);
                    break;
            }
        }

        /// <summary>
        /// Second-pane version of the archive loader: the same temp-folder and tree steps on path2
        /// and treeView2. ParseNode is told pane 2, so its LZ77 check looks under path2 and leaves
        /// dirpath at path2. This overload has no palette case.
        /// </summary>
        public void doAction(byte[] file, string name, bool second, ushort fileID)
        {
            treeView2.Nodes.Clear();
            switch (System.IO.Path.GetExtension(name).ToLower())
            {
                case ".carc":
                    path2 = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                    Directory.CreateDirectory(path2);
                    System.IO.File.WriteAllBytes(path2 + "\\" + name, file);
                    System.IO.File.WriteAllBytes(path2 + "\\" + name.Replace("carc", "NARC"), ROM.LZ77_Decompress(System.IO.File.ReadAllBytes(path2 + "\\" + name)));
                    System.IO.Directory.CreateDirectory(path2 + "\\unpack");
                    narc.unpack(path2 + "\\" + name.Replace("carc", "NARC"), path2 + "\\unpack");
                    string[] entries = Directory.GetFileSystemEntries(path2 + "\\unpack", "*.*", SearchOption.AllDirectories);
                    for (int i = 0; i < entries.Length; i++)
                    {
                        entries[i] = entries[i].Replace(path2 + "\\unpack", "");
                    }
                    PopulateTreeView(treeView2, entries, '\\');
                    System.Windows.Forms.TreeNodeCollection nodeCollection = treeView2.Nodes[0].Nodes;

                    treeView2.Nodes.Clear();

                    System.Windows.Forms.TreeNode[] topNodes = new TreeNode[nodeCollection.Count];
                    nodeCollection.CopyTo(topNodes, 0);
                    treeView2.Nodes.AddRange(topNodes);
                    foreach (TreeNode nodex in treeView2.Nodes)
                    {
                        ParseNode(nodex, 2);
                    }
                    // Same narrowing cast as in the first-pane overload: IDs above 32767 become
                    // negative.
                    useNDSfileID2 = (short)fileID;

                    break;
                case ".narc":
                    path2 = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                    Directory.CreateDirectory(path2);
                    System.IO.File.WriteAllBytes(path2 + "\\" + name, file);
                    System.IO.Directory.CreateDirectory(path2 + "\\unpack");
                    narc.unpack(path2 + "\\" + name, path2 + "\\unpack");
                    string[] entries2 = Directory.GetFileSystemEntries(path2 + "\\unpack", "*.*", SearchOption.AllDirectories);
                    for (int i = 0; i < entries2.Length; i++)
                    {
                        entries2[i] = entries2[i].Replace(path2 + "\\unpack", "");
                    }
                    PopulateTreeView(treeView2, entries2, '\\');
                    System.Windows.Forms.TreeNodeCollection nodeCollection2 = treeView2.Nodes[0].Nodes;

                    treeView2.Nodes.Clear();

                    System.Windows.Forms.TreeNode[] topNodes2 = new TreeNode[nodeCollection2.Count];
                    nodeCollection2.CopyTo(topNodes2, 0);
                    treeView2.Nodes.AddRange(topNodes2);
                    foreach (TreeNode nodex in treeView2.Nodes)
                    {
                        ParseNode(nodex, 2);
                    }
                    useNDSfileID2 = (short)fileID;

                    break;
            }
        }
        #endregion
        /// <summary>
        /// Replaces the designer's image list contents with images from the project resources, in a
        /// fixed order. The first twelve match the designer keys (3 folder, 5 nkm, 6 kcl, 7
        /// palette, through 11), and three more follow at indexes 12 to 14. ParseNode assigns
        /// indexes 1 to 11, and index 0 is the trees' default icon.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            imageList1.Images.Clear();

            imageList1.Images.Add(Properties.Resources.page_white);
            imageList1.Images.Add(Properties.Resources.image);
            imageList1.Images.Add(Properties.Resources.map);
            imageList1.Images.Add(Properties.Resources.folder);
            imageList1.Images.Add(Properties.Resources.image_animated);
            imageList1.Images.Add(Properties.Resources.nkm);
            imageList1.Images.Add(Properties.Resources.kcl);
            imageList1.Images.Add(Properties.Resources.palette);
            imageList1.Images.Add(Properties.Resources.picture);
            imageList1.Images.Add(Properties.Resources.images);
            imageList1.Images.Add(Properties.Resources.pictures);
            imageList1.Images.Add(Properties.Resources.film_link);
            imageList1.Images.Add(Properties.Resources.package);
            imageList1.Images.Add(Properties.Resources.package_green);
            imageList1.Images.Add(Properties.Resources.music);
        }

        /// <summary>
        /// Parent item of the Open submenu; its two child items carry the actions.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        public void open()
        {

        }
        /// <summary>
        /// Opens a file from disk into the first pane or into a dedicated viewer, chosen by the
        /// part of the file name from the last dot (a name without a dot opens nothing). Both ROM
        /// file IDs are set to -1 first, so Save later writes to disk instead of into a ROM.
        /// </summary>
        private void openToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                treeView1.Nodes.Clear();
                // Both resets happen only after a file is picked, so cancelling the dialog keeps
                // Save pointed at the previous target. The tree is cleared even when the file
                // opens in a separate viewer. For example, opening a .nkm after a .carc empties
                // the pane, and Save then matches neither extension and writes nothing.
                useNDSfileID1 = -1;
                useNDSfileID2 = -1;
                switch (System.IO.Path.GetExtension(openFileDialog1.SafeFileName).ToLower())
                {
                    case ".carc":
                        path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                        Directory.CreateDirectory(path);
                        // Unlike doAction, only the decompressed copy goes into the temp folder.
                        // The original stays where it is, and Save compresses the repacked archive
                        // back over it.
                        System.IO.File.WriteAllBytes(path + "\\"+ openFileDialog1.SafeFileName.Replace("carc", "NARC"), ROM.LZ77_Decompress(System.IO.File.ReadAllBytes(openFileDialog1.FileName)));
                        System.IO.Directory.CreateDirectory(path+"\\unpack");
                        Narc1 = narc.unpack(path + "\\" + openFileDialog1.SafeFileName.Replace("carc", "NARC"), path + "\\unpack");
                        dirpath = path;
                        // The nodes come from the directory object rather than from a file
                        // listing, with context menus 2 and 3 handed in for it to attach.
                        treeView1.Nodes.AddRange(Narc1.getNodes(contextMenuStrip2,contextMenuStrip3));
                        break;
                    case ".narc":
                        path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                        Directory.CreateDirectory(path);
                        Directory.CreateDirectory(path + "\\unpack");
                        // The copy keeps the original name; for a .narc, Save packs straight over
                        // the original path instead.
                        System.IO.File.Copy(openFileDialog1.FileName, path + "\\" + openFileDialog1.SafeFileName);
                        Narc1 = narc.unpack(path + "\\" + openFileDialog1.SafeFileName.Replace("carc", "NARC"), path + "\\unpack");
                        dirpath = path;
                        treeView1.Nodes.AddRange(Narc1.getNodes(contextMenuStrip2, contextMenuStrip3));
                        break;
                    case ".nkm":
                        Form nkm = new nkm(openFileDialog1.FileName);
                        nkm.ShowDialog();
                        break;
                    case ".swav":
                        swav swav = new swav(openFileDialog1.FileName);
                        swav.ShowDialog();
                        break;
                    case ".swar":
                        swar swar = new swar(openFileDialog1.FileName);
                        swar.ShowDialog();
                        break;
                    case ".strm":
                        strm strm = new strm(openFileDialog1.FileName);
                        strm.ShowDialog();
                        break;
                    case ".kcl":
                        // Collision files with an LZ77 header are decompressed in memory and
                        // passed to the viewer as a stream with true. Plain ones open by path.
                        if (libWiiSharp.Lz77.IsLz77Compressed(openFileDialog1.FileName))
                        {
                            libWiiSharp.Lz77 lz77 = new libWiiSharp.Lz77();
                            byte[] buffer = lz77.Decompress(System.IO.File.ReadAllBytes(openFileDialog1.FileName));
                            System.IO.Stream stream = new System.IO.MemoryStream(buffer);
                            Form kcl = new kcl(stream, true);
                            kcl.ShowDialog();
                        }
                        else
                        {
                            Form kcl = new kcl(openFileDialog1.FileName);
                            kcl.ShowDialog();
                        }
                        break;
                    case ".nds":
                        // Modeless and owned by this form, so the ROM window stays open beside it.
                        // The instance kept in dialog is the one Save's ROM branch writes through.
                        nds_rom nds = new nds_rom(openFileDialog1.FileName, this,midi);
                        dialog = nds;
                        nds.Show(this);
                        break;
                    case ".nsbmd":
                        Form nsbmd = new MKDS_Course_Editor.NSBMD.nsbmd(openFileDialog1.FileName);
                        nsbmd.ShowDialog();
                        break;
                    case ".nsbtx":
                        // Replace swaps every "nsbtx" in the full path, folder names included. The
                        // flag tells the texture viewer whether a matching pattern file exists.
                        if (System.IO.File.Exists(openFileDialog1.FileName.Replace("nsbtx", "nsbtp")))
                        {
                            Form nsbtx = new NSBTX.nsbtx_(openFileDialog1.FileName, true);
                            nsbtx.ShowDialog();
                        }
                        else
                        {
                            Form nsbtx = new NSBTX.nsbtx_(openFileDialog1.FileName, false);
                            nsbtx.ShowDialog();
                        }
                        break;
                    case ".nsbtp":
                        // A pattern file is opened through its partner: the viewer gets the .nsbtx
                        // beside it, or failing that the .nsbmd, with true. When neither file
                        // exists nothing opens.
                        if (System.IO.File.Exists(openFileDialog1.FileName.Replace(".nsbtp", ".nsbtx")))
                        {
                            Form nsbtx = new nsbtx_(openFileDialog1.FileName.Replace(".nsbtp", ".nsbtx"), true);
                            nsbtx.ShowDialog();
                        }
                        else
                        {
                            if (System.IO.File.Exists(openFileDialog1.FileName.Replace(".nsbtp", ".nsbmd")))
                            {
                                Form nsbtx = new nsbtx_(openFileDialog1.FileName.Replace(".nsbtp", ".nsbmd"), true);
                                nsbtx.ShowDialog();
                            }
                        }
                        break;
                    case ".bin":
                        // unk is false only for names ending in "ncl.bin", so only those take the
                        // palette branch. For example, "x_icl.bin" and every other .bin name go on
                        // to the name checks below.
                        bool unk = openFileDialog1.SafeFileName.EndsWith("icl.bin") || !openFileDialog1.SafeFileName.EndsWith("ncl.bin");
                        if (!unk)
                        {
                            
                            System.IO.Stream stream = System.IO.File.OpenRead(openFileDialog1.FileName);
                            Color[] colors = Tinke.Convertir.BGR555(System.IO.File.ReadAllBytes(openFileDialog1.FileName));
                            // Four black colors at the start are taken as the mark of compressed
                            // data. The stream is then LZSS-decompressed, and the colors are
                            // decoded again from the result.
                            if (colors[0].ToArgb() == Color.Black.ToArgb() && colors[1].ToArgb() == Color.Black.ToArgb() && colors[2].ToArgb() == Color.Black.ToArgb() && colors[3].ToArgb() == Color.Black.ToArgb())
                            {
                                // Not uncompressed. Decompress!
                                LZSS lzss = new LZSS();
                                lzss.Decompress(ref stream);
                                byte[] buffer = new byte[stream.Length];
                                stream.Read(buffer, 0, (int)stream.Length);
                                colors = Tinke.Convertir.BGR555(buffer);
                            }

                            // 160 by 160 pixels holds a 16 by 16 grid of 10-pixel swatches, one
                            // per color in reading order. With 40 colors, rows 0 and 1 fill (32
                            // swatches), row 2 gets 8, and the loop stops when the index reaches
                            // 40. Colors past the 256th are not drawn.
                            Bitmap bit = new Bitmap(160, 160, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                            bool done = false;
                            for (int row = 0; row < 16 && !done; row++)
                            {
                                for (int column = 0; column < 16; column++)
                                {
                                    if (colors.Length == column + 16 * row)
                                    {
                                        done = true;
                                        break;
                                    }
                                    for (int y = 0; y < 10; y++)
                                    {
                                        for (int x = 0; x < 10; x++)
                                        {
                                            bit.SetPixel(column * 10 + x, row * 10 + y, colors[column + 16 * row]);
                                        }
                                    }
                                }
                            }
                            PictureBox swatches = new PictureBox();
                            swatches.SizeMode = PictureBoxSizeMode.AutoSize;
                            swatches.Image = bit;
                            panel1.Controls.Clear();
                            panel1.Controls.Add(swatches);

                        }
                        else
                        {
                            if ((openFileDialog1.SafeFileName.EndsWith("ncg.bin") || (openFileDialog1.SafeFileName.EndsWith("icg.bin"))))
                            {
                                // The graphic path is kept first because the same dialog is shown
                                // again for the palette and overwrites FileName. Cancelling the
                                // second dialog opens nothing.
                                string graphic = openFileDialog1.FileName;
                                if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
                                {
                                    string palette = openFileDialog1.FileName;
                                    Pictures.Picture form = new Pictures.Picture(graphic, palette, UI.GraphicsControl.GraphicsType.Raw, null);
                                    form.ShowDialog();
                                }
                                break;
                            }
                            if (openFileDialog1.SafeFileName.EndsWith("LZ.bin"))
                            {

                                // Decompressed first. The nested checks then accept the data as a
                                // model only when the first four bytes are 'B', 'M', 'D', '0'.
                                byte[] file = ROM.LZ77_Decompress(System.IO.File.ReadAllBytes(openFileDialog1.FileName));
                                try
                                {
                                    if (file[0] == Convert.ToByte('B'))
                                    {
                                        if (file[1] == Convert.ToByte('M'))
                                        {
                                            if (file[2] == Convert.ToByte('D'))
                                            {
                                                if (file[3] == Convert.ToByte('0'))
                                                {
                                                    // The model viewer takes a path, so the bytes are
                                                    // written to a file with the source's name in the
                                                    // current working directory and deleted after the
                                                    // viewer closes. The empty catch swallows any
                                                    // exception in this block, including one from data
                                                    // shorter than four bytes.
                                                    File.WriteAllBytes(openFileDialog1.SafeFileName, file);
                                                    Form model = new MKDS_Course_Editor.NSBMD.nsbmd(openFileDialog1.SafeFileName);
                                                    model.ShowDialog();
                                                    File.Delete(openFileDialog1.SafeFileName);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                // These two viewers are chosen by exact file name, not by suffix.
                                if (openFileDialog1.SafeFileName == "staff_ghost_time.bin")
                                {
                                    Form kart = new MKDS_Course_Editor.StaffGhostTime(openFileDialog1.FileName);
                                    kart.ShowDialog();
                                }
                                else
                                {
                                    if (openFileDialog1.SafeFileName == "kartoffsetdata.bin")
                                    {
                                        Form kart = new MKDS_Course_Editor.kartoffsetdata.kartoffsetdata(openFileDialog1.FileName);
                                        kart.ShowDialog();
                                    }
                                    else
                                    {
                                        // Screen-based pictures take three picks in turn: screen,
                                        // graphic, then palette. Each path is saved before the
                                        // dialog is reused, and cancelling at any step opens
                                        // nothing.
                                        if (openFileDialog1.SafeFileName.EndsWith("nsc.bin") || (openFileDialog1.SafeFileName.EndsWith("isc.bin")))
                                        {
                                            string screen = openFileDialog1.FileName;
                                            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
                                            {
                                                string graphic = openFileDialog1.FileName;
                                                if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
                                                {
                                                    string palette = openFileDialog1.FileName;
                                                    Pictures.Picture form = new Pictures.Picture(graphic, palette, UI.GraphicsControl.GraphicsType.Raw, screen);
                                                    form.ShowDialog();
                                                }

                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                byte[] file = System.IO.File.ReadAllBytes(openFileDialog1.FileName);
                                                // Other .bin files are identified by content. 'TEXS'
                                                // at offset 0 opens the texture viewer; otherwise
                                                // 'MDLF' at offsets 8 to 11 opens the model viewer.
                                                // A file shorter than 12 bytes that fails the first
                                                // check throws, and the catch drops the exception.
                                                if (file[0] == Convert.ToByte('T'))
                                                {
                                                    if (file[1] == Convert.ToByte('E'))
                                                    {
                                                        if (file[2] == Convert.ToByte('X'))
                                                        {
                                                            if (file[3] == Convert.ToByte('S'))
                                                            {
                                                                Form texs = new TEXS_(openFileDialog1.FileName);
                                                                texs.ShowDialog();
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (file[8] == Convert.ToByte('M'))
                                                    {
                                                        if (file[9] == Convert.ToByte('D'))
                                                        {
                                                            if (file[10] == Convert.ToByte('L'))
                                                            {
                                                                if (file[11] == Convert.ToByte('F'))
                                                                {
                                                                    HBDF_MDLF mdlf = new HBDF_MDLF(openFileDialog1.FileName);
                                                                    mdlf.ShowDialog();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case ".sdat":
                        // The archive is passed as bytes, together with its file name and the
                        // shared music player.
                        Form sdat = new sdat_(System.IO.File.ReadAllBytes(openFileDialog1.FileName), System.IO.Path.GetFileName(openFileDialog1.FileName), midi);
                        sdat.ShowDialog();
                        break;
                    case ".thp":
                        GCN.THP.THPPlayer thppl = new GCN.THP.THPPlayer(openFileDialog1.FileName);
                        thppl.ShowDialog();
                        break;
                    case ".bmd":
                        Form bmd2 = new bmd_view(openFileDialog1.FileName);
                        bmd2.ShowDialog();
                        break;
                    case ".bol":
                        Form bol = new GCN.BOL.BOL_Viewer(openFileDialog1.FileName);
                        bol.Show();
                        break;
                    case ".bti":
                        GCN.BTI.BTI bti = new GCN.BTI.BTI(openFileDialog1.FileName);
                        bti.ShowDialog();
                        break;
                    case ".tpl":
                        WII.TPL.TPL tpl = new WII.TPL.TPL(openFileDialog1.FileName);
                        tpl.ShowDialog();
                        break;
                    case ".bmg":
                        Form bmg = new bmg(openFileDialog1.FileName);
                        bmg.ShowDialog();
                        break;
                    case ".obj":
                        break;
                    case ".nsbta":
                        var nsbta = NSBTA.NSBTA.Read(openFileDialog1.FileName);
                        break;
                    case ".sseq":
                        // After the window closes, the file is deleted, recreated empty and filled
                        // with ss.getBytes(). It is therefore rewritten on every open, whether or
                        // not anything was edited.
                        sseq ss = new sseq(openFileDialog1.FileName, midi);
                        ss.ShowDialog();
                        System.IO.File.Delete(openFileDialog1.FileName);
                        System.IO.File.Create(openFileDialog1.FileName).Close();
                        System.IO.File.WriteAllBytes(openFileDialog1.FileName, ss.getBytes());
                        break;
                    case ".3dxml":
                        break;
                    case ".spa":
                        var spa = new spa(openFileDialog1.FileName);
                        spa.ShowDialog();
                        break;
                    case ".baa":
                        var baa = new GCN.Sound.BAA(openFileDialog1.FileName);
                        baa.ShowDialog();
                        break;
                    case ".nclr":
                        PluginInterface.NCLR nclr = Tinke.Imagen_NCLR.Leer(openFileDialog1.FileName);
                        System.Collections.Generic.List<Color> colorList = new System.Collections.Generic.List<Color>();
                        // All palettes are joined into one flat color list for the editor. For
                        // example, two 16-color palettes give 32 entries, and the 8-bit depth flag
                        // and unknown1 are passed alongside.
                        for (int t = 0; t < nclr.pltt.paletas.Length; t++)
                        {
                            colorList.AddRange(nclr.pltt.paletas[t].colores);
                        }
                        Form nclr_e = new MKDS_Course_Editor.nclr_e(colorList.ToArray(), nclr.pltt.profundidad == ColorDepth.Depth8Bit, nclr.pltt.unknown1);
                        nclr_e.ShowDialog();
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a 256 by 256 picture from LZ77-compressed graphics, a palette and a layout of
        /// 2-byte tile entries. A Yes to the question keeps the palette bytes as given; No
        /// decompresses them first.
        /// </summary>
        private Bitmap RenderBackground(byte[] GFXFile, byte[] PaletteFile, byte[] LayoutFile, int TileOffset)
        {
            bool issm64 = false;
            if (MessageBox.Show("Is sm64ds map?", "?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                issm64 = true;
            }
            else
            {
                issm64 = false;
            }
            int gfxOffset = 0;
            byte[] palette;
            if (issm64 == false)
            {
                palette = ROM.LZ77_Decompress(PaletteFile);
            }
            else
            {
                palette = PaletteFile;
            }
            // 512 color slots. The decoded palette is copied to the start, and slots 0 and 256 are
            // forced transparent, so color 0 of each 256-color half draws as see-through.
            Color[] colors = new Color[512];
            Color[] tmp = Tinke.Convertir.BGR555(palette);
            System.Array.Copy(tmp, 0, colors, 0, tmp.Length);
            colors[0] = Color.Transparent;
            colors[256] = Color.Transparent;
            byte[] gfxfile = ROM.LZ77_Decompress(GFXFile);
            bool is8BitColor = true;
            // Graphics are treated as 4 bits per pixel because is8BitColor is true: 32 bytes per
            // tile, as 8 rows of 4 bytes with two pixels per byte. A 2048-byte graphic gives 64
            // tiles in a strip 512 pixels wide.
            int GFXWidth = gfxfile.Length / (is8BitColor ? 32 : 64);
            Bitmap gfx = new Bitmap(GFXWidth * 8, 16);
            gfxOffset = 0;
            for (int t = 0; t < GFXWidth; t++)
            {
                for (int l = 0; l < 8; l++)
                {
                    for (int g = 0; g < (is8BitColor ? 4 : 8); g++)
                    {
                        if (is8BitColor == true)
                        {
                            // The high nibble colors the right pixel of the pair and the low
                            // nibble the left. For example, byte 0x3A gives left color 10 and
                            // right color 3. Nibbles reach only colors 0 to 15.
                            gfx.SetPixel((t * 8) + (g * 2) + 1, l, colors[gfxfile[gfxOffset] / 16]);
                            gfx.SetPixel((t * 8) + (g * 2), l, colors[gfxfile[gfxOffset] % 16]);
                        }
                        else gfx.SetPixel((t * 8) + g, l, colors[gfxfile[gfxOffset]]);//Drawing my new bitmap
                        gfxOffset++;
                    }
                }
            }
            byte[] Layout = LayoutFile;
            int nTiles = (Layout.Length / 2);
            Bitmap Background = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g2 = Graphics.FromImage(Background);
            g2.Clear(Color.Transparent);
            gfxOffset = 0;
            int mapTileIndex;
            byte tileAttributes;
            Rectangle sourceRect;
            int x = 0, y = 0;
            Bitmap gfxRot = new Bitmap(8, 8);
            Graphics gfxRotG = Graphics.FromImage(gfxRot);
            for (int i = 0; i < nTiles; i++)
            {
                // Each layout entry is two bytes. The first byte and the low 2 bits of the second
                // form a 10-bit tile number, minus TileOffset; for example, 0x05, 0x01 with
                // TileOffset 0 gives 261. Bits 4 and 8 of the second byte request flips, and bit
                // 16 moves the source to row 8.
                mapTileIndex = Layout[gfxOffset];
                tileAttributes = Layout[gfxOffset + 1];
                mapTileIndex |= (tileAttributes & 3) << 8;
                mapTileIndex -= TileOffset;
                sourceRect = new Rectangle(mapTileIndex * 8, ((tileAttributes & 16) != 0) ? 8 : 0, 8, 8);
                if (((tileAttributes & 4) != 0) || ((tileAttributes & 8) != 0))
                {
                    // Flipped tiles go through an 8 by 8 scratch bitmap because RotateFlip works
                    // on a whole image. Rotate180FlipX amounts to a vertical flip, so setting both
                    // bits turns the tile 180 degrees.
                    gfxRotG.DrawImage(gfx, 0, 0, sourceRect, System.Drawing.GraphicsUnit.Pixel);
                    if ((tileAttributes & 4) != 0) gfxRot.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    if ((tileAttributes & 8) != 0) gfxRot.RotateFlip(RotateFlipType.Rotate180FlipX);
                    g2.DrawImage(gfxRot, x, y);
                }
                else
                {
                    g2.DrawImage(gfx, x, y, sourceRect, System.Drawing.GraphicsUnit.Pixel);
                }

                x += 8;
                if (x >= 512)
                {
                    x = 0;
                    y += 8;
                }
                gfxOffset += 2;
            }
            return Background;

        }
        /// <summary>
        /// Despite its name, it returns the same red, green and blue with alpha 255, because the
        /// three-argument FromArgb is always opaque. A half-transparent red comes back as opaque
        /// red.
        /// </summary>
        private Color InvertAColor(Color aColor)
        {
            return Color.FromArgb(aColor.R, aColor.G, aColor.B);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        /// <summary>
        /// Palette lookup with a fallback. An index past the end returns pink instead of throwing,
        /// so a 16-color palette gives pink for index 16 and above.
        /// </summary>
        private Color gpalette(int n, Color[] pal)
        {
            if (n < (pal.Length))
                return pal[n];
            else
                return Color.Pink;
        }
        /// <summary>
        /// A right click only selects the node and records which tree it came from in tree and its
        /// folder in dirpath, for the context menu handlers. A left click records the node's
        /// unpacked path by type, so a later double-click can combine a palette, graphic, cells and
        /// animation picked earlier.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var tv = (TreeView)sender;
                tv.SelectedNode = e.Node;
                this.tree = tv;
                dirpath = tv == treeView1 ? path : path2;
            }
            else
            {
                if (sender == treeView1)
                {
                    dirpath = path;
                }
                else
                {
                    dirpath = path2;
                }
                if (e.Node.Text.Contains("."))
                {
                    // The extension runs from the last dot and is lowercased, so "a.b.NCLR" gives
                    // ".nclr". Model, texture, pattern, map and collision types do nothing on a
                    // single click; only the five 2D types record a path.
                    switch (e.Node.Text.Remove(0, e.Node.Text.LastIndexOf(".")).ToLower())
                    {
                        case ".nsbtx":

                            break;
                        case ".nsbmd":
                            break;
                        case ".nsbtp":
                        case ".nsbta":
                            break;
                        case ".nkm":
                            break;
                        case ".kcl":
                            break;
                        case ".nclr":
                            // The path joins the pane's folder and the node's FullPath. FullPath
                            // joins node texts with the tree's backslash separator from the lifted
                            // top level, so it matches the layout under unpack.
                            nclr = dirpath + "\\unpack\\" + e.Node.FullPath;
                            break;
                        case ".ncgr":
                            ncgr = dirpath + "\\unpack\\" + e.Node.FullPath;
                            break;
                        case ".nscr":
                            nscr = dirpath + "\\unpack\\" + e.Node.FullPath;
                            break;
                        case ".ncer":
                            ncer = dirpath + "\\unpack\\" + e.Node.FullPath;
                            break;
                        case ".nanr":
                            nanr = dirpath + "\\unpack\\" + e.Node.FullPath;
                            break;

                    }
                }
            }

        }
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (sender == treeView1)
            {
                dirpath = path;
            }
            else
            {
                dirpath = path2;
            }

            if (e.Node.Text.Contains("."))
            {
                // Every running process named "nsbmd" is killed on any double-click of a dotted
                // name, even for types that open nothing, and handle2 is cleared to match.
                Process[] nsbmdProcesses = Process.GetProcessesByName("nsbmd");
                for (int i = 0; i < nsbmdProcesses.Length; i++)
                {
                    nsbmdProcesses[i].Kill();
                }
                handle2 = IntPtr.Zero;
                nsbmdProcesses = null;
                switch (e.Node.Text.Remove(0, e.Node.Text.LastIndexOf(".")).ToLower())
                {
                    case ".bmd":
                        Form bmd2 = new bmd_view(dirpath + "\\unpack\\" + e.Node.FullPath);
                        bmd2.ShowDialog();
                        break;
                    case ".nsbtx":
                        // Same rule as opening from disk: true only when a same-named pattern file
                        // exists beside the texture.
                        if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtx", "nsbtp")))
                        {
                            Form nsbtx = new MKDS_Course_Editor.NSBTX.nsbtx_(dirpath + "\\unpack\\" + e.Node.FullPath, true);
                            nsbtx.ShowDialog();
                        }
                        else
                        {
                            Form nsbtx = new MKDS_Course_Editor.NSBTX.nsbtx_(dirpath + "\\unpack\\" + e.Node.FullPath, false);
                            nsbtx.ShowDialog();
                        }
                        break;
                    case ".nsbmd":
                        // ParseNode colors a file blue when it has an LZ77 header. Such models are
                        // decompressed in memory and opened from bytes, and no texture file is
                        // looked up.
                        if (e.Node.ForeColor == Color.Blue)
                        {
                            var f = new libWiiSharp.Lz77().Decompress(System.IO.File.ReadAllBytes(dirpath + "\\unpack\\" + e.Node.FullPath));
                            Form model = new MKDS_Course_Editor.NSBMD.nsbmd(f);
                            model.ShowDialog();
                        }
                        else
                        {
                            // An uncompressed model looks for a same-named .nsbtx in the other
                            // pane: the first pane checks path2 and the second checks path. If one
                            // is found, both files are passed as bytes and as paths; otherwise the
                            // model opens alone.
                            if (sender == treeView1)
                            {
                                if (System.IO.File.Exists(path2 + "\\unpack\\" + e.Node.FullPath.Replace(".nsbmd",".nsbtx")))
                                {
                                    Form model = new MKDS_Course_Editor.NSBMD.nsbmd(System.IO.File.ReadAllBytes(dirpath + "\\unpack\\" + e.Node.FullPath), System.IO.File.ReadAllBytes(path2 + "\\unpack\\" + e.Node.FullPath.Replace(".nsbmd", ".nsbtx")), dirpath + "\\unpack\\" + e.Node.FullPath, path2 + "\\unpack\\" + e.Node.FullPath.Replace(".nsbmd", ".nsbtx"));
                                    model.ShowDialog();
                                }
                                else
                                {
                                    Form model = new MKDS_Course_Editor.NSBMD.nsbmd(dirpath + "\\unpack\\" + e.Node.FullPath);
                                    model.ShowDialog();
                                }
                            }
                            else
                            {
                                if (System.IO.File.Exists(path + "\\unpack\\" + e.Node.FullPath.Replace(".nsbmd", ".nsbtx")))
                                {
                                    Form model = new MKDS_Course_Editor.NSBMD.nsbmd(System.IO.File.ReadAllBytes(dirpath + "\\unpack\\" + e.Node.FullPath), System.IO.File.ReadAllBytes(path + "\\unpack\\" + e.Node.FullPath.Replace(".nsbmd", ".nsbtx")), dirpath + "\\unpack\\" + e.Node.FullPath, path + "\\unpack\\" + e.Node.FullPath.Replace(".nsbmd", ".nsbtx"));
                                    model.ShowDialog();
                                }
                                else
                                {
                                    Form model = new MKDS_Course_Editor.NSBMD.nsbmd(dirpath + "\\unpack\\" + e.Node.FullPath);
                                    model.ShowDialog();
                                }
                            }
                        }
                        break;
                    case ".nsbtp":
                        // A pattern file looks for a partner in four places, and the first hit
                        // wins: the other pane's .nsbmd, the other pane's .nsbtx, its own pane's
                        // .nsbmd, then its own .nsbtx. With no match nothing opens. Replace swaps
                        // every "nsbtp" in the relative path.
                        if (sender == treeView1)
                        {
                            if (System.IO.File.Exists(path2 + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd")))
                            {
                                MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, path2 + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd"));
                                file.ShowDialog();
                            }
                            else
                                if (System.IO.File.Exists(path2 + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx")))
                                {
                                    MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, path2 + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx"));
                                    file.ShowDialog();
                                }
                                else
                                    if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd")))
                                    {
                                        MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd"));
                                        file.ShowDialog();
                                    }
                                    else
                                        if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx")))
                                        {
                                            MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx"));
                                            file.ShowDialog();
                                        }
                        }
                        else
                        {
                            if (System.IO.File.Exists(path + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd")))
                            {
                                MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, path + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd"));
                                file.ShowDialog();
                            }
                            else
                                if (System.IO.File.Exists(path + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx")))
                                {
                                    MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, path + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx"));
                                    file.ShowDialog();
                                }
                                else
                                    if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd")))
                                    {
                                        MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbmd"));
                                        file.ShowDialog();
                                    }
                                    else
                                        if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx")))
                                        {
                                            MKDS_Course_Editor.NSBTP.NSBTP_Edit file = new MKDS_Course_Editor.NSBTP.NSBTP_Edit(dirpath + "\\unpack\\" + e.Node.FullPath, dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbtp", "nsbtx"));
                                            file.ShowDialog();
                                        }
                        }
                        break;
                    case ".nsbta":
                        // A texture animation looks only in its own pane, preferring the .nsbtx
                        // beside it and then the .nsbmd. With neither present nothing opens.
                        if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbta", "nsbtx")))
                        {
                            NSBTA_editor nsbtaed = new NSBTA_editor(dirpath + "\\unpack\\" + e.Node.FullPath, dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbta", "nsbtx"));
                            nsbtaed.ShowDialog();
                        }
                        else
                            if (System.IO.File.Exists(dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbta", "nsbmd")))
                            {
                                NSBTA_editor nsbtaed = new NSBTA_editor(dirpath + "\\unpack\\" + e.Node.FullPath, dirpath + "\\unpack\\" + e.Node.FullPath.Replace("nsbta", "nsbmd"));
                                nsbtaed.ShowDialog();
                            }
                        break;
                    case ".nkm":
                        Form nkm = new nkm(dirpath + "\\unpack\\" + e.Node.FullPath);
                        nkm.ShowDialog();
                        break;
                    case ".bmg":
                        bmg bmg_view = new bmg(dirpath + "\\unpack\\" + e.Node.FullPath);
                        bmg_view.ShowDialog();
                        // After the message editor closes, its file_ bytes are written back over
                        // the unpacked file, so the change reaches the archive on the next Save.
                        System.IO.File.WriteAllBytes(dirpath + "\\unpack\\" + e.Node.FullPath, bmg_view.file_);
                        break;
                    case ".nftr":
                        new NFTRedit.MainForm(dirpath + "\\unpack\\" + e.Node.FullPath).ShowDialog();
                        break;
                    case ".mr":
                        Form mission = new MKDS_Course_Editor.mission(dirpath + "\\unpack\\" + e.Node.FullPath);
                        mission.ShowDialog();
                        break;
                    case ".kcl":
                        if (libWiiSharp.Lz77.IsLz77Compressed(dirpath + "\\unpack\\" + e.Node.FullPath))
                        {
                            libWiiSharp.Lz77 lz77 = new libWiiSharp.Lz77();
                            byte[] buffer = lz77.Decompress(System.IO.File.ReadAllBytes(dirpath + "\\unpack\\" + e.Node.FullPath));
                            System.IO.Stream stream = new System.IO.MemoryStream(buffer);
                            Form kcl = new kcl(stream, true);
                            kcl.ShowDialog();
                        }
                        else
                        {
                            Form kcl = new kcl(dirpath + "\\unpack\\" + e.Node.FullPath);
                            kcl.ShowDialog();
                        }
                        break;
                    case ".nclr":
                        // A double-clicked palette is recorded for later graphics and shown on its
                        // own in the panel.
                        nclr = dirpath + "\\unpack\\" + e.Node.FullPath;
                        PluginInterface.NCLR NCLR = Tinke.Imagen_NCLR.Leer(nclr);
                        Tinke.iNCLR nclrControl = new Tinke.iNCLR(NCLR);
                        panel1.Controls.Clear();
                        panel1.Controls.Add(nclrControl);
                        break;
                    case ".ncgr":
                        ncgr = dirpath + "\\unpack\\" + e.Node.FullPath;
                        // A graphic is only shown once a palette has been clicked. Its tilechange
                        // event writes edits back to the graphic file, kept in the control's Tag.
                        if (nclr != "")
                        {
                            PluginInterface.NCGR NCGR = Tinke.Imagen_NCGR.Leer(ncgr);
                            PluginInterface.NCLR NCLR2 = Tinke.Imagen_NCLR.Leer(nclr);
                            Tinke.iNCGR ncgrControl = new Tinke.iNCGR(NCGR, NCLR2);
                            ncgrControl.Tag = ncgr;
                            panel1.Controls.Clear();
                            panel1.Controls.Add(ncgrControl);
                            ncgrControl.tilechange += new EventHandler(iNCGR2_tilechange);
                        }
                        break;
                    case ".nscr":
                        // A screen is shown only when a graphic and a palette have been picked. It
                        // is rebuilt the same way as in the three-file doAction.
                        nscr = dirpath + "\\unpack\\" + e.Node.FullPath;
                        if (nclr != "" & ncgr != "")
                        {

                            panel1.Controls.Clear();
                            PluginInterface.NCGR NCGR = Tinke.Imagen_NCGR.Leer(ncgr);
                            PluginInterface.NCLR NCLR2 = Tinke.Imagen_NCLR.Leer(nclr);
                            PluginInterface.NSCR NSCR = Tinke.Imagen_NSCR.Leer(nscr);
                            NCGR.rahc.tileData = Tinke.Imagen_NSCR.Modificar_Tile(NSCR, NCGR.rahc.tileData);
                            NCGR.rahc.nTilesX = (ushort)(NSCR.section.width / 8);
                            NCGR.rahc.nTilesY = (ushort)(NSCR.section.height / 8);
                            Tinke.iNCGR ncgrControl = new Tinke.iNCGR(NCGR, NCLR2);
                            panel1.Controls.Add(ncgrControl);
                        }
                        break;
                    case ".ncer":
                        ncer = dirpath + "\\unpack\\" + e.Node.FullPath;
                        // ncer was assigned just above, so this check in effect requires only a
                        // palette and a graphic.
                        if (nclr != "" & ncer != "" & ncgr != "")
                        {
                            panel1.Controls.Clear();
                            PluginInterface.NCGR NCGR = Tinke.Imagen_NCGR.Leer(ncgr);
                            PluginInterface.NCLR NCLR2 = Tinke.Imagen_NCLR.Leer(nclr);
                            PluginInterface.NCER block = Tinke.Imagen_NCER.Leer(ncer);
                            Tinke.iNCER ncer2 = new Tinke.iNCER(block, NCGR, NCLR2);
                            panel1.Controls.Add(ncer2);
                        }
                        break;
                    case ".nanr":
                        nanr = dirpath + "\\unpack\\" + e.Node.FullPath;
                        if (nclr != "" & nanr != "" & ncgr != "")
                        {
                            // The animation also needs a cell file. All four files are read fresh
                            // from disk each time.
                            if (ncer != "")
                            {
                                panel1.Controls.Clear();
                                PluginInterface.NCGR NCGR = Tinke.Imagen_NCGR.Leer(ncgr);
                                PluginInterface.NCLR NCLR2 = Tinke.Imagen_NCLR.Leer(nclr);
                                PluginInterface.NANR NANR = Tinke.Imagen_NANR.Leer(nanr);
                                PluginInterface.NCER block = Tinke.Imagen_NCER.Leer(ncer);
                                Tinke.iNANR nanrControl = new Tinke.iNANR(NCLR2, NCGR, block, NANR);
                                panel1.Controls.Add(nanrControl);
                            }
                        }
                        break;
                    case ".tif":
                    case ".jpg":
                    case ".bmp":
                    case ".png":
                        // Common image formats open by path in a picture box that fills the panel
                        // and centers the image.
                        PictureBox picturebox = new PictureBox();
                        picturebox.Dock = DockStyle.Fill;
                        picturebox.ImageLocation = dirpath + "\\unpack\\" + e.Node.FullPath;
                        picturebox.SizeMode = PictureBoxSizeMode.CenterImage;
                        panel1.Controls.Add(picturebox);
                        break;
                    case ".bncl":
                        bncl = dirpath + "\\unpack\\" + e.Node.FullPath;
                        if (nclr != "" & ncer != "" & ncgr != "")
                        {
                            if (bncl != "")
                            {
                                // The local variable shadows the field of the same name, which is
                                // why the path is read through this.bncl. The inner test is always
                                // true after the assignment above, so only the cell, graphic and
                                // palette checks matter.
                                BNCL bncl = new BNCL(this.bncl, ncer, ncgr, nclr);
                                bncl.ShowDialog();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Saves an edited graphic over the file the control was opened from, whose path is in its
        /// Tag, even when another graphic has been picked since.
        /// </summary>
        private void iNCGR2_tilechange(object sender, EventArgs e)
        {
            // Tag holds the graphic path set when the control was created on double-click.
            Tinke.iNCGR sen = (Tinke.iNCGR)sender;
            System.IO.File.WriteAllBytes((string)sen.Tag, Tinke.Imagen_NCGR.Write(sen.tile));
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form about = new About();
            about.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Application.Exit closes every open form, including the modeless ROM window, and ends
            // the message loop.
            Application.Exit();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save targets the first pane only. From disk, the extension of the last opened file
            // name picks NARC or CARC handling; from a ROM, the name reported by the ROM window
            // does.
            if (useNDSfileID1 == -1)
            {
                // EndsWith is case-sensitive here, so a name ending in ".CARC" or ".NARC" matches
                // neither branch and nothing is saved.
                if (openFileDialog1.FileName.EndsWith(".carc"))
                {
                    // The repacked NARC goes into the temp folder under its "NARC" name and is
                    // then LZ77-compressed over the original. For example, "course.carc" packs to
                    // "course.NARC", which is compressed back into course.carc.
                    narc.pack(path + "\\unpack", path + "\\" + openFileDialog1.SafeFileName.Replace("carc", "NARC"));
                    System.IO.File.WriteAllBytes(openFileDialog1.FileName, ROM.LZ77_FastCompress(System.IO.File.ReadAllBytes(path + "\\" + openFileDialog1.SafeFileName.Replace("carc", "NARC"))));
                }
                else if (openFileDialog1.FileName.EndsWith(".narc"))
                {
                    narc.pack(path + "\\unpack", openFileDialog1.FileName);
                }
            }
            else
            {
                // For a ROM file, the name comes from the ROM window, and the repacked result is
                // handed to dialog.replace under the same ID. A CARC is compressed first; a NARC
                // goes in as packed.
                if (dialog.getName(useNDSfileID1).EndsWith(".carc"))
                {
                    narc.pack(path + "\\unpack", path + "\\" + dialog.getName(useNDSfileID1).Replace("carc", "NARC"));
                    dialog.replace(useNDSfileID1, ROM.LZ77_FastCompress(System.IO.File.ReadAllBytes(path + "\\" + dialog.getName(useNDSfileID1).Replace("carc", "NARC"))));
                }
                else if (dialog.getName(useNDSfileID1).EndsWith(".narc"))
                {
                    narc.pack(path + "\\unpack", path + "\\" + dialog.getName(useNDSfileID1));
                    dialog.replace(useNDSfileID1, System.IO.File.ReadAllBytes(path + "\\" + dialog.getName(useNDSfileID1)));
                }
            }
        }
        
        private void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog2.ShowDialog() == DialogResult.OK && saveFileDialog2.FileName.Length > 0)
            {
                
            }
        }
        
        private void Form1_Shown(object sender, EventArgs e)
        {

        }

        private void panel1_SizeChanged(object sender, EventArgs e)
        {
            // Acts only while some process named nsbmd exists. It calls ShowWindow on handle2 with
            // 9 and then with SW_MAXIMIZE.
            if (Process.GetProcessesByName("nsbmd").Length > 0)
            {
                ShowWindow(handle2, 9);
                ShowWindow(handle2, SW_MAXIMIZE);
            }

        }

        private void openTextureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog2.ShowDialog() == DialogResult.OK && openFileDialog2.FileName.Length > 0)
            {
                treeView2.Nodes.Clear();
                // Unlike the first pane's Open, the extension is not lowercased, so a name in
                // capitals leaves the pane empty. useNDSfileID2 is left unchanged.
                switch (System.IO.Path.GetExtension(openFileDialog2.SafeFileName))
                {
                    case ".carc":
                        path2 = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                        Directory.CreateDirectory(path2);
                        System.IO.File.WriteAllBytes(path2 + "\\" + openFileDialog2.SafeFileName.Replace("carc", "NARC"), ROM.LZ77_Decompress(System.IO.File.ReadAllBytes(openFileDialog2.FileName)));

                        System.IO.Directory.CreateDirectory(path2 + "\\unpack");
                        narc.unpack(path2 + "\\" + openFileDialog2.SafeFileName.Replace("carc", "NARC"), path2 + "\\unpack");
                        string[] entries = Directory.GetFileSystemEntries(path2 + "\\unpack", "*.*", SearchOption.AllDirectories);
                        for (int i = 0; i < entries.Length; i++)
                        {
                            entries[i] = entries[i].Replace(path2 + "\\unpack", "");
                        }
                        PopulateTreeView(treeView2, entries, '\\');
                        System.Windows.Forms.TreeNodeCollection nodeCollection = treeView2.Nodes[0].Nodes;

                        treeView2.Nodes.Clear();

                        System.Windows.Forms.TreeNode[] topNodes = new TreeNode[nodeCollection.Count];
                        nodeCollection.CopyTo(topNodes, 0);
                        treeView2.Nodes.AddRange(topNodes);
                        foreach (TreeNode node in treeView2.Nodes)
                        {
                            ParseNode(node, 2);
                        }
                        break;
                    case ".narc":
                        path2 = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MKDS temp\" + Guid.NewGuid().ToString();
                        Directory.CreateDirectory(path2);
                        Directory.CreateDirectory(path2 + "\\unpack");
                        System.IO.File.Copy(openFileDialog2.FileName, path2 + "\\" + openFileDialog2.SafeFileName);
                        narc.unpack(path2 + "\\" + openFileDialog2.SafeFileName.Replace("carc", "NARC"), path2 + "\\unpack");
                        string[] entries2 = Directory.GetFileSystemEntries(path2 + "\\unpack", "*.*", SearchOption.AllDirectories);
                        for (int i = 0; i < entries2.Length; i++)
                        {
                            entries2[i] = entries2[i].Replace(path2 + "\\unpack", "");
                        }
                        PopulateTreeView(treeView2, entries2, '\\');
                        System.Windows.Forms.TreeNodeCollection nodeCollection2 = treeView2.Nodes[0].Nodes;

                        treeView2.Nodes.Clear();

                        System.Windows.Forms.TreeNode[] topNodes2 = new TreeNode[nodeCollection2.Count];
                        nodeCollection2.CopyTo(topNodes2, 0);
                        treeView2.Nodes.AddRange(topNodes2);
                        foreach (TreeNode node in treeView2.Nodes)
                        {
                            ParseNode(node, 2);
                        }
                        break;
                }
            }
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                saveFileDialog2.FileName = treeView1.SelectedNode.Text;
                if (saveFileDialog2.ShowDialog() == DialogResult.OK && saveFileDialog2.FileName.Length > 0)
                {
                    // Exports the first pane's selected node by copying its unpacked file. The
                    // dialog starts on the node's name, and an existing target file is
                    // overwritten.
                    System.IO.File.Copy(path + "\\unpack\\" + treeView1.SelectedNode.FullPath, saveFileDialog2.FileName,true);
                }
            }
        }

        private void saveFileDialog2_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void nDSBannerEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the banner editor as a modal window.
            Form dravatia = new Dravatia.DravaTia();
            dravatia.ShowDialog();
        }

        private void decompressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog3.ShowDialog() == DialogResult.OK && openFileDialog3.FileName.Length > 0)
            {
                // Acts only when the file has an LZ77 header. The save dialog starts at the source
                // path, so accepting the default overwrites the source with the decompressed
                // bytes.
                if (libWiiSharp.Lz77.IsLz77Compressed(openFileDialog3.FileName))
                {
                    saveFileDialog3.FileName = openFileDialog3.FileName;
                    if (saveFileDialog3.ShowDialog() == DialogResult.OK && saveFileDialog3.FileName.Length > 0)
                    {
                        libWiiSharp.Lz77 lz77 = new libWiiSharp.Lz77();
                        byte[] file = lz77.Decompress(System.IO.File.ReadAllBytes(openFileDialog3.FileName));
                        System.IO.File.WriteAllBytes(saveFileDialog3.FileName, file);
                    }
                }
                else
                {
                    MessageBox.Show("File isn't lz77 compressed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void compressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog3.ShowDialog() == DialogResult.OK && openFileDialog3.FileName.Length > 0)
            {
                // Refuses files that already carry an LZ77 header. Otherwise it compresses the
                // whole file and, as with decompression, suggests the source path as the output.
                if (!libWiiSharp.Lz77.IsLz77Compressed(openFileDialog3.FileName))
                {
                    saveFileDialog3.FileName = openFileDialog3.FileName;
                    if (saveFileDialog3.ShowDialog() == DialogResult.OK && saveFileDialog3.FileName.Length > 0)
                    {
                        libWiiSharp.Lz77 lz77 = new libWiiSharp.Lz77();
                        byte[] file = lz77.Compress(System.IO.File.ReadAllBytes(openFileDialog3.FileName));
                        System.IO.File.WriteAllBytes(saveFileDialog3.FileName, file);
                    }
                }
                else
                {
                    MessageBox.Show("File is lz77 compressed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void overlayDecompressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog3.ShowDialog() == DialogResult.OK && openFileDialog3.FileName.Length > 0)
            {
                try
                {
                    // Decompression runs before the save dialog, so a file that fails shows
                    // "Error" without asking where to save. Exceptions from writing end up in the
                    // same message box.
                    byte[] file = ROM.DecompressOverlay(System.IO.File.ReadAllBytes(openFileDialog3.FileName));
                    saveFileDialog3.FileName = openFileDialog3.FileName;
                    if (saveFileDialog3.ShowDialog() == DialogResult.OK && saveFileDialog3.FileName.Length > 0)
                    {
                        System.IO.File.WriteAllBytes(saveFileDialog3.FileName, file);
                    }
                }
                catch
                {
                    MessageBox.Show("Error");
                }

            }
        }

        private void overlayToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void compressToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (openFileDialog3.ShowDialog() == DialogResult.OK && openFileDialog3.FileName.Length > 0)
            {
                try
                {
                    // Compresses the whole file, with raw.Length as the input size. The result is
                    // buffered in memory and written only once a target is chosen.
                    DSDecmp.Formats.LZOvl ovl = new DSDecmp.Formats.LZOvl();
                    var raw = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(openFileDialog3.FileName));
                    var compressed = new System.IO.MemoryStream();
                    ovl.Compress(raw, raw.Length, compressed);
                    saveFileDialog3.FileName = openFileDialog3.FileName;
                    if (saveFileDialog3.ShowDialog() == DialogResult.OK && saveFileDialog3.FileName.Length > 0)
                    {
                        System.IO.File.WriteAllBytes(saveFileDialog3.FileName, compressed.ToArray());
                    }
                }
                catch
                {
                    MessageBox.Show("Error");
                }

            }
        }

        private void exportToNSBTXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog4.ShowDialog() == DialogResult.OK && openFileDialog4.FileName.Length > 0)
            {
                System.IO.EndianBinaryReader br = new System.IO.EndianBinaryReader(System.IO.File.OpenRead(openFileDialog4.FileName), System.IO.Endianness.LittleEndian);
                // Requires "BMD0" at the start. It skips 2 bytes, requires the 16-bit value at
                // offset 6 to equal 2, and skips 12 bytes. The 32-bit value at offset 20 is then
                // used as an absolute offset, and everything from there to the end of the file is
                // copied.
                if (br.ReadString(System.Text.Encoding.ASCII, 4) == "BMD0")
                {
                    br.ReadBytes(2);
                    if (br.ReadInt16() == 2)
                    {
                        br.ReadBytes(12);
                        br.BaseStream.Position = br.ReadInt32();
                        byte[] texData = new byte[br.BaseStream.Length - br.BaseStream.Position];
                        texData = br.ReadBytes(texData.Length);
                        System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
                        // The new file is a fixed 20-byte header followed by the copied bytes, so
                        // the size field holds 20 plus their length; for example, 3000 bytes gives
                        // 3020. On a big-endian host the size bytes are reversed, so the field is
                        // always little-endian.
                        list.AddRange(new byte[] { 0x42, 0x54, 0x58, 0x30, 0xFF, 0xFE, 0x01, 0x00 });
                        byte[] fileSize = BitConverter.GetBytes(20 + texData.Length);
                        if (!BitConverter.IsLittleEndian)
                        {
                            System.Array.Reverse(fileSize);
                        }
                        list.AddRange(fileSize);
                        list.AddRange(new byte[] { 0x10, 0x00, 0x01, 0x00, 0x14, 0x00, 0x00, 0x00 });
                        list.AddRange(texData);
                        if (saveFileDialog4.ShowDialog() == DialogResult.OK && saveFileDialog4.FileName.Length > 0)
                        {
                            System.IO.File.WriteAllBytes(saveFileDialog4.FileName, list.ToArray());
                        }
                    }
                    else
                    {
                        MessageBox.Show("error");
                    }
                }
                else
                {
                    MessageBox.Show("error");
                }
            }
        }

        private void kCLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog17.ShowDialog() == DialogResult.OK && openFileDialog17.FileName.Length > 0)
            {
                if (saveFileDialog12.ShowDialog() == DialogResult.OK && saveFileDialog12.FileName.Length > 0)
                {
                    // Converts the chosen OBJ to collision data written straight to the chosen
                    // save path. Cancelling either dialog does nothing.
                    KCL.Obj2Kcl converter = new KCL.Obj2Kcl();
                    converter.ConvertToKcl(openFileDialog17.FileName, saveFileDialog12.FileName);
                }
            }
        }

        /// <summary>
        /// Builds nodes from backslash paths (Mono lists folders with "/", which splits too). Each node's key is the path accumulated so far,
        /// including a trailing separator, and Find searches every level so shared folders are
        /// reused. Entries passed in start with "\" (the unpack prefix is stripped off), so the
        /// first segment is empty. That is why every caller lifts Nodes[0].Nodes up to the top
        /// level afterwards. For example, "\a\b.nsbmd" yields the keys "\", "\a\" and
        /// "\a\b.nsbmd\".
        /// </summary>
        private static void PopulateTreeView(TreeView treeView, IEnumerable<string> paths, char pathSeparator)
        {
            // lastNode carries over from one entry to the next. This works because the first
            // segment of every entry is empty and matches the root's key, which resets lastNode to
            // the root before deeper segments are placed.
            TreeNode lastNode = null;
            string subPathAgg;
            foreach (string path in paths)
            {
                subPathAgg = string.Empty;
                foreach (string subPath in path.Split(pathSeparator, '/'))
                {
                    subPathAgg += subPath + pathSeparator;
                    TreeNode[] nodes = treeView.Nodes.Find(subPathAgg, true);
                    if (nodes.Length == 0)
                        if (lastNode == null)
                            lastNode = treeView.Nodes.Add(subPathAgg, subPath);
                        else
                            lastNode = lastNode.Nodes.Add(subPathAgg, subPath);
                    else
                        lastNode = nodes[0];
                }
            }
        }

        private void ParseNode(TreeNode node,int tv)
        {
            // A node counts as a file when its text has a dot and it has no children. An empty
            // folder with a dot in its name is therefore treated as a file, and a leaf without a
            // dot gets the folder icon.
            if (node.Text.Contains(".") && node.Nodes.Count == 0)
            {
                // Every file gets the hex-editor menu; models get the menu that also offers Show
                // Texture.
                node.ContextMenuStrip = contextMenuStrip3;
                switch (System.IO.Path.GetExtension(node.Text).ToLower())
                {
                    case ".nsbtx":
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        break;
                    case ".nsbmd":
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 2;
                        node.ContextMenuStrip = contextMenuStrip2;
                        break;
                    case ".nsbtp":
                    case ".nsbta":
                        node.ImageIndex = 4;
                        node.SelectedImageIndex = 4;
                        break;
                    case ".nkm":
                        node.ImageIndex = 5;
                        node.SelectedImageIndex = 5;
                        break;
                    case ".kcl":
                        node.ImageIndex = 6;
                        node.SelectedImageIndex = 6;
                        break;
                    case ".nclr":
                        node.ImageIndex = 7;
                        node.SelectedImageIndex = 7;
                        break;
                    case ".ncgr":
                        node.ImageIndex = 8;
                        node.SelectedImageIndex = 8;
                        break;
                    case ".nscr":
                        node.ImageIndex = 9;
                        node.SelectedImageIndex = 9;
                        break;
                    case ".ncer":
                        node.ImageIndex = 10;
                        node.SelectedImageIndex = 10;
                        break;
                    case ".nanr":
                        node.ImageIndex = 11;
                        node.SelectedImageIndex = 11;
                        break;
                }
                // Sets the shared dirpath as a side effect. After a load into pane 2, dirpath
                // points at path2 until the next click.
                if (tv == 1)
                {
                    dirpath = path;
                }
                else
                {
                    dirpath = path2;
                }
                // Needs the node attached to a tree so that FullPath resolves. The blue text it
                // sets is what the double-click handler tests to decompress a model.
                if (libWiiSharp.Lz77.IsLz77Compressed(dirpath + "\\unpack\\" + node.FullPath))
                {
                    node.ForeColor = Color.Blue;
                }
            }
            else
            {
                node.ImageIndex = 3;
                node.SelectedImageIndex = 3;
            }
            // Depth-first recursion, so every node below the starting node gets its icon and menu.
            foreach (TreeNode x in node.Nodes)
                ParseNode(x,tv);
        }

        private void showTextureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form nsbtx;
            // Uses tree and dirpath from the last right-click. The selected model's own path goes
            // to the texture viewer, with true when a same-named .nsbtp sits beside it.
            if (System.IO.File.Exists(dirpath + "\\unpack\\" + tree.SelectedNode.FullPath.Replace("nsbmd", "nsbtp")))
            {
                nsbtx = new MKDS_Course_Editor.NSBTX.nsbtx_(dirpath + "\\unpack\\" + tree.SelectedNode.FullPath, true);
                nsbtx.ShowDialog();
            }
            else
            {
                nsbtx = new MKDS_Course_Editor.NSBTX.nsbtx_(dirpath + "\\unpack\\" + tree.SelectedNode.FullPath, false);
                nsbtx.ShowDialog();
            }
        }

        private void createFromMemoryDumpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("To create a ghost from a memory dump, you have to load a time trail with ghost in DeSmuME 0.9.6. When the race starts click on the pauze icon and goto: Tools->View Memory. Click on dump all and save. Then you go to the emblem edit dialog press pauze and dump the memory. When you press OK you will have to first select your ghost-memory dump and then your emblem-memory dump. Then you can save it as a staff ghost file.");
            if (openFileDialog5.ShowDialog() == DialogResult.OK && openFileDialog5.FileName.Length > 0)
            {
                // The ghost dump supplies a 48-byte block and the 3536 bytes right after it
                // (3998144 + 48 = 3998192); the emblem dump supplies 512 bytes. The output is
                // ordered header, emblem, ghost data, 4096 bytes in all, with its third byte
                // overwritten. A dump too short for these offsets makes Array.Copy throw.
                byte[] rawghostdata = File.ReadAllBytes(openFileDialog5.FileName);
                if (openFileDialog6.ShowDialog() == DialogResult.OK && openFileDialog6.FileName.Length > 0)
                {
                    byte[] rawemblemdata = File.ReadAllBytes(openFileDialog6.FileName);
                    System.Collections.Generic.List<byte> bytelist = new List<byte>();
                    byte[] emblem = new byte[512];
                    Array.Copy(rawemblemdata, 11733504, emblem, 0, 512);

                    byte[] headerghostdata = new byte[48];
                    Array.Copy(rawghostdata, 3998144, headerghostdata, 0, 48);
                    byte[] ghostdata = new byte[3536];
                    Array.Copy(rawghostdata, 3998192, ghostdata, 0, 3536);

                    bytelist.AddRange(headerghostdata);
                    bytelist.AddRange(emblem);
                    bytelist.AddRange(ghostdata);
                    bytelist[2] = 0x44;
                    if (saveFileDialog5.ShowDialog() == DialogResult.OK && saveFileDialog5.FileName.Length > 0)
                    {
                        File.WriteAllBytes(saveFileDialog5.FileName, bytelist.ToArray());
                    }
                }
            }
        }

        private void sWARSWAVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog7.ShowDialog() == DialogResult.OK && openFileDialog7.FileName.Length > 0)
            {
                SDAT.SWAR.ArchivoSWAR SWAR = SDAT.SWAR.LeerArchivo(openFileDialog7.FileName);
                SDAT.SWAV.ArchivoSWAV[] SWAVs = SDAT.SWAR.ConvertirASWAV(SWAR);
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK && folderBrowserDialog1.SelectedPath.Length > 0)
                {
                    for (int i = 0; i < SWAVs.Length; i++)
                    {
                        // The files are named SWAV00, SWAV01 and so on with no extension; index 7
                        // gives "SWAV07", and 100 and above give three digits. Cancelling the
                        // folder dialog writes nothing.
                        SDAT.SWAV.EscribirArchivo(SWAVs[i], folderBrowserDialog1.SelectedPath + "\\SWAV" + i.ToString("00"));
                    }
                }
            }
        }

        private void sWAVWAVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog8.ShowDialog() == DialogResult.OK && openFileDialog8.FileName.Length > 0)
            {
                SDAT.SWAV.ArchivoSWAV SWAV = SDAT.SWAV.LeerArchivo(openFileDialog8.FileName);
                SDAT.WAV.ArchivoWAV WAV = SDAT.SWAV.ConvertirAWAV(SWAV);
                // Shares saveFileDialog6 with the STRM conversion, so the second dialog starts
                // where the last one ended.
                if (saveFileDialog6.ShowDialog() == DialogResult.OK && saveFileDialog6.FileName.Length > 0)
                {
                    SDAT.WAV.EscribirArchivo(WAV, saveFileDialog6.FileName);
                }
            }
        }

        private void sTRMWAVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog9.ShowDialog() == DialogResult.OK && openFileDialog9.FileName.Length > 0)
            {
                SDAT.STRM.sSTRM STRM = SDAT.STRM.LeerArchivo(openFileDialog9.FileName);
                SDAT.WAV.ArchivoWAV WAV = SDAT.STRM.ConvertirAWAV(STRM);
                if (saveFileDialog6.ShowDialog() == DialogResult.OK && saveFileDialog6.FileName.Length > 0)
                {
                    SDAT.WAV.EscribirArchivo(WAV, saveFileDialog6.FileName);
                }
            }
        }

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, "help.chm");
        }

        private void wAVSTRMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog10.ShowDialog() == DialogResult.OK && openFileDialog10.FileName.Length > 0)
            {
                SDAT.STRM.sSTRM STRM = new SDAT.STRM.sSTRM();

                // The placeholder created above is replaced by the converted stream before
                // anything is written.
                STRM = SDAT.STRM.ConvertToSTRM(SDAT.WAV.Read(openFileDialog10.FileName));
                if (saveFileDialog7.ShowDialog() == DialogResult.OK && saveFileDialog7.FileName.Length > 0)
                {
                    SDAT.STRM.Write(STRM, saveFileDialog7.FileName);
                }
            }
        }

        private void wAVSWAVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog10.ShowDialog() == DialogResult.OK && openFileDialog10.FileName.Length > 0)
            {
                SDAT.SWAV.ArchivoSWAV SWAV = new SDAT.SWAV.ArchivoSWAV();

                // Shares openFileDialog10 with WAV to STRM. The 1 passed in is forwarded to the
                // converter unchanged.
                SWAV = SDAT.SWAV.ConvertToSWAV(SDAT.WAV.Read(openFileDialog10.FileName), 1);
                if (saveFileDialog8.ShowDialog() == DialogResult.OK && saveFileDialog8.FileName.Length > 0)
                {
                    SDAT.SWAV.Write(SWAV, saveFileDialog8.FileName);
                }
            }
        }

        private void convertToOBJToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog11.ShowDialog() == DialogResult.OK && openFileDialog11.FileName.Length > 0)
            {
                // Loads the model. When it carries no textures and a same-named .nsbtx exists,
                // materials, textures and palettes are loaded from that file. Only the first model
                // in the file is exported.
                LibNDSFormats.NSBMD.Nsbmd mdl = LibNDSFormats.NSBMD.NsbmdLoader.LoadNsbmd(System.IO.File.OpenRead(openFileDialog11.FileName));
                if (mdl.Textures.Count == 0 && System.IO.File.Exists(openFileDialog11.FileName.Replace(".nsbmd",".nsbtx")))
                {
                    mdl.materials = LibNDSFormats.NSBTX.NsbtxLoader.LoadNsbtx(System.IO.File.OpenRead(openFileDialog11.FileName.Replace(".nsbmd", ".nsbtx")), out mdl.Textures, out mdl.Palettes);
                }
                mdl.MatchTextures();
                LibNDSFormats.NSBMD.NsbmdGlRenderer rend = new LibNDSFormats.NSBMD.NsbmdGlRenderer();
                rend.Model = mdl.models[0];
                if (saveFileDialog9.ShowDialog() == DialogResult.OK && saveFileDialog9.FileName.Length > 0)
                {
                   rend.RipModel(saveFileDialog9.FileName);
                }
            }
        }

        private void importNSBTXToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                if (openFileDialog16.ShowDialog() == DialogResult.OK && openFileDialog16.FileName.Length > 0)
                {
                    dirpath = path;
                    // Copies the chosen file into the folder that holds the selected node's file.
                    // For a folder node, DirectoryName is its parent, so selecting folder "\a\b"
                    // puts the file into "a". The copy does not overwrite, so a file with the same
                    // name there throws. The whole first tree is then rebuilt from disk.
                    System.IO.File.Copy(openFileDialog16.FileName, new FileInfo(dirpath + "\\unpack\\" + treeView1.SelectedNode.FullPath).DirectoryName + "\\" + openFileDialog16.SafeFileName);
                    string[] entries = Directory.GetFileSystemEntries(path + "\\unpack", "*.*", SearchOption.AllDirectories);
                    for (int i = 0; i < entries.Length; i++)
                    {
                        entries[i] = entries[i].Replace(path + "\\unpack", "");
                    }
                    treeView1.Nodes.Clear();
                    PopulateTreeView(treeView1, entries, '\\');
                    System.Windows.Forms.TreeNodeCollection nodeCollection = treeView1.Nodes[0].Nodes;

                    treeView1.Nodes.Clear();

                    System.Windows.Forms.TreeNode[] topNodes = new TreeNode[nodeCollection.Count];
                    nodeCollection.CopyTo(topNodes, 0);
                    treeView1.Nodes.AddRange(topNodes);
                    foreach (TreeNode node in treeView1.Nodes)
                    {
                        ParseNode(node, 1);
                    }

                }
            }
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                // Overwrites the selected node's unpacked file with the chosen one while keeping
                // the archive's name for it. The dialog starts on the node's name, and the tree is
                // not rebuilt because no name changes.
                openFileDialog13.FileName = treeView1.SelectedNode.Text;
                if (openFileDialog13.ShowDialog() == DialogResult.OK && openFileDialog13.FileName.Length > 0)
                {
                    System.IO.File.Copy(openFileDialog13.FileName, path + "\\unpack\\" + treeView1.SelectedNode.FullPath, true);
                }
            }
        }

        /// <summary>
        /// Packs the first pane's archive, as Save does, whichever pane was clicked last. Filter 1
        /// packs to NARC at the chosen path. Filter 2 packs a NARC beside the unpacked folder and
        /// writes an LZ77-compressed copy to the chosen path. Other filters do nothing.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName.Length > 0)
            {
                    // FilterIndex counts from 1, so 1 is the first filter in saveFileDialog1's
                    // list.
                    switch (saveFileDialog1.FilterIndex)
                    {
                        case 2:
                            // The intermediate NARC is named after the last file opened from disk
                            // through openFileDialog1, even when the pane's archive came from a
                            // ROM.
                            narc.pack(path + "\\unpack", path + "\\" + openFileDialog1.SafeFileName.Replace("carc", "NARC"));
                            System.IO.File.WriteAllBytes(saveFileDialog1.FileName, ROM.LZ77_FastCompress(System.IO.File.ReadAllBytes(path + "\\" + openFileDialog1.SafeFileName.Replace("carc", "NARC"))));
                            break;
                        case 1:
                            narc.pack(path + "\\unpack", saveFileDialog1.FileName);
                            break;
                    }
            }
        }

        private void mIDSSEQToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The designer disables this menu item; the handler converts a MIDI file to a sequence
            // at the chosen path.
            if (openFileDialog14.ShowDialog() == DialogResult.OK && openFileDialog14.FileName.Length > 0)
            {
                if (saveFileDialog11.ShowDialog() == DialogResult.OK && saveFileDialog11.FileName.Length > 0)
                {
                    sseq sseq = new sseq();
                    sseq.midiToSSEQ(openFileDialog14.FileName, saveFileDialog11.FileName);
                }
            }
        }

        private void nCLRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the palette editor with no colors, the 8-bit flag off and 0 for the last
            // value.
            Form nclred = new nclr_e(new Color[0],false,0);
            nclred.ShowDialog();
        }

        private void decompressToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (openFileDialog15.ShowDialog() == DialogResult.OK && openFileDialog15.FileName.Length > 0)
            {
                // Shares the ROM-filtered dialog with the overlay editor, and the editor receives
                // the ROM path.
                Arm9Editor arm9 = new Arm9Editor(openFileDialog15.FileName);
                arm9.ShowDialog();
            }
        }

        private void generateCoursePictureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CoursePictureGenerator generator = new CoursePictureGenerator();
            generator.ShowDialog();
        }

        private void testFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BN_L.BN_L test = new BN_L.BN_L();
            test.ShowDialog();
        }

        private void openInHexeditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both context menus route here. It opens the file of the node last right-clicked,
            // using tree and dirpath.
            HexEditor ed = new HexEditor(dirpath + "\\unpack\\" + tree.SelectedNode.FullPath);
            ed.ShowDialog();
        }

        private void form2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The designer hides this menu item.
            Form2 form = new Form2();
            form.ShowDialog();
        }

        private void bCKNSBCAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog18.ShowDialog() == DialogResult.OK && openFileDialog18.FileName.Length > 0)
            {
                var b = GCN.BCK.BCK.readBck(openFileDialog18.FileName);
                // Writes the result beside the source with an ".ica" extension, so "walk.bck"
                // gives "walk.ica". Replace swaps every occurrence of the extension text in the
                // full path, so a folder named "x.bck" would change too.
                b.ToNSBCA(Path.GetFullPath(openFileDialog18.FileName).Replace(Path.GetExtension(openFileDialog18.FileName),".ica"));
            }
        }

        private void bMDNSBMDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog19.ShowDialog() == DialogResult.OK && openFileDialog19.FileName.Length > 0)
            {
                var b = GCN.BMD.BMD.loadBmd(openFileDialog19.FileName);
            }
        }

        private void courseEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog20.ShowDialog() == DialogResult.OK && openFileDialog20.FileName.Length > 0)
            {
                // The course selector receives the chosen path and runs as a modal dialog.
                MKDSEditor.CourseSelector cs = new MKDSEditor.CourseSelector(openFileDialog20.FileName);
                cs.ShowDialog();
            }
        }

        private void nSBTPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NSBTP.Wizard wz = new NSBTP.Wizard();
            wz.ShowDialog();
        }

        private void bCOOBJToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog21.ShowDialog() == DialogResult.OK && openFileDialog21.FileName.Length > 0)
            {
                if (saveFileDialog13.ShowDialog() == DialogResult.OK && saveFileDialog13.FileName.Length > 0)
                {
                    // Reads the collision file and writes the OBJ in one call, taking both paths.
                    GCN.BCO.BCO.Read(openFileDialog21.FileName, saveFileDialog13.FileName);
                }
            }
        }

        private void fixUVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog22.ShowDialog() == DialogResult.OK && openFileDialog22.FileName.Length > 0)
            {
                // Passes only the chosen path; no output location is asked for.
                NitroIntermediate.Helper.FixUV(openFileDialog22.FileName);
            }
        }

        private void nSBMDToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (openFileDialog23.ShowDialog() == DialogResult.OK && openFileDialog23.FileName.Length > 0)
            {
                Obj2Nsbmd nsb = new Obj2Nsbmd();
                // Writes to a fixed name: on Windows "C:\test.nsbmd", elsewhere "test.nsbmd" in
                // the temp folder.
                nsb.Convert(openFileDialog23.FileName, testDir + "test.nsbmd");
            }
        }

        private void cWAVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog24.ShowDialog() == DialogResult.OK && openFileDialog24.FileName.Length > 0)
            {
                _3DSExplorer.Modules.CWAVContext context = new _3DSExplorer.Modules.CWAVContext();
                context.Open(File.OpenRead(openFileDialog24.FileName));
                // The context reads the stream first; Activate then receives the file name, 0 and
                // null.
                context.Activate(openFileDialog24.FileName, 0, null);
            }
        }

        private void editOverlaysInRomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog15.ShowDialog() == DialogResult.OK && openFileDialog15.FileName.Length > 0)
            {
                OverlayEditor editor = new OverlayEditor(openFileDialog15.FileName);
                editor.ShowDialog();
            }
        }

        private void setFileAssociationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Associations assoc = new Associations();
            assoc.ShowDialog();
        }

        private void nSCRNCGRNCLRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog25.ShowDialog() == DialogResult.OK && openFileDialog25.FileName.Length > 0)
            {
                // Takes the chosen image as a Bitmap and writes four outputs under testDir with
                // fixed test names.
                NSCR_Creator.Generate((Bitmap)Image.FromFile(openFileDialog25.FileName), testDir + "test.nclr", testDir + "test.ncgr", testDir + "test.nscr", true, testDir + "test.pal");
            }
        }

        private void cBMDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog26.ShowDialog() == DialogResult.OK && openFileDialog26.FileName.Length > 0)
            {
                _3DSExplorer.Modules.CBMDContext context = new _3DSExplorer.Modules.CBMDContext();
                // Opens the file in the CBMD context; no further step follows here.
                context.Open(File.OpenRead(openFileDialog26.FileName));
            }
        }
    }
}
