/*
 * Parses a little-endian model file and draws its geometry into the given SharpGL scene. The load
 * method reads the file header and then six name sections in a fixed order: models, objects,
 * materials, textures, palettes and polygons. Header values and names go into instance fields, and
 * each name is shown in a message box. After the object names it jumps to a computed offset.
 * Everything from the polygon section to the end of the file is read as groups of four one-byte
 * commands, and these are sent straight to g.OpenGL. Each call overwrites the instance fields; the
 * static stackID is shared by all instances and kept between loads.
 */
namespace MKDS_Course_Editor
{
    #region Using Directives

    using Microsoft.DirectX.DirectSound;

    using System.Windows.Forms;

    using SharpGL;
    using SharpGL.SceneGraph.Assets;
    using System;

    using System.IO;
    using System.Text;
    using SharpGL.SceneGraph;
    using System.Collections.Generic;
    using System.Collections;
    using System.Drawing;

    #endregion

    /// <summary>
    /// Every field here is written by load during one pass over the file, so a second call on the
    /// same instance replaces all of them.
    /// </summary>
    class nsbmd2
    {
        string BMD0 = "";
        Int32 nFileSize = 0;
        Int16 nSize = 0;
        Int16 nBlock = 0;
        /// <summary>
        /// Compared with the stream position right after it is read, which is 16, to decide whether
        /// a TEX0offset word is present.
        /// </summary>
        Int32 MDL0offset = 0;
        Int32 TEX0offset = 0;
        string MDL0 = "";
        Int32 blockSize = 0;
        SByte nmodel = 0;
        Int16 headersize = 0;
        byte[] magic;
        string[] modelname;
        string[] objname;
        Int32 model1size = 0;
        Int32 AMD = 0;
        Int32 TPO = 0;
        Int32 BDL = 0;
        Int32 EDL = 0;
        SByte nObjects = 0;
        SByte nMaterials = 0;
        SByte nPolygons = 0;
        Int16 nvertices = 0;
        Int16 npoly = 0;
        Int16 ntriangles = 0;
        Int16 nquats = 0;
        Int16 BBoxX = 0;
        Int16 BBoxY = 0;
        Int16 BBoxZ = 0;
        Int16 BBoxW = 0;
        Int16 BBoxH = 0;
        Int16 BBoxD = 0;
        Int32 RTUData = 0;
        Int32 RTUData2 = 0;
        SByte nobj = 0;
        Int16 headersize2 = 0;
        Int16 TransformFlag = 0;
        Int16 Unknown = 0;
        /// <summary>
        /// Bit fields taken from TransformFlag in load, with 1-bit flags t, r, s and p and 4-bit
        /// fields pv, neg and unknown1.
        /// </summary>
        Int32 t, r, s, p, pv, neg, unknown1 = 0;
        int[] polygon;
        int[] material;
        /// <summary>
        /// One word per model from the model section's second per-entry table; only model1[0] is
        /// used, to compute the jump before the material section.
        /// </summary>
        int[] model1;
        Int16 OTS = 0;
        Int16 OPS = 0;
        SByte nmat = 0;
        Int16 headersize3 = 0;
        string[] matname;
        SByte ntex = 0;
        Int16 headersize4 = 0;
        string[] texname;
        SByte npal = 0;
        Int16 headersize5 = 0;
        string[] palname;

        SByte npol = 0;
        Int16 headersize6 = 0;
        string[] polname;

        // Stack identification
        static Int32 stackID;

