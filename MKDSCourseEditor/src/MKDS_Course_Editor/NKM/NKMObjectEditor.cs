/*
 * Shows a fixed tree of object categories in which each selectable leaf carries a four-digit hex
 * ID as its Tag. The constructor stores the given ID, builds and themes the tree, and then selects
 * the leaf whose Tag matches that ID, expanding each of its ancestors. Clicking a tagged leaf
 * replaces ID with that leaf's value.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace MKDS_Course_Editor.NKM
{
    public class NKMObjectEditor : Form
    {
        private TreeView treeView1;
        /// <summary>
        /// Holds the current choice: it starts as the constructor argument and is replaced by each
        /// click on a tagged leaf.
        /// </summary>
        public ushort ID;
        public uint Setting1;
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        extern static int SetWindowTheme(IntPtr hWnd, string appName, string partList);


        private System.ComponentModel.IContainer components = null;

        public NKMObjectEditor(object id)
        {
            // Unboxing needs a boxed ushort; a boxed int throws InvalidCastException here.
            ID = (ushort)(id);
            InitializeComponent();
            // This must follow InitializeComponent, because treeView1 and its nodes exist only
            // after that call.
            SetWindowTheme(treeView1.Handle, "explorer", null);
            treeView1.HotTracking = true;
            ExpandNode(treeView1);
        }

        private bool ExpandNode(TreeNode treeNode)
        {
            // A Tag matches only as four upper-case hex digits, e.g. ID 0x6500 gives "6500". Group
            // nodes have no Tag and never match.
            if ((string)treeNode.Tag == ID.ToString("X4"))
            {
                treeView1.SelectedNode = treeNode;
                return true;
            }
            foreach (TreeNode i in treeNode.Nodes)
            {
                // The search is depth-first and the first match wins. Each ancestor expands as the
                // recursion unwinds, so the selected node is visible.
                if (ExpandNode(i))
                {
                    treeNode.Expand();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The roots are searched in order, and the first root holding a match ends the search. If
        /// no Tag matches, no node is selected and the tree stays collapsed.
        /// </summary>
        private void ExpandNode(TreeView treeView)
        {
            foreach (TreeNode i in treeView.Nodes)
            {
                if (ExpandNode(i))
                {
                    return;
                }
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only tagged leaves change ID. Clicking a group or an untagged leaf keeps the
            // previous value.
            if (e.Node.Nodes.Count == 0 && e.Node.Tag is string)
            {
                // The Tag is parsed as hex, so "9B01" gives 0x9B01, which is 39681.
                ID = ushort.Parse((string)e.Node.Tag, System.Globalization.NumberStyles.HexNumber);
            }
        }

        private void NKMObjectEditor_Load(object sender, EventArgs e)
        {

        }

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
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Itembox");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Pole/Wall");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Coin (Mission Run)");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Moving Itembox");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Shine (Battle)");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Item (e.g. Banana, Mushroom, Shell)");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Mission Port");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Sound Effect");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Basic", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8});
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Water Splash");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Lava Splash");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Water Sound");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Waterfall Water Move Effect (Yoshi Falls)");
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("Water/Lava Effects", new System.Windows.Forms.TreeNode[] {
            treeNode10,
            treeNode11,
            treeNode12,
            treeNode13});
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("Cheep Cheep Beach Water");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("Delfino Square Water");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("GCN Yoshi Circuit Water");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("N64 Hyudoro Water");
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("Water", new System.Windows.Forms.TreeNode[] {
            treeNode15,
            treeNode16,
            treeNode17,
            treeNode18});
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("Lava");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("Water/Lava", new System.Windows.Forms.TreeNode[] {
            treeNode14,
            treeNode19,
            treeNode20});
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("Goomba");
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("Cheep Cheep");
            System.Windows.Forms.TreeNode treeNode24 = new System.Windows.Forms.TreeNode("Wiggler");
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("King Boo");
            System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode("King Donketu");
            System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode("King Bob-omb");
            System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode("Chief Chilley");
            System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode("Mission Bosses", new System.Windows.Forms.TreeNode[] {
            treeNode24,
            treeNode25,
            treeNode26,
            treeNode27,
            treeNode28});
            System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode("Fire Piranha Plant (Mario Circuit)");
            System.Windows.Forms.TreeNode treeNode31 = new System.Windows.Forms.TreeNode("Piranha Plant");
            System.Windows.Forms.TreeNode treeNode32 = new System.Windows.Forms.TreeNode("Chain Chomp (GCN Luigi Circuit)");
            System.Windows.Forms.TreeNode treeNode33 = new System.Windows.Forms.TreeNode("Moving Chain Chomp (Peach Gardens)");
            System.Windows.Forms.TreeNode treeNode34 = new System.Windows.Forms.TreeNode("Thwomp");
            System.Windows.Forms.TreeNode treeNode35 = new System.Windows.Forms.TreeNode("Crab");
            System.Windows.Forms.TreeNode treeNode36 = new System.Windows.Forms.TreeNode("Luigi Mansion\'s Moving Tree");
            System.Windows.Forms.TreeNode treeNode37 = new System.Windows.Forms.TreeNode("Monty Mole (Peach Gardens)");
            System.Windows.Forms.TreeNode treeNode38 = new System.Windows.Forms.TreeNode("Monty Mole (Airship Fortress)");
            System.Windows.Forms.TreeNode treeNode39 = new System.Windows.Forms.TreeNode("Gigantic Cheep Cheep (N64 Hyudoro)");
            System.Windows.Forms.TreeNode treeNode40 = new System.Windows.Forms.TreeNode("Pokey");
            System.Windows.Forms.TreeNode treeNode41 = new System.Windows.Forms.TreeNode("Enemeys", new System.Windows.Forms.TreeNode[] {
            treeNode22,
            treeNode23,
            treeNode29,
            treeNode30,
            treeNode31,
            treeNode32,
            treeNode33,
            treeNode34,
            treeNode35,
            treeNode36,
            treeNode37,
            treeNode38,
            treeNode39,
            treeNode40});
            System.Windows.Forms.TreeNode treeNode42 = new System.Windows.Forms.TreeNode("Delfino Square Tree");
            System.Windows.Forms.TreeNode treeNode43 = new System.Windows.Forms.TreeNode("Beach Tree");
            System.Windows.Forms.TreeNode treeNode44 = new System.Windows.Forms.TreeNode("Beach Tree (No solidity)");
            System.Windows.Forms.TreeNode treeNode45 = new System.Windows.Forms.TreeNode("Figure-8 Circuit Tree");
            System.Windows.Forms.TreeNode treeNode46 = new System.Windows.Forms.TreeNode("Yoshi Falls Tree");
            System.Windows.Forms.TreeNode treeNode47 = new System.Windows.Forms.TreeNode("Trees", new System.Windows.Forms.TreeNode[] {
            treeNode42,
            treeNode43,
            treeNode44,
            treeNode45,
            treeNode46});
            System.Windows.Forms.TreeNode treeNode48 = new System.Windows.Forms.TreeNode("Pipe");
            System.Windows.Forms.TreeNode treeNode49 = new System.Windows.Forms.TreeNode("Gull");
            System.Windows.Forms.TreeNode treeNode50 = new System.Windows.Forms.TreeNode("Bat");
            System.Windows.Forms.TreeNode treeNode51 = new System.Windows.Forms.TreeNode("Berry");
            System.Windows.Forms.TreeNode treeNode52 = new System.Windows.Forms.TreeNode("Bridge (Delfino Square)");
            System.Windows.Forms.TreeNode treeNode53 = new System.Windows.Forms.TreeNode("Sun");
            System.Windows.Forms.TreeNode treeNode54 = new System.Windows.Forms.TreeNode("Boo");
            System.Windows.Forms.TreeNode treeNode55 = new System.Windows.Forms.TreeNode("Cow");
            System.Windows.Forms.TreeNode treeNode56 = new System.Windows.Forms.TreeNode("Yoshi Egg");
            System.Windows.Forms.TreeNode treeNode57 = new System.Windows.Forms.TreeNode("Luigi Mansion\'s Boo Picture");
            System.Windows.Forms.TreeNode treeNode58 = new System.Windows.Forms.TreeNode("Luigi Mansion\'s Picture 2");
            System.Windows.Forms.TreeNode treeNode59 = new System.Windows.Forms.TreeNode("Rainbow Road\'s Moving Star");
            System.Windows.Forms.TreeNode treeNode60 = new System.Windows.Forms.TreeNode("Box");
            System.Windows.Forms.TreeNode treeNode61 = new System.Windows.Forms.TreeNode("Town_Monte");
            System.Windows.Forms.TreeNode treeNode62 = new System.Windows.Forms.TreeNode("Clock Hand");
            System.Windows.Forms.TreeNode treeNode63 = new System.Windows.Forms.TreeNode("Pendulum");
            System.Windows.Forms.TreeNode treeNode64 = new System.Windows.Forms.TreeNode("Decoration", new System.Windows.Forms.TreeNode[] {
            treeNode47,
            treeNode48,
            treeNode49,
            treeNode50,
            treeNode51,
            treeNode52,
            treeNode53,
            treeNode54,
            treeNode55,
            treeNode56,
            treeNode57,
            treeNode58,
            treeNode59,
            treeNode60,
            treeNode61,
            treeNode62,
            treeNode63});
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            treeNode1.Name = "Node1";
            treeNode1.Tag = "6500";
            treeNode1.Text = "Itembox";
            treeNode2.Name = "Node0";
            treeNode2.Tag = "6600";
            treeNode2.Text = "Pole/Wall";
            treeNode3.Name = "Node52";
            treeNode3.Tag = "6800";
            treeNode3.Text = "Coin (Mission Run)";
            treeNode4.Name = "Node3";
            treeNode4.Tag = "C900";
            treeNode4.Text = "Moving Itembox";
            treeNode5.Name = "Node0";
            treeNode5.Tag = "6B00";
            treeNode5.Text = "Shine (Battle)";
            treeNode6.Name = "Node1";
            treeNode6.Tag = "6D00";
            treeNode6.Text = "Item (e.g. Banana, Mushroom, Shell)";
            treeNode7.Name = "Node7";
            treeNode7.Tag = "6E00";
            treeNode7.Text = "Mission Port";
            treeNode8.Name = "Node11";
            treeNode8.Tag = "0A00";
            treeNode8.Text = "Sound Effect";
            treeNode9.Name = "Node0";
            treeNode9.Text = "Basic";
            treeNode10.Name = "Node19";
            treeNode10.Tag = "0500";
            treeNode10.Text = "Water Splash";
            treeNode11.Name = "Node21";
            treeNode11.Tag = "0E00";
            treeNode11.Text = "Lava Splash";
            treeNode12.Name = "Node8";
            treeNode12.Tag = "0800";
            treeNode12.Text = "Water Sound";
            treeNode13.Name = "Node9";
            treeNode13.Tag = "0200";
            treeNode13.Text = "Waterfall Water Move Effect (Yoshi Falls)";
            treeNode14.Name = "Node18";
            treeNode14.Text = "Water/Lava Effects";
            treeNode15.Name = "Node24";
            treeNode15.Tag = "0100";
            treeNode15.Text = "Cheep Cheep Beach Water";
            treeNode16.Name = "Node25";
            treeNode16.Tag = "0300";
            treeNode16.Text = "Delfino Square Water";
            treeNode17.Name = "Node1";
            treeNode17.Tag = "0600";
            treeNode17.Text = "GCN Yoshi Circuit Water";
            treeNode18.Name = "Node2";
            treeNode18.Tag = "0900";
            treeNode18.Text = "N64 Hyudoro Water";
            treeNode19.Name = "Node22";
            treeNode19.Text = "Water";
            treeNode20.Name = "Node23";
            treeNode20.Text = "Lava";
            treeNode21.Name = "Node5";
            treeNode21.Text = "Water/Lava";
            treeNode22.Name = "Node9";
            treeNode22.Tag = "9101";
            treeNode22.Text = "Goomba";
            treeNode23.Name = "Node10";
            treeNode23.Tag = "9B01";
            treeNode23.Text = "Cheep Cheep";
            treeNode24.Name = "Node13";
            treeNode24.Text = "Wiggler";
            treeNode25.Name = "Node14";
            treeNode25.Text = "King Boo";
            treeNode26.Name = "Node15";
            treeNode26.Text = "King Donketu";
            treeNode27.Name = "Node16";
            treeNode27.Text = "King Bob-omb";
            treeNode28.Name = "Node17";
            treeNode28.Text = "Chief Chilley";
            treeNode29.Name = "Node12";
            treeNode29.Text = "Mission Bosses";
            treeNode30.Name = "Node26";
            treeNode30.Tag = "AA01";
            treeNode30.Text = "Fire Piranha Plant (Mario Circuit)";
            treeNode31.Name = "Node27";
            treeNode31.Tag = "A601";
            treeNode31.Text = "Piranha Plant";
            treeNode32.Name = "Node35";
            treeNode32.Tag = "9601";
            treeNode32.Text = "Chain Chomp (GCN Luigi Circuit)";
            treeNode33.Name = "Node36";
            treeNode33.Tag = "A501";
            treeNode33.Text = "Moving Chain Chomp (Peach Gardens)";
            treeNode34.Name = "Node37";
            treeNode34.Tag = "9301";
            treeNode34.Text = "Thwomp";
            treeNode35.Name = "Node45";
            treeNode35.Tag = "AC01";
            treeNode35.Text = "Crab";
            treeNode36.Name = "Node48";
            treeNode36.Tag = "A301";
            treeNode36.Text = "Luigi Mansion\'s Moving Tree";
            treeNode37.Name = "Node4";
            treeNode37.Tag = "9901";
            treeNode37.Text = "Monty Mole (Peach Gardens)";
            treeNode38.Name = "Node5";
            treeNode38.Tag = "A701";
            treeNode38.Text = "Monty Mole (Airship Fortress)";
            treeNode39.Name = "Node6";
            treeNode39.Tag = "3C01";
            treeNode39.Text = "Gigantic Cheep Cheep (N64 Hyudoro)";
            treeNode40.Name = "Node13";
            treeNode40.Text = "Pokey";
            treeNode41.Name = "Node7";
            treeNode41.Text = "Enemeys";
            treeNode42.Name = "Node40";
            treeNode42.Tag = "4501";
            treeNode42.Text = "Delfino Square Tree";
            treeNode43.Name = "Node41";
            treeNode43.Tag = "2E01";
            treeNode43.Text = "Beach Tree";
            treeNode44.Name = "Node46";
            treeNode44.Tag = "2D01";
            treeNode44.Text = "Beach Tree (No solidity)";
            treeNode45.Name = "Node42";
            treeNode45.Tag = "3A01";
            treeNode45.Text = "Figure-8 Circuit Tree";
            treeNode46.Name = "Node47";
            treeNode46.Tag = "3E01";
            treeNode46.Text = "Yoshi Falls Tree";
            treeNode47.Name = "Node6";
            treeNode47.Text = "Trees";
            treeNode48.Name = "Node28";
            treeNode48.Tag = "2F01";
            treeNode48.Text = "Pipe";
            treeNode49.Name = "Node29";
            treeNode49.Tag = "3901";
            treeNode49.Text = "Gull";
            treeNode50.Name = "Node30";
            treeNode50.Tag = "A001";
            treeNode50.Text = "Bat";
            treeNode51.Name = "Node32";
            treeNode51.Tag = "B501";
            treeNode51.Text = "Berry";
            treeNode52.Name = "Node33";
            treeNode52.Tag = "CC00";
            treeNode52.Text = "Bridge (Delfino Square)";
            treeNode53.Name = "Node38";
            treeNode53.Tag = "AD01";
            treeNode53.Text = "Sun";
            treeNode54.Name = "Node39";
            treeNode54.Tag = "3D01";
            treeNode54.Text = "Boo";
            treeNode55.Name = "Node43";
            treeNode55.Tag = "3401";
            treeNode55.Text = "Cow";
            treeNode56.Name = "Node44";
            treeNode56.Tag = "4901";
            treeNode56.Text = "Yoshi Egg";
            treeNode57.Name = "Node49";
            treeNode57.Tag = "5101";
            treeNode57.Text = "Luigi Mansion\'s Boo Picture";
            treeNode58.Name = "Node50";
            treeNode58.Tag = "5201";
            treeNode58.Text = "Luigi Mansion\'s Picture 2";
            treeNode59.Name = "Node51";
            treeNode59.Tag = "5401";
            treeNode59.Text = "Rainbow Road\'s Moving Star";
            treeNode60.Name = "Node14";
            treeNode60.Tag = "6700";
            treeNode60.Text = "Box";
            treeNode61.Name = "Node15";
            treeNode61.Tag = "5701";
            treeNode61.Text = "Town_Monte";
            treeNode62.Name = "Node16";
            treeNode62.Tag = "CD00";
            treeNode62.Text = "Clock Hand";
            treeNode63.Name = "Node17";
            treeNode63.Tag = "CF00";
            treeNode63.Text = "Pendulum";
            treeNode64.Name = "Node8";
            treeNode64.Text = "Decoration";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode9,
            treeNode21,
            treeNode41,
            treeNode64});
            this.treeView1.Size = new System.Drawing.Size(268, 354);
            this.treeView1.TabIndex = 0;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // NKMObjectEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 354);
            this.Controls.Add(this.treeView1);
            this.Name = "NKMObjectEditor";
            this.Text = "NKMObjectEditor";
            this.Load += new System.EventHandler(this.NKMObjectEditor_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
