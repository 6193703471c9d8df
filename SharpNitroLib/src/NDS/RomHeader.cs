/*
 * Parses the fixed 0x200-byte cartridge header into fields. The fields are read in strict order
 * because the layout is purely positional: each field's offset is the sum of the sizes before it.
 * Only Title, Gamecode, fnt_offset and fat_offset are exposed, and NDSRom uses the two offsets to
 * locate the name and allocation tables. Read creates an instance and fills it through
 * ReadInternal.
 */
using System.IO;

namespace SharpNitroLib.NDS
{
    /// <summary>
    /// The RomHeader for a NDS ROM file, containing meta-data.
    /// </summary>
	public class RomHeader
	{

        char[] makercode = new char[2];
        byte unitcode;
        byte devicetype;
        byte devicecap;
		byte[] reserved1 = new byte[9];
        byte romversion;
		byte reserved2;
        uint arm9_rom_offset;
        uint arm9_entry_address;
        uint arm9_ram_address;
        uint arm9_size;
        uint arm7_rom_offset;
        uint arm7_entry_address;
        uint arm7_ram_address;
        uint arm7_size;
        /// <summary>
        /// Start of the file name table; NDSRom reads 8-byte directory records at fnt_offset + 8 *
        /// directory index.
        /// </summary>
        public uint fnt_offset;
        uint fnt_size;
        /// <summary>
        /// Start of the allocation table of 8-byte start/end pairs, indexed by file ID.
        /// </summary>
        public uint fat_offset;
        uint fat_size;
        uint arm9_overlay_offset;
        uint arm9_overlay_size;
        uint arm7_overlay_offset;
        uint arm7_overlay_size;
		byte[] rom_control_info1 = new byte[8];
        uint icon_title_offset;
        ushort secure_area_crc;
        ushort rom_control_info2;
        uint offset_0x70;
        uint offset_0x74;
        uint offset_0x78;
        uint offset_0x7C;
        uint application_end_offset;
        uint rom_header_size;
        uint offset_0x88;
        uint offset_0x8C;
        uint offset_0x90;
        uint offset_0x94;
        uint offset_0x98;
        uint offset_0x9C;
        uint offset_0xA0;
        uint offset_0xA4;
        uint offset_0xA8;
        uint offset_0xAC;
        uint offset_0xB0;
        uint offset_0xB4;
        uint offset_0xB8;
        uint offset_0xBC;
        byte[] logo = new byte[156];
        ushort logo_crc;
        ushort header_crc;
        /// <summary>
        /// The trailing 160 bytes take the header from 0x160 up to 0x200.
        /// </summary>
        byte[] zero = new byte[160];

        /// <summary>
        /// Gets or sets the Gamecode for this ROM.
        /// </summary>
        public string Gamecode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the title of this ROM.
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Reads from the reader's current position and advances it by 0x200 bytes when the stream
        /// is long enough.
        /// </summary>
        private void ReadInternal (BinaryReader reader)
        {
            // ReadChars counts characters in the reader's encoding (UTF-8 for a BinaryReader built
            // from just a stream), so multi-byte text would shift every later field; padding
            // characters are kept because nothing trims them.
            this.Title = new string(reader.ReadChars(12));
            this.Gamecode = new string(reader.ReadChars(4));
			
			this.makercode = reader.ReadChars(2);
            this.unitcode = reader.ReadByte();
            this.devicetype = reader.ReadByte();
            this.devicecap = reader.ReadByte();
            
			// Nine reserved bytes at 0x15 to 0x1D come next, then the version at 0x1E and one more
			// reserved byte, so the ARM9 fields begin at 0x20.
			this.reserved1 = reader.ReadBytes(9);

            this.romversion = reader.ReadByte();
            this.reserved2 = reader.ReadByte();

            this.arm9_rom_offset = reader.ReadUInt32(); // 20h
            this.arm9_entry_address = reader.ReadUInt32(); // 24h
            this.arm9_ram_address = reader.ReadUInt32(); // 28h
            this.arm9_size = reader.ReadUInt32(); // 2Ch

            this.arm7_rom_offset = reader.ReadUInt32(); // 30h
            this.arm7_entry_address = reader.ReadUInt32(); // 34h
            this.arm7_ram_address = reader.ReadUInt32(); // 38h
            this.arm7_size = reader.ReadUInt32(); // 3Ch

            this.fnt_offset = reader.ReadUInt32(); // 40h
            this.fnt_size = reader.ReadUInt32(); // 44h

            this.fat_offset = reader.ReadUInt32(); // 48h
            this.fat_size = reader.ReadUInt32(); // 4Ch

            this.arm9_overlay_offset = reader.ReadUInt32(); // 50h
            this.arm9_overlay_size = reader.ReadUInt32(); // 54h

            this.arm7_overlay_offset = reader.ReadUInt32(); // 58h
            this.arm7_overlay_size = reader.ReadUInt32(); // 5Ch

			// Eight bytes at 0x60 to 0x67, which puts icon_title_offset at 0x68.
			this.rom_control_info1 = reader.ReadBytes(8);
            this.icon_title_offset = reader.ReadUInt32(); // 68h
            this.secure_area_crc = reader.ReadUInt16(); // 6Ch
            this.rom_control_info2 = reader.ReadUInt16(); // 6Eh
            
            // application_end_offset lands at 0x80 and rom_header_size at 0x84.
            this.offset_0x70 = reader.ReadUInt32();
            this.offset_0x74 = reader.ReadUInt32();
            this.offset_0x78 = reader.ReadUInt32();
            this.offset_0x7C = reader.ReadUInt32();
            this.application_end_offset = reader.ReadUInt32();
            this.rom_header_size = reader.ReadUInt32();
            // Fourteen uints cover 0x88 through 0xBF, so the logo starts at 0xC0.
            this.offset_0x88 = reader.ReadUInt32();
            this.offset_0x8C = reader.ReadUInt32();
            this.offset_0x90 = reader.ReadUInt32();
            this.offset_0x94 = reader.ReadUInt32();
            this.offset_0x98 = reader.ReadUInt32();
            this.offset_0x9C = reader.ReadUInt32();
            this.offset_0xA0 = reader.ReadUInt32();
            this.offset_0xA4 = reader.ReadUInt32();
            this.offset_0xA8 = reader.ReadUInt32();
            this.offset_0xAC = reader.ReadUInt32();
            this.offset_0xB0 = reader.ReadUInt32();
            this.offset_0xB4 = reader.ReadUInt32();
            this.offset_0xB8 = reader.ReadUInt32();
            this.offset_0xBC = reader.ReadUInt32();

            // The logo's 156 bytes (0x9C) run from 0xC0 to 0x15B; the two CRCs follow at 0x15C and
            // 0x15E.
            this.logo = reader.ReadBytes(156); // C0h
            this.logo_crc = reader.ReadUInt16(); // 15C
            this.header_crc = reader.ReadUInt16(); // 15E

            // ReadBytes returns fewer bytes at end of stream instead of throwing, unlike the
            // ReadUInt32 calls above, which throw EndOfStreamException on a truncated header.
            this.zero = reader.ReadBytes(160);
        }

        /// <summary>
        /// Initialize a new instance of the RomHeader class from the given ROM stream,
        /// creating an object-model representation of a NDS ROM header.
        /// </summary>
        public static RomHeader Read (BinaryReader reader)
        {
            RomHeader romHeader = new RomHeader();
            romHeader.ReadInternal(reader);
            return romHeader;
        }
    }
}
