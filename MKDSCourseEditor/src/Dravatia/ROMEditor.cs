/*
 * Writes a 2112-byte buffer into the file named by NdsFile and maintains a four-byte int at offset
 * 104. FileWritePoint measures the file and sets bytepointer to its end rounded up to a multiple
 * of 512. WriteBannerStart stores bytepointer at offset 104. AppendIcon writes the buffer either
 * at bytepointer, preceded by padding zeros, or at the position read back from offset 104. Each
 * method opens and closes the file itself.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Dravatia
{
    class ROMEditor
    {
        public byte[] Philsbyte = new byte[2112];
        byte[] BoundArray;
        public int bytepointer;
        public string NdsFile;

        public void AppendIcon(bool check, int Addtostart)
        {
            GetBounds();
            int currentadd = 0;
            FileStream fs = new FileStream(NdsFile, System.IO.FileMode.Open);
            BinaryWriter bw = new BinaryWriter(fs);

            if (check == true)
            {
                // With Addtostart equal to FileWritePoint's padding, writing starts at the old
                // end, and the zeros fill up to bytepointer.
                bw.BaseStream.Position = bytepointer - Addtostart;
            }

            else
            {
                // Reuses the position already stored at offset 104 and writes no padding.
                bw.BaseStream.Position = BitConverter.ToInt32(BoundArray, 0);
                Addtostart = 0;
            
            }

            byte[] output = new byte[2112 + Addtostart];
            for(currentadd = 0;currentadd < Addtostart;currentadd++)
            { output[currentadd] = 0;}
            for (int i = 0; i < Philsbyte.Length; i++)
                {
                    output[currentadd] = Philsbyte[i];
                    currentadd++;
                }
            
            bw.Write(output);
            fs.Close();
            Console.WriteLine("BREAK: ROM EDITED");
            // Cleared, so the next call rereads offset 104 through GetBounds.
            BoundArray = null;
        }

        public int[] FileWritePoint()
        {
            FileStream fs = new FileStream(NdsFile, System.IO.FileMode.Open);
            
            int WriteposPoint = Convert.ToInt32(fs.Length);
            // Length 1000 gives 488, padding 24 and bytepointer 1024. An exact multiple such as
            // 1024 gives padding 512, not 0.
            int AddToWrite = WriteposPoint % 512;
            fs.Close();

            int[] point = new int[2];
            AddToWrite = 512 - AddToWrite;
            
            point[0]= WriteposPoint;
            point[1] = AddToWrite;
            bytepointer = WriteposPoint + AddToWrite;
            
            return point;
        }

        public void GetBounds() //THIS GETS ROM BOUNDS
        {
            FileStream fs = new FileStream(NdsFile, System.IO.FileMode.Open);
            BinaryReader reader = new BinaryReader(fs);
            reader.BaseStream.Position = 104;
            BoundArray = reader.ReadBytes(4);
          
            fs.Close();
            Console.WriteLine("BREAK: GETBOUNDS");
        }

        public void WriteBannerStart()
        {
            FileStream fs = new FileStream(NdsFile, System.IO.FileMode.Open);
            BinaryWriter BI = new BinaryWriter(fs);
            BI.BaseStream.Position = 104;
            // Writes the int as four bytes. Call FileWritePoint first, since bytepointer otherwise
            // stays 0.
            BI.Write(bytepointer);
            fs.Close();
            Console.WriteLine("BREAK: WRITE HEADER POINTER");
        }
    }

}
