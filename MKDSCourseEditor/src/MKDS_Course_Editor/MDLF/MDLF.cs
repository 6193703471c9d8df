/*
 * Loads an MDLF model file and draws it with OpenGL. Read passes the same file to TEXS_.Read for
 * textures, and MakeTexture decodes each image and uploads it as GL texture name i+1. Read then
 * parses the container, finds the OBJO sections and keeps each object's packed polygon command
 * bytes in Objects. Render pairs object i with texture i+1 and IMGO[i], sets a texture matrix from
 * the image size, and hands the bytes to RenderPrimitives. RenderPrimitives turns them into
 * glBegin, glVertex and glEnd calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Tao.OpenGl;
using LibNDSFormats;
using LibNDSFormats.NSBMD;
using static MKDS_Course_Editor.TEXS_;
using System.Text;

namespace MKDS_Course_Editor.MDLF
{
    public class MDLF
    {
        /// <summary>
        /// Holds one entry for each OBJO section larger than 48 bytes, in file order. Render uses
        /// the list position to choose the texture name and the IMGO entry, so positions must line
        /// up with the texture list.
        /// </summary>
        public List<MDLFObject> Objects = new List<MDLFObject>();
        /// <summary>
        /// Set by Read from TEXS_.Read. It stays null when that call throws, because the exception
        /// is swallowed.
        /// </summary>
        public TEXS_.TEXS Textures;

        private static readonly string[] TEXTURE_FORMATS = new string[]{
            "", "A3I5", "4-Color", "16-Color", "256-Color", "4x4-Texel", "A5I3", "Direct Texture"
        };
        /// <summary>
        /// Divisor for fixed-point vertex coordinates with 12 fraction bits, so a raw value of 4096
        /// becomes 1.0.
        /// </summary>
        private float SCALE_IV = 4096;
        /// <summary>
        /// Reads textures first and geometry second, as two separate passes over the same file. A
        /// wrong "HBDF" or "MDLF" tag, or a missing OBJO tag, shows a message box and returns a
        /// model with no objects.
        /// </summary>
        public static MDLF Read(string file)
        {
            MDLF model = new MDLF();
            // Texture failures are swallowed so that geometry still loads. If TEXS_.Read throws,
            // Textures stays null and MakeTexture is not reached.
            try
            {
                model.Textures = TEXS_.Read(file);
                model.MakeTexture(model);
            }
            catch
            {
                // ignored
            }
            // A second, independent little-endian reader starts at offset 0. Nothing read by
            // TEXS_.Read affects its position.
            EndianBinaryReader reader = new EndianBinaryReader(File.OpenRead(file), Endianness.LittleEndian);
            // The layout is a 4-byte "HBDF" tag, a skipped 4-byte value, and then the 4-byte
            // "MDLF" tag.
            if (reader.ReadString(Encoding.ASCII, 4) == "HBDF")
            {
                reader.ReadInt32();
                if (reader.ReadString(Encoding.ASCII, 4) == "MDLF")
                {
                    //header
                    reader.ReadBytes(44);
                    // The object count comes after 44 skipped header bytes, and a 16-bit value
                    // follows that is discarded.
                    int object_amount = reader.ReadInt16();
                    reader.ReadInt16();

                    //Searching for object section
                    bool objectflag = false;
                    // Reads four bytes at a time, so a tag is found only at a multiple of 4 from
                    // this point. The scan stops when exactly 4 bytes remain.
                    while (reader.BaseStream.Length - reader.BaseStream.Position != 4)
                    {
                        var sectionCode = reader.ReadString(Encoding.ASCII, 4);
                        if (sectionCode == "OBJO")
                        {
                            // Steps back over the tag so that the object loop reads it again as
                            // its first check.
                            reader.BaseStream.Position -= 4;
                            objectflag = true;
                            break;
                        }
                    }
                    if (objectflag)
                    {
                        // An exception while reading objects ends the loop. Objects already added
                        // stay in the model.
                        try
                        {
                            // object_id counts every OBJO section read, including the small
                            // skipped ones, and compares that count with object_amount from the
                            // header.
                            int object_id = 0;
                            while (object_id < object_amount)
                            {
                                // Stops at the first tag that is not "OBJO", even if fewer than
                                // object_amount sections have been read.
                                var sectionCode = reader.ReadString(Encoding.ASCII, 4); // for safety
                                if (sectionCode != "OBJO")
                                {
                                    break;
                                }
                                // In the skip branch, size is the number of bytes after this
                                // field. In the other branch the position moves by 88 + realsize
                                // bytes and does not depend on size.
                                int size = reader.ReadInt32();
                                // Sections of 48 bytes or less carry no polygon block and are
                                // skipped, but object_id still advances. Objects is then no longer
                                // indexed by object_id, so the block goes to the object just added.
                                if (size > 48)
                                {
                                    
                                    model.Objects.Add(new MDLFObject());
                                    reader.ReadBytes(48);
                                    reader.ReadInt32();
                                    // realsize is the length of the polygon block. That block
                                    // holds a 32-byte header, padding, and then the command bytes
                                    // at its end.
                                    int realsize = reader.ReadInt32();

                                    //polygon header
                                    reader.ReadBytes(30);
                                    int polygon_size = reader.ReadInt16();
                                    // Skips whatever lies between the polygon header and the
                                    // command list. For example, realsize 200 and polygon_size 120
                                    // skip 200 - 30 - 2 - 120 = 48 bytes, and the last 120 bytes
                                    // then become primitives.
                                    reader.ReadBytes(realsize - 30 - 2 - polygon_size);
                                    model.Objects[model.Objects.Count - 1].Mesh.primitives = reader.ReadBytes(polygon_size);
                                }
                                else
                                {
                                    reader.ReadBytes(size);
                                }
                                object_id++;
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        // Each of the three failure branches shows the same generic message. The
                        // model returned has no objects, and Textures keeps whatever TEXS_.Read
                        // produced.
                        MessageBox.Show("Error");
                        reader.Close();
                    }
                }
                else
                {
                    MessageBox.Show("Error");
                    reader.Close();
                }
            }
            else
            {
                MessageBox.Show("Error");
                reader.Close();
            }
            reader.Close();

            return model;
        }

        /// <summary>
        /// Needs Textures to be loaded and to have an IMGO entry for each object index, because the
        /// image size is read for every object. When this returns, the matrix mode is still
        /// GL_TEXTURE unless a command list contained MTX_MODE.
        /// </summary>
        public void Render()
        {
            for (int i = 0; i < Objects.Count; i++)
            {
                if (i == -1)
                {
                    Gl.glBindTexture(Gl.GL_TEXTURE_2D, 0);
                }
                else
                {
                    // Texture name i+1 matches the name that MakeTexture uploaded for texture i.
                    Gl.glBindTexture(Gl.GL_TEXTURE_2D, i + 1);
                    Gl.glMatrixMode(Gl.GL_TEXTURE);
                    Gl.glLoadIdentity();
                    // TEXCOORD values reach OpenGL in texels, so this scale maps them to the 0–1
                    // range. For example, s = 32 on a 64-wide image becomes 0.5.
                    Gl.glScalef(1.0f / Textures.IMGO[i].Width, 1.0f / Textures.IMGO[i].Height, 1.0f);
                }
                if (Objects[i].Mesh.primitives != null)
                {
                    if (Objects[i].Mesh.primitives.Length != 0)
                    {
                        // Only lists whose first command byte is 0x40 (BEGIN_VTXS) are drawn. A
                        // list starting with any other command is skipped entirely.
                        if (Objects[i].Mesh.primitives[0] == 64)
                        {
                            RenderPrimitives(Objects[i].Mesh.primitives);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Decodes every IMGO image into RGBA, using the PLTO entry at the same index as its
        /// palette. Each result is uploaded to GL texture name i+1. An exception in one texture
        /// skips only that texture. It also changes global blend, alpha-test and current-colour
        /// state, which stays in effect afterwards.
        /// </summary>
        private void MakeTexture(MDLF mod)
        {
            Console.WriteLine("DEBUG: making texture for model '{0}'...", "");
            
            for (int i = 0; i < mod.Textures.NrTex; i++)
            {
                try
                {
                    // Format 0 carries no image. Format 7 stores colours directly, so it is the
                    // only format that is kept without a palette.
                    if (mod.Textures.IMGO[i].TexFormat == 0)
                        continue;

                    var texInfo = mod.Textures.IMGO[i];
                    byte[] texData = texInfo.Image;
                    if (mod.Textures.PLTO[i].Pal == null && texInfo.TexFormat != 0x07)
                        continue;

                    //build color palette
                    int nPixels = texInfo.Width * texInfo.Height;
                    Color[] pal = mod.Textures.PLTO[i].Pal;
                    // rgbaOut is in row-major order, one entry per pixel. Entries a decoder does
                    // not write keep their default value.
                    RGBA[] rgbaOut = new RGBA[nPixels];

                    switch (texInfo.TexFormat)
                    {
                        case 0: //No texture
                            continue;

                        case 1: //A3I5 Format
                            for (int p = 0; p < nPixels; p++)
                            {
                                // A3I5 packs a 5-bit palette index in the low bits and a 3-bit
                                // alpha in the top bits.
                                int index = (texData[p] & 0x1f);
                                int alpha = (texData[p] >> 5);

                                // Stretches the 3-bit alpha to 8 bits. For example, a = 7 gives
                                // (28 + 3) * 8 = 248, a = 1 gives 32, and a = 0 gives 0.
                                alpha = (alpha * 4 + alpha / 2) * 8;

                                rgbaOut[p] = RGBA.fromColor(pal[index]);
                                rgbaOut[p].A = (byte)alpha;
                            }
                            break;

                        case 2: //4 Color Format
                            for (int p = 0; p < nPixels; p++)
                            {
                                // Packs four 2-bit indices per byte, starting from the lowest
                                // bits. Pixel 6, for example, is in byte 1 at bits 4–5.
                                uint index = texInfo.Image[p / 4];
                                index = (index >> ((p % 4) * 2)) & 0x03; // == extract 2 bits from byte

                                rgbaOut[p] = RGBA.fromColor(pal[index]);
                            }
                            break;

                        case 3: //16 Color Format
                            for (int p = 0; p < nPixels; p++)
                            {
                                // Packs two 4-bit indices per byte, with the low nibble first.
                                // Pixel 5 is the high nibble of byte 2. An index outside the
                                // palette leaves that pixel unwritten.
                                int i_4b = p / 2;
                                if (texInfo.Image.Length < i_4b)
                                    continue;
                                int index = texInfo.Image[i_4b];
                                index = (index >> ((p % 2) * 4)) & 0x0f; //extract 4 bits from byte

                                if (pal != null && index >= 0 && index < pal.Length && p >= 0 && p < nPixels)
                                    rgbaOut[p] = RGBA.fromColor(pal[index]);
                            }
                            break;

                        case 4: //256 Color
                            for (int p = 0; p < nPixels; p++)
                            {
                                // Uses one byte per pixel, and each byte indexes the palette
                                // directly.
                                rgbaOut[p] = RGBA.fromColor(pal[texInfo.Image[p]]);
                            }
                            break;

                        case 5: //Compressed
                            // spData holds one 16-bit entry per 4x4 block. It gives the palette
                            // base and mode that convert_4x4texel uses.
                            convert_4x4texel_b(texInfo.Image, texInfo.Width, texInfo.Height, texInfo.spData, pal, rgbaOut);
                            break;

                        case 6: //A5I3 Format
                            for (int p = 0; p < nPixels; p++)
                            {
                                // A5I3 keeps a 3-bit index in the low bits and a 5-bit alpha above
                                // it. Alpha is scaled by 8, so 31 becomes 248.
                                int index = (texData[p] & 0x07);
                                int alpha = (texData[p] >> 3);
                                alpha = alpha * 8;

                                rgbaOut[p] = RGBA.fromColor(pal[index]);
                                rgbaOut[p].A = (byte)alpha;
                            }
                            break;

                        case 7:
                            for (int p = 0; p < nPixels; p++)
                            {
                                // Uses two bytes per pixel, combined low byte first. Bit 15 of the
                                // 16-bit value makes the pixel fully opaque (0xff) or fully
                                // transparent (0).
                                rgbaOut[p] = RGBA.fromColor(Tinke.Convertir.BGR555(texInfo.Image[p * 2], texInfo.Image[p * 2 + 1]));
                                ushort alpha = (ushort)(texInfo.Image[(p * 2)] + (texInfo.Image[p * 2 + 1] << 8));
                                rgbaOut[p].A = (byte)((alpha & 0x8000) != 0 ? 0xff : 0);
                            }
                            break;
                    }

                    //override uploaded image
                    Console.WriteLine("convert matid = {0}", i);
                    // Flattens the pixels into R, G, B, A bytes in row order. This matches the
                    // GL_RGBA / GL_UNSIGNED_BYTE layout given to glTexImage2D.
                    List<byte> list = new List<byte>();
                    for (int i0= 0; i0 < rgbaOut.Length; i0++)
                    {
                        list.Add(rgbaOut[i0].R);
                        list.Add(rgbaOut[i0].G);
                        list.Add(rgbaOut[i0].B);
                        list.Add(rgbaOut[i0].A);
                    }
                    byte[] rgba = list.ToArray();

                    // Alpha test with GL_GREATER 0 drops texels whose alpha is exactly 0. Blending
                    // handles partial alpha. Both stay enabled globally after this call.
                    Gl.glEnable(Gl.GL_ALPHA_TEST);
                    Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
                    Gl.glEnable(Gl.GL_BLEND);
                    Gl.glAlphaFunc(Gl.GL_GREATER, 0);

                    if (texInfo.TexFormat == 0x01 || texInfo.TexFormat == 0x06)
                    {
                        // Sets the current colour to alpha 0 for the two alpha-index formats. This
                        // stays current until something like the COLOR command's glColor3f sets
                        // alpha back to 1.
                        Gl.glColor4f(1, 1, 1, 0);
                    }
                    Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
                    // Name 0 is the default texture, so numbering starts at 1. Render binds the
                    // same i + 1 for object i.
                    Gl.glBindTexture(Gl.GL_TEXTURE_2D, i + 1);
                    Gl.glTexEnvi(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_MODULATE);
                    Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGBA, texInfo.Width, texInfo.Height, 0, Gl.GL_RGBA, Gl.GL_UNSIGNED_BYTE, rgba);
                    // Only mip level 0 is uploaded. A nearest min filter needs no other levels,
                    // and it keeps texels sharp.
                    Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_NEAREST);
                    Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_NEAREST);

                } catch
                {
                    continue;
                }
            }
        }


        /// <summary>
        /// Each 4x4 block has one 32-bit word of 2-bit pixel codes and one 16-bit info value. Width
        /// and height are floored to multiples of 4, so leftover edge pixels are not written. The
        /// method returns true whenever it finishes.
        /// </summary>
        private bool convert_4x4texel(uint[] tex, int width, int height, ushort[] data, Color[] pal, RGBA[] rgbaOut)
        {
            int width4 = width / 4;
            int height4 = height / 4;

            for (int blockY = 0; blockY < height4; blockY++)
            {
                for (int blockX = 0; blockX < width4; blockX++)
                {
                    int blockIndex = blockY * width4 + blockX;
                    uint texData = tex[blockIndex];
                    ushort info = data[blockIndex];
                    // The low 14 bits are the palette base, counted in pairs of colours. The top 2
                    // bits select the mode. For example, info 0x4005 gives mode 1 and base 5,
                    // which means colours 10 and 11.
                    ushort palIndex = (ushort)(info & 0x3fff);
                    ushort paletteMode = (ushort)((info >> 14) & 3);

                    for (int y = 0; y < 4; y++)
                    {
                        // The code for pixel (x, y) in a block sits at bits (y*4 + x)*2. For
                        // example, x = 2, y = 1 uses bits 12–13.
                        for (int x = 0; x < 4; x++)
                        {
                            //extract the pixel value (2 bits)
                            int pixel = (int)(texData >> ((y * 4 + x) * 2)) & 3;

                            Color color = rgbaOut[(blockY * 4 + y) * width + (blockX * 4 + x)].ToColor();
                            switch (paletteMode)
                            {
                                // Mode 0 gives four palette colours with code 3 transparent. Mode
                                // 2 gives four opaque colours. Modes 1 and 3 read only two colours
                                // and compute the rest.
                                case 0:
                                    color = pal[(palIndex * 2 + pixel)];
                                    if (pixel == 3) color = Color.Transparent;
                                    break;

                                case 2:
                                    color = pal[(palIndex * 2 + pixel)];
                                    break;

                                case 1:
                                    switch (pixel)
                                    {
                                        case 0:
                                        case 1:
                                            color = pal[(palIndex * 2 + pixel)];
                                            break;
                                        case 2:
                                            // Mode 1 makes code 2 the average of the two colours.
                                            // For example, red 200 and 40 give 120.
                                            color = Color.FromArgb(255,
                                              (int)((pal[palIndex * 2].R + pal[palIndex * 2 + 1].R) / 2),
                                              (int)((pal[palIndex * 2].G + pal[palIndex * 2 + 1].G) / 2),
                                              (int)((pal[palIndex * 2].B + pal[palIndex * 2 + 1].B) / 2));
                                            break;
                                        case 3:
                                            color = Color.Transparent;
                                            break;
                                    }
                                    break;

                                case 3:
                                    switch (pixel)
                                    {
                                        case 0:
                                        case 1:
                                            color = pal[(palIndex * 2 + pixel)];
                                            break;

                                        case 2:
                                            // Mode 3 mixes the two colours in 5:3 and 3:5 ratios.
                                            // For example, red 200 and 40 give (1000 + 120) / 8 =
                                            // 140 for code 2, and (600 + 200) / 8 = 100 for code
                                            // 3.
                                            color = Color.FromArgb(255,
                                              (int)((pal[palIndex * 2 + 0].R * 5 + pal[palIndex * 2 + 1].R * 3) / 8),
                                              (int)((pal[palIndex * 2 + 0].G * 5 + pal[palIndex * 2 + 1].G * 3) / 8),
                                              (int)((pal[palIndex * 2 + 0].B * 5 + pal[palIndex * 2 + 1].B * 3) / 8));
                                            break;

                                        case 3:
                                            color = Color.FromArgb(255,
                                              (int)((pal[palIndex * 2 + 0].R * 3 + pal[palIndex * 2 + 1].R * 5) / 8),
                                              (int)((pal[palIndex * 2 + 0].G * 3 + pal[palIndex * 2 + 1].G * 5) / 8),
                                              (int)((pal[palIndex * 2 + 0].B * 3 + pal[palIndex * 2 + 1].B * 5) / 8));
                                            break;
                                    }
                                    break;
                            }
                            // The output index is row-major over the whole image: (blockY*4 + y) *
                            // width + blockX*4 + x.
                            rgbaOut[(blockY * 4 + y) * width + (blockX * 4 + x)] = RGBA.fromColor(color);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Regroups the raw texel bytes into 4-byte words and the block info bytes into 2-byte
        /// words using Utils. It then runs the block decoder on the results.
        /// </summary>
        private void convert_4x4texel_b(byte[] tex, int width, int height, byte[] data, Color[] pal, RGBA[] rgbaOut)
        {
            var texl = new List<uint>();
            for (int i = 0; i < (tex.Length + 1) / 4; i++)
                texl.Add(Utils.Read4BytesAsUInt32(tex, i * 4));

            var datal = new List<ushort>();
            for (int i = 0; i < (data.Length + 1) / 2; i++)
                datal.Add(Utils.Read2BytesAsUInt16(data, i * 2));

            convert_4x4texel(texl.ToArray(), width, height, datal.ToArray(), pal, rgbaOut);
        }

        /// <summary>
        /// Walks a packed command list. Each group has 4 command bytes followed by the parameters
        /// of those commands, in order. Every primitive batch in the list is drawn.
        /// </summary>
        private void RenderPrimitives(byte[] polydata)
        {
            int alpha = 1;
            if (polydata == null) return;
            int index = 0;
            int top = polydata.Length;
            int[] cmd = new int[4];
            int p, form;
            int i, h;
            int x, y, z;
            // vtx3 keeps its value across commands. VTX_XY, VTX_XZ and VTX_YZ keep the coordinate
            // they do not set from the previous vertex, and VTX_DIFF adds its offsets to the
            // previous vertex.
            float[] vtx3 = new float[3];
            float[] textures = new float[3];
            Array.Clear(vtx3, 0, 3);
            Array.Clear(textures, 0, 3);

            while (index < top)
            {
                // A group cut short at the end of the data is padded with 0xff, which matches no
                // case and consumes nothing.
                for (int j = 0; j < 4; j++)
                {
                    if (index >= top) cmd[j] = 0xff;
                    else
                    {
                        cmd[j] = polydata[index];
                        index++;
                    }
                }
                // Each case must advance index by exactly its parameter size, or the commands that
                // follow are read out of step. An END_VTXS last in the list has no parameters and
                // still runs.
                for (int j = 0; j < 4 && (index < top || cmd[j] == 0x41); j++)
                {
                    // Command codes not listed here consume no parameter bytes.
                    switch (cmd[j])
                    {
                        case 0x00: //NOP
                            break;
                        case 0x10: //MTX_MODE
                            // Value 0 selects projection, 1 modelview and 3 texture. Value 2
                            // leaves the current mode unchanged.
                            p = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            switch (p)
                            {
                                case 0:
                                    Gl.glMatrixMode(Gl.GL_PROJECTION);
                                    break;
                                case 1:
                                    Gl.glMatrixMode(Gl.GL_MODELVIEW);
                                    break;
                                case 2:
                                    break;
                                case 3:
                                    Gl.glMatrixMode(Gl.GL_TEXTURE);
                                    break;
                            }
                            break;
                        case 0x11: //MTX_PUSH
                        case 0x15: //MTX_IDENTITY
                            break;
                        case 0x12: //MTX_POP
                        case 0x13: //MTX_STORE
                        case 0x14: //MTX_RESTORE
                            // Each of these commands has one 4-byte parameter, and it is skipped.
                            index += 4;
                            break;
                        case 0x16: //MTX_LOAD_4x4
                            // Skips 16 words (64 bytes). The 4x3 load below skips 12 words (48
                            // bytes).
                            for (i = 0; i < 16; i++)
                            {
                                index += 4;
                            }
                            break;
                        case 0x17: //MTX_LOAD_4x3
                            for (i = 0; i < 4; i++)
                                for (h = 0; h < 3; h++)
                                {
                                    index += 4;
                                }
                            break;
                        case 0x18: //MTX_MULT_4x4
                            var mat = new MTX44();
                            mat.LoadIdentity();
                            for (i = 0; i < 16; i++)
                            {
                                // Matrix entries use 12 fraction bits, so a raw value of 4096
                                // becomes 1.0.
                                mat[i] = Utils.Read4BytesAsInt32(polydata, index) / 4096.0f;
                                index += 4;
                            }
                            break;
                        case 0x19: //MTX_MULT_4x3
                            mat = new MTX44();
                            mat.LoadIdentity();
                            for (i = 0; i < 4; i++)
                                for (h = 0; h < 3; h++)
                                {
                                    mat[h, i] = Utils.Read4BytesAsInt32(polydata, index) / 4096.0f;
                                    index += 4;
                                }
                            break;
                        case 0x1A: //MTX_MULT_3x3
                            mat = new MTX44();
                            mat.LoadIdentity();
                            for (i = 0; i < 3; i++)
                                for (h = 0; h < 3; h++)
                                {
                                    mat[h, i] = Utils.Read4BytesAsInt32(polydata, index) / 4096.0f;
                                    index += 4;
                                }
                            break;
                        case 0x1B: //MTX_SCALE
                            // Consumes three 4-byte words (12 bytes) for the x, y and z scale.
                            int value1 = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            int value2 = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            int value3 = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            break;
                        case 0x1C: //MTX_TRANS
                            float axisX = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            float axisY = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            float axisZ = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            break;
                        case 0x20: //COLOR
                            // Red, green and blue are 5 bits each, red in the lowest bits.
                            // Dividing by 31 maps 31 to 1.0, so 0x7FFF gives white. glColor3f also
                            // sets alpha to 1.
                            long colorX = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            bool beveling = false;
                            long color_r = colorX & 0x1F;
                            long color_g = (colorX >> 5) & 0x1F;
                            long color_b = (colorX >> 10) & 0x1F;
                            Gl.glColor3f(color_r / 31.0f, color_g / 31.0f, color_b / 31.0f);
                            break;
                        case 0x21: //NORMAL
                            long normalX = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            // Each axis is a 10-bit field, and bit 9 is the sign. Dividing by 512
                            // gives a range from -1.0 to about 0.998. For example, 0x200 becomes
                            // -512, which is -1.0.
                            long normal_x = normalX & 0x3FF;
                            if ((normal_x & 0x200) != 0) normal_x |= (-1 << 10);
                            long normal_y = (normalX >> 10) & 0x3FF;
                            if ((normal_y & 0x200) != 0) normal_y |= (-1 << 10);
                            long normal_z = (normalX >> 20) & 0x3FF;
                            if ((normal_z & 0x200) != 0) normal_z |= (-1 << 10);
                            Gl.glNormal3f(normal_x / 512.0f, normal_y / 512.0f, normal_z / 512.0f);
                            break;
                        case 0x22: //TEXCOORD
                            var textureX = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            // s is in the low half and t in the high half, each a signed 16-bit
                            // value with 4 fraction bits. For example, 0x0100 becomes 16 texels,
                            // and Render's texture matrix then scales texels to the image size.
                            var s = textureX & 0xFFFF;
                            if ((s & 0x8000) != 0) s |= (int)(-1 << 16);
                            var t = (textureX >> 16) & 0xFFFF;
                            if ((t & 0x8000) != 0) t |= (int)(-1 << 16);
                            Gl.glTexCoord2f(s / 16.0f, t / 16.0f);
                            break;
                        case 0x23: //VTX_16
                            var v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            // Takes x and y from the first word and z from the low half of the
                            // second word. The second word's high half is read but discarded.
                            // Coordinates are divided by 4096.
                            x = sign(v & 0xFFFF, 16);
                            y = sign((v >> 16) & 0xFFFF, 16);
                            v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            z = sign(v & 0xFFFF, 16);
                            vtx3[0] = x / this.SCALE_IV;
                            vtx3[1] = y / this.SCALE_IV;
                            vtx3[2] = z / this.SCALE_IV;
                            Gl.glVertex3fv(vtx3);
                            break;
                        case 0x24: //VTX_10
                            v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            x = sign(v & 0x3FF, 10);
                            y = sign((v >> 10) & 0x3FF, 10);
                            z = sign((v >> 20) & 0x3FF, 10);
                            // Uses 10-bit signed fields with 6 fraction bits. A raw value of 64
                            // gives 1.0, a different scale from VTX_16.
                            vtx3[0] = x / 64.0f;
                            vtx3[1] = y / 64.0f;
                            vtx3[2] = z / 64.0f;
                            Gl.glVertex3fv(vtx3);
                            break;
                        case 0x25: //VTX_XY
                            v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            // Sets only x and y. z keeps its value from the previous vertex.
                            x = sign(v & 0xFFFF, 16);
                            y = sign((v >> 16) & 0xFFFF, 16);
                            vtx3[0] = x / SCALE_IV;
                            vtx3[1] = y / SCALE_IV;
                            Gl.glVertex3fv(vtx3);
                            break;
                        case 0x26: //VTX_XZ
                            v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            x = sign(v & 0xFFFF, 16);
                            z = sign((v >> 16) & 0xFFFF, 16);
                            vtx3[0] = x / SCALE_IV;
                            vtx3[2] = z / SCALE_IV;
                            Gl.glVertex3fv(vtx3);
                            break;
                        case 0x27: //VTX_YZ
                            v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            y = sign(v & 0xFFFF, 16);
                            z = sign((v >> 16) & 0xFFFF, 16);
                            vtx3[1] = y / SCALE_IV;
                            vtx3[2] = z / SCALE_IV;
                            Gl.glVertex3fv(vtx3);
                            break;
                        case 0x28: //VTX_DIFF
                            v = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            // Uses 10-bit signed offsets divided by 4096 and adds them to the
                            // previous vertex. For example, a field value of 8 adds about 0.00195.
                            x = sign(v & 0x3FF, 10);
                            y = sign((v >> 10) & 0x3FF, 10);
                            z = sign((v >> 20) & 0x3FF, 10);
                            vtx3[0] += x / SCALE_IV;
                            vtx3[1] += y / SCALE_IV;
                            vtx3[2] += z / SCALE_IV;
                            Gl.glVertex3fv(vtx3);
                            break;
                        case 0x29: //POLYGON_ATTR
                            p = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            break;
                        case 0x2A: //TEXIMAGE_PARAM
                        case 0x2B: //PLTT_BASE
                        case 0x30: //DIF_AMB
                        case 0x31: //SPE_EMI
                        case 0x32: //LIGHT_VECTOR
                        case 0x33: //LIGHT_COLOR
                            index += 4;
                            break;
                        case 0x34: //SHININESS
                            // Skips 128 bytes, which is 32 words.
                            index += 128;
                            break;
                        case 0x40: //BEGIN_VTXS
                            // Codes 0–3 map to triangles, quads, triangle strip and quad strip.
                            // Any other value throws, and nothing in this class catches it during
                            // Render.
                            form = Utils.Read4BytesAsInt32(polydata, index);
                            index += 4;
                            switch (form)
                            {
                                case 0: //triangles
                                    form = Gl.GL_TRIANGLES;
                                    break;
                                case 1: //quads
                                    form = Gl.GL_QUADS;
                                    break;
                                case 2: //triangle strip
                                    form = Gl.GL_TRIANGLE_STRIP;
                                    break;
                                case 3: //quad strip
                                    form = Gl.GL_QUAD_STRIP;
                                    break;
                                default:
                                    {
                                        throw new Exception();
                                    }
                            }
                            Gl.glBegin(form);
                            break;
                        case 0x41: //END_VTXS
                            // Ends the batch that the matching BEGIN_VTXS started.
                            Gl.glEnd();
                            alpha++;
                            break;
                        case 0x50: //SWAP_BUFFERS
                        case 0x60: //VIEWPORT
                            index += 4;
                            break;
                        case 0x70: //BOX_TEST
                            // BOX_TEST skips 12 bytes, POS_TEST skips 8 and VEC_TEST skips 4.
                            index += 12;
                            break;
                        case 0x71: //POS_TEST
                            index += 8;
                            break;
                        case 0x72: //VEC_TEST
                            index += 4;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sign-extends the low size bits when their top bit is set. For example, sign(0x3FF, 10)
        /// gives -1 and sign(0x1FF, 10) gives 511. Callers mask off the higher bits before calling.
        /// </summary>
        private int sign(int data, int size)
        {
            if ((data & (1 << (size - 1))) != 0)
                data |= -1 << size;
            return data;
        }


    }
}
