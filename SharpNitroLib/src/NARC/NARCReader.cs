/*
 * Turns a NARC stream into a NARC object. It first parses the generic Nitro container, then uses
 * its frames by position: the first is the FATB of start/end pairs, and the third is the image
 * block from which each file's bytes are copied. Files are added in FATB order, so a file's index
 * in the result equals its FATB index, which NARC.GetFileData relies on.
 */
using System;
using System.IO;

namespace SharpNitroLib.NARC
{
    public class NARCReader
    {

        BinaryReader _reader;

        public NARCReader(Stream stream)
            : this(new BinaryReader(stream))
        {
        }

        public NARCReader(BinaryReader reader)
        {
            _reader = reader;
        }

        public NARC Read()
        {
            // Frames are taken by index, not by magic, so a container with fewer than three frames
            // makes the indexing below throw.
            NitroFile nitroFile = new NitroFileReader(_reader).Read();

            NitroFileFrame fatbFrame = nitroFile.Frames[0];
            NitroFileFrame fntbFrame = nitroFile.Frames[1];
            NitroFileFrame imgFrame = nitroFile.Frames[2];

            // First 4 bytes is the number of entries in each table.
            uint numEntries = BitConverter.ToUInt32(fatbFrame.FrameData, 0);
            // Each FATB entry is 8 bytes after the 4-byte count; e.g. a 0x1C-byte frame holds at
            // most (0x1C - 4) / 8 = 3 entries.
            if (numEntries > (fatbFrame.FrameData.Length - 4) / 8)
            {
                throw new InvalidDataException("The FATB entry count exceeds the size of the FATB frame.");
            }

            // Read the FATB.
            FATBEntry[] fatbTable = new FATBEntry[numEntries];
            for (int i = 0; i < numEntries; i++)
            {
                int start = 0x4 + i * 8;
                FATBEntry entry = new FATBEntry();
                entry.Start = BitConverter.ToUInt32(fatbFrame.FrameData, start);
                entry.End = BitConverter.ToUInt32(fatbFrame.FrameData, start + 0x4);
                fatbTable[i] = entry;
            }

            // For now, assume FNTB is always empty.
            
            NARC narc = new NARC();
            for (int i = 0; i < numEntries; i++)
            {
                // The sum is widened to ulong so Start + Size cannot wrap; a Size of 0 (End below
                // Start) yields an empty file.
                if ((ulong)fatbTable[i].Start + fatbTable[i].Size > (ulong)imgFrame.FrameData.Length)
                {
                    throw new InvalidDataException("A FATB entry lies outside of the image frame.");
                }
                byte[] rawData = new byte[fatbTable[i].Size];
                for (int j = 0; j < fatbTable[i].Size; j++)
                {
                    rawData[j] = imgFrame.FrameData[fatbTable[i].Start + j];
                }

                narc.AddFileEntry(new NARCFileEntry() { Data = rawData, Filename = String.Empty });
            }

            return narc;
        }

    }
}