        /// <summary>
        /// Reads sequentially, so every skip below must match the file layout exactly, or each
        /// later field is read from the wrong place. Returns the same scene it was given, after
        /// issuing the OpenGL calls.
        /// </summary>
        public Scene load(string file, Scene g)
        {   
            // The stream opened here stays open for the rest of the method and is read to its end.
            EndianBinaryReader br = new EndianBinaryReader(File.OpenRead(file), Endianness.LittleEndian);
            BMD0 = br.ReadString(UTF8Encoding.ASCII, 4);
            magic = br.ReadBytes(4);
            nFileSize = br.ReadInt32();
            nSize = br.ReadInt16();
            nBlock = br.ReadInt16();
            MDL0offset = br.ReadInt32();
            // After the five header reads the position is 16. If MDL0offset is 16, the next four
            // bytes are read as the MDL0 tag; any other value makes them TEX0offset, and the tag
            // comes four bytes later.
            if (br.BaseStream.Position != MDL0offset) TEX0offset = br.ReadInt32();
            MDL0 = br.ReadString(UTF8Encoding.ASCII, 4);
            blockSize = br.ReadInt32();
            // Each name section has the same shape: an index byte, a signed count byte, a 16-bit
            // size, 8 skipped bytes, one 4-byte entry per item, 4 more bytes, a second 4-byte
            // entry per item, then 16-byte names.
            br.ReadByte(); //section index 0
            // The count is signed, so a byte above 127 reads as negative, and allocating the name
            // array with it throws OverflowException.
            nmodel = br.ReadSByte();
            headersize = br.ReadInt16();
            br.ReadBytes(8);
            modelname = new string[nmodel];
            for (int i = 0; i < nmodel; i++)
            {
                br.ReadBytes(4);
            }
            br.ReadBytes(4);
            model1 = new int[nmodel];
            for (int i = 0; i < nmodel; i++)
            {
                model1[i] = br.ReadInt32();
            }
            for (int i = 0; i < nmodel; i++)
            {
                modelname[i] = br.ReadString(UTF8Encoding.ASCII, 16);
                // Removes every NUL character, not only trailing ones, so "ab" followed by
                // fourteen NULs becomes "ab".
                modelname[i] = modelname[i].Replace(Convert.ToString(Convert.ToChar(0)), "");
                // Shows one blocking dialog per name, so loading waits for the user once per entry
                // in every section.
                MessageBox.Show(modelname[i]);
            }
            // Five words read right after the model names; only TPO is used later, in the jump
            // before the material section.
            model1size = br.ReadInt32();
            AMD = br.ReadInt32();
            TPO = br.ReadInt32();
            BDL = br.ReadInt32();
            EDL = br.ReadInt32();
            br.ReadBytes(3);
            nObjects = br.ReadSByte();
            nMaterials = br.ReadSByte();
            nPolygons = br.ReadSByte();
            br.ReadBytes(10);
            nvertices = br.ReadInt16();
            npoly = br.ReadInt16();
            ntriangles = br.ReadInt16();
            nquats = br.ReadInt16();
            BBoxX = br.ReadInt16();
            BBoxY = br.ReadInt16();
            BBoxZ = br.ReadInt16();
            BBoxW = br.ReadInt16();
            BBoxH = br.ReadInt16();
            BBoxD = br.ReadInt16();
            RTUData = br.ReadInt32();
            RTUData2 = br.ReadInt32();
            br.ReadByte(); //section index 1
            nobj = br.ReadSByte();
            headersize2 = br.ReadInt16();
            br.ReadBytes(8);
            for (int i = 0; i < nobj; i++)
            {
                br.ReadBytes(4);
            }
            br.ReadBytes(4);
            for (int i = 0; i < nobj; i++)
            {
                br.ReadBytes(4);
            }
            objname = new string[nobj];
            for (int i = 0; i < nobj; i++)
            {
                objname[i] = br.ReadString(UTF8Encoding.ASCII, 16);
                objname[i] = objname[i].Replace(Convert.ToString(Convert.ToChar(0)), "");
                MessageBox.Show(objname[i]);
            }
            // Read straight after the object names.
            TransformFlag = br.ReadInt16();
            Unknown = br.ReadInt16();
            // For example, a flag of 0x0107 gives t=1, r=1, s=1, p=0, pv=0 and neg=1.
            t = (TransformFlag >> 0) & 1;
            r = (TransformFlag >> 1) & 1;
            s = (TransformFlag >> 2) & 1;
            p = (TransformFlag >> 3) & 1;
            pv = (TransformFlag >> 4) & 15;
            neg = (TransformFlag >> 8) & 15;
            unknown1 = (TransformFlag >> 12) & 15;

            // Needs at least one model, or model1[0] is out of range. For example, TPO 0x40,
            // model1[0] 0x10 and nSize 0x10 give position 0x64, where two 16-bit values come
            // before the material section.
            br.BaseStream.Position = TPO + model1[0] + nSize + 0x4;
            OTS = br.ReadInt16();
            OPS = br.ReadInt16();
            br.ReadByte(); //section index 2
            nmat = br.ReadSByte();
            headersize3 = br.ReadInt16();
            br.ReadBytes(8);
            for (int i = 0; i < nmat; i++)
            {
                br.ReadBytes(4);
            }
            br.ReadBytes(4);
            for (int i = 0; i < nmat; i++)
            {
                br.ReadBytes(4);
            }
            matname = new string[nmat];
            for (int i = 0; i < nmat; i++)
            {
                matname[i] = br.ReadString(UTF8Encoding.ASCII, 16);
                matname[i] = matname[i].Replace(Convert.ToString(Convert.ToChar(0)), "");
                MessageBox.Show(matname[i]);
            }
            // The texture section comes straight after the material names, with the same layout.
            br.ReadByte(); //section index 3
            ntex = br.ReadSByte();
            headersize4 = br.ReadInt16();
            br.ReadBytes(8);
            for (int i = 0; i < ntex; i++)
            {
                br.ReadBytes(4);
            }
            br.ReadBytes(4);
            for (int i = 0; i < ntex; i++)
            {
                br.ReadBytes(4);
            }
            texname = new string[ntex];
            for (int i = 0; i < ntex; i++)
            {
                texname[i] = br.ReadString(UTF8Encoding.ASCII, 16);
                texname[i] = texname[i].Replace(Convert.ToString(Convert.ToChar(0)), "");
                MessageBox.Show(texname[i]);
            }
            br.ReadByte(); //section index 4
            npal = br.ReadSByte();
            headersize5 = br.ReadInt16();
            br.ReadBytes(8);
            for (int i = 0; i < npal; i++)
            {
                br.ReadBytes(4);
            }
            br.ReadBytes(4);
            for (int i = 0; i < npal; i++)
            {
                br.ReadBytes(4);
            }
            palname = new string[npal];
            for (int i = 0; i < npal; i++)
            {
                palname[i] = br.ReadString(UTF8Encoding.ASCII, 16);
                palname[i] = palname[i].Replace(Convert.ToString(Convert.ToChar(0)), "");
                MessageBox.Show(palname[i]);
            }
            // After the palette names, 48 bytes per palette are skipped before the polygon
            // section.
            for (int i = 0; i < npal; i++)
            {
                br.ReadBytes(48);
            }
            br.ReadByte(); //section index 5
            npol = br.ReadSByte();
            headersize6 = br.ReadInt16();
            br.ReadBytes(8);
            for (int i = 0; i < npol; i++)
            {
                br.ReadBytes(4);
            }
            br.ReadBytes(4);
            for (int i = 0; i < npol; i++)
            {
                br.ReadBytes(4);
            }
            polname = new string[npol];
            for (int i = 0; i < npol; i++)
            {
                polname[i] = br.ReadString(UTF8Encoding.ASCII, 16);
                polname[i] = polname[i].Replace(Convert.ToString(Convert.ToChar(0)), "");
                MessageBox.Show(polname[i]);
            }
            // 16 bytes per polygon entry are skipped; whatever comes next is read as command data.
            for (int i = 0; i < npol; i++)
            {
                br.ReadBytes(16);
            }
            // Set on the scene before any geometry is sent.
            g.ClearColor = Color.Orange;
            g.DrawExtras = true;
            SharpGL.SceneGraph.Polygon model = new SharpGL.SceneGraph.Polygon();
            // Both arrays last across command words, so commands 37-40 build on the last vertex,
            // and anything not set yet is 0. No stack matrices are kept, so pos is that same vertex.
            float[] vertex = new float[3];
            float[] pos = vertex;
            // Runs until the stream reaches its end. Each pass handles one group of four command
            // bytes.
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                // Four command IDs are packed into one word. The parameters for all four follow
                // this group in the same order as the IDs.
                byte[] ScriptStreamID = br.ReadBytes(4);

                // The IDs must be handled in order, because each case reads its own parameters
                // from the stream right away.
                for (int i = 0; i < 4; i++)
                {

                    switch (ScriptStreamID[i])
                    {
                        // An ID of 0 takes no parameters, so a group such as 20, 64, 0, 0 reads
                        // only the words for commands 20 and 64. IDs not listed also read nothing.
                        case 0:
                            break;

                        case 20:
                            // stackID is static, so it is shared by all instances and keeps its
                            // value into later loads until another command 20 sets it. Command 20
                            // reads its one parameter word.
                            stackID = br.ReadInt32();
                            break;

                        case 27: //SCALE
                            Int32 x = br.ReadInt32();
                            Int32 y = br.ReadInt32();
                            Int32 z = br.ReadInt32();
                            // One word per axis, divided by 4096, so 8192 scales by 2.0 and 2048
                            // by 0.5.
                            g.OpenGL.Scale((x / 4096f), (y / 4096f), (z / 4096f));
                            break;

                        case 32: //COLOR
                            Int32 color = br.ReadInt32();
                            // Three 5-bit channels from the low 15 bits, each divided by 31. For
                            // example, 0x7FFF gives white and 0x001F gives full red.
                            Int32 red = (color) & 0x1F;
                            Int32 green = (color >> 5) & 0x1F;
                            Int32 blue = (color >> 10) & 0x1F;

                            g.OpenGL.Color((red / 31f), (green / 31f), (blue / 31f));
                            break;

                        case 33:
                            Int32 normal = br.ReadInt32();
                            // Three signed 10-bit fields, each divided by 512.
                            x = (normal << 22) >> 22; // Vertex normal, X component
                            y = (normal << 12) >> 22; // Vertex normal, Y component
                            z = (normal << 2) >> 22; // Vertex normal, Z component

                            g.OpenGL.Normal((x / 512f), (y / 512f), (z / 512f));
                            break;

                        case 34:
                            Int32 texCoord = br.ReadInt32();
                            x = (short)(texCoord & 0xFFFF); // Texture coordinate, X component
                            y = (short)((texCoord >> 16) & 0xFFFF); // Texture coordinate, Y component

                            // Two signed 16-bit fields, each divided by 16, so 32 becomes 2 and
                            // -8 becomes -0.5.
                            g.OpenGL.TexCoord2f((x / 16f), (y / 16f));
                            break;

                        case 35:
                            Int32 xyCoord = br.ReadInt32();
                            // This command reads two words. X and Y come from the first, and Z
                            // from the low 16 bits of the second, all signed. Dividing by 4096
                            // makes 4096 into 1.0 and -2048 into -0.5.
                            x = (short)(xyCoord & 0xFFFF);
                            y = (short)((xyCoord >> 16) & 0xFFFF);
                            Int32 zCoord = br.ReadInt32();
                            z = (short)(zCoord & 0xFFFF);

                            vertex[0] = x / 4096f;
                            vertex[1] = y / 4096f;
                            vertex[2] = z / 4096f;

                            // A stack ID of -1 sends the decoded vertex. Any other ID sends pos
                            // instead, which is the same vertex.
                            if (stackID == -1)
                            {
                                g.OpenGL.Vertex(vertex[0], vertex[1], vertex[2]);
                            }
                            else
                            {
                                g.OpenGL.Vertex(pos[0], pos[1], pos[2]);
                            }
                            break;

                        case 36:
                            Int32 xyzCoord10 = br.ReadInt32();
                            // Reads one word only; like command 33, each 10-bit field is
                            // sign-extended by the shift pair.
                            x = (xyzCoord10 << 22) >> 22;
                            y = (xyzCoord10 << 12) >> 22;
                            z = (xyzCoord10 << 2) >> 22;
                            // Three signed 10-bit fields divided by 64, so 320 becomes 5.
                            vertex[0] = x / 64f;
                            vertex[1] = y / 64f;
                            vertex[2] = z / 64f;
                            if (stackID == -1)
                            {
                                g.OpenGL.Vertex(vertex[0], vertex[1], vertex[2]);
                            }
                            else
                            {
                                g.OpenGL.Vertex(pos[0], pos[1], pos[2]);
                            }
                            break;

                        // Replaces only X and Y. Z stays whatever the last vertex set.
                        case 37:
                            Int32 xyDifference = br.ReadInt32();
                            // One word holding two signed 16-bit fields, divided by 4096. For
                            // example, 0x1000 in the low half sets X to 1.0.
                            x = (short)(xyDifference & 0xFFFF);
                            y = (short)((xyDifference >> 16) & 0xFFFF);
                            vertex[0] = x / 4096f;
                            vertex[1] = y / 4096f;
                            if (stackID == -1)
                            {
                                g.OpenGL.Vertex(vertex[0], vertex[1], vertex[2]);
                            }
                            else
                            {
                                g.OpenGL.Vertex(pos[0], pos[1], pos[2]);
                            }
                            break;

                        // Replaces only X and Z. Y stays whatever the last vertex set.
                        case 38:
                            Int32 xzDifference = br.ReadInt32();
                            x = (short)(xzDifference & 0xFFFF);
                            z = (short)((xzDifference >> 16) & 0xFFFF);
                            vertex[0] = x / 4096f;
                            vertex[2] = z / 4096f;
                            if (stackID == -1)
                            {
                                g.OpenGL.Vertex(vertex[0], vertex[1], vertex[2]);
                            }
                            else
                            {
                                g.OpenGL.Vertex(pos[0], pos[1], pos[2]);
                            }
                            break;

                        // Replaces only Y and Z. X stays whatever the last vertex set.
                        case 39:
                            Int32 yzDifference = br.ReadInt32();
                            y = (short)(yzDifference & 0xFFFF);
                            z = (short)((yzDifference >> 16) & 0xFFFF);
                            vertex[1] = y / 4096f;
                            vertex[2] = z / 4096f;
                            if (stackID == -1)
                            {
                                g.OpenGL.Vertex(vertex[0], vertex[1], vertex[2]);
                            }
                            else
                            {
                                g.OpenGL.Vertex(pos[0], pos[1], pos[2]);
                            }
                            break;

                        case 40:
                            Int32 xyzCoord = br.ReadInt32();
                            // Each 10-bit offset ranges from -512 to 511, so one step moves at
                            // most about 0.125. For example, X at 1.0 with a field of 8 becomes
                            // 1.001953125.
                            x = (xyzCoord << 22) >> 22;
                            y = (xyzCoord << 12) >> 22;
                            z = (xyzCoord << 2) >> 22;
                            // Adds signed offsets to the last vertex decoded instead of replacing
                            // it.
                            vertex[0] += x / 4096f;
                            vertex[1] += y / 4096f;
                            vertex[2] += z / 4096f;
                            if (stackID == -1)
                            {
                                g.OpenGL.Vertex(vertex[0], vertex[1], vertex[2]);
                            }
                            else
                            {
                                g.OpenGL.Vertex(pos[0], pos[1], pos[2]);
                            }
                            break;

                        case 64:
                            Int32 beginPrimitive = br.ReadInt32();
                            // Converts the command's primitive number to the OpenGL mode constant
                            // passed to Begin.
                            switch (beginPrimitive)
                            {
                                case 0:
                                    beginPrimitive = 4; //TRIANGLES: Three vertices.
                                    break;

                                case 1:
                                    beginPrimitive = 7; //QUADS: Four vertices.
                                    break;

                                case 2:
                                    beginPrimitive = 5; //TRIANGLE_STRIP: 3+ vertices, and every vertice added after the 2 first ones count as a new triangle.
                                    break;

                                case 3:
                                    beginPrimitive = 8; //QUAD_STRIP: 4+ vertices, and every 2+ vertices added to these 4 count as a new quad.
                                    break;
                            }
                            // A value outside 0 to 3 is not mapped and goes to Begin unchanged.
                            g.OpenGL.Begin((uint)beginPrimitive);
                            break;

                        case 65:
                            // Closes the primitive opened by the last command 64; the vertices in
                            // between form its shape.
                            g.OpenGL.End();
                            break;

                        // No matrices are kept: 21, 29, 30 and 31 read no parameters, and the
                        // parameter words of the load, multiply and translate commands are skipped.
                        case 21:
                            break;

                        case 22:
                            // 64 bytes is sixteen parameter words.
                            br.ReadBytes(64);
                            break;

                        case 23:
                            // 48 bytes is twelve parameter words.
                            br.ReadBytes(48);
                            break;

                        case 24:
                            br.ReadBytes(64);
                            break;

                        case 25:
                            br.ReadBytes(48);
                            break;

                        case 26:
                            // 36 bytes is nine parameter words.
                            br.ReadBytes(36);
                            break;

                        case 28:
                            // 12 bytes is three parameter words.
                            br.ReadBytes(12);
                            break;

                        case 29:
                            break;

                        case 30:
                            break;

                        case 31:
                            break;
                            
                    }

                }

            }
            // The geometry is not stored anywhere; it exists only as the OpenGL calls already
            // issued on g.
            return g;
        }

    }
}
