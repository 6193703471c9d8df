// Replacement of the PluginInterface library: the Nitro 2D file models (palette, graphic, screen, cells, animation).
using System.Drawing;
using System.Windows.Forms;

namespace PluginInterface
{
    /// <summary>Palette file (RLCN) with its PLTT section.</summary>
    public class NCLR
    {
        public TTLP pltt;
    }
    public class TTLP
    {
        public ColorDepth profundidad;
        /// <summary>The word after the depth, kept so the palette can be written back unchanged.</summary>
        public uint unknown1;
        public NTFP[] paletas;
    }
    /// <summary>One palette: 16 colours at 4 bits per pixel, 256 at 8.</summary>
    public class NTFP
    {
        public Color[] colores;
    }

    /// <summary>Tile graphic (RGCN) with its CHAR section.</summary>
    public class NCGR
    {
        public RAHC rahc;
    }
    public class RAHC
    {
        public ushort nTilesY;
        public ushort nTilesX;
        public ColorDepth depth;
        /// <summary>Mapping word of the CHAR section, written back as read.</summary>
        public uint unknown1;
        /// <summary>0 for tiled data, 1 for a linear (scanned) picture.</summary>
        public uint tiledFlag;
        public Tiles tileData;
    }
    /// <summary>Tiles as 64 palette indices each (one byte a pixel, rows of 8), with the palette number of each tile.</summary>
    public class Tiles
    {
        public byte[][] tiles;
        public byte[] nPaleta;
    }

    /// <summary>Screen map (RCSN) with its SCRN section.</summary>
    public class NSCR
    {
        public NRCS section;
    }
    public class NRCS
    {
        /// <summary>Size in pixels.</summary>
        public ushort width;
        public ushort height;
        /// <summary>One entry a tile: bits 0-9 tile number, 10 horizontal flip, 11 vertical flip, 12-15 palette.</summary>
        public ushort[] mapData;
    }

    /// <summary>Cell file (RECN) with its CEBK section.</summary>
    public class NCER
    {
        public CEBK cebk;
    }
    public class CEBK
    {
        public ushort nBanks;
        /// <summary>1 when every bank carries a bounding rectangle.</summary>
        public ushort tBank;
        /// <summary>Tile addressing boundary: a tile number counts 32 &lt;&lt; block_size bytes.</summary>
        public uint block_size;
        public Bank[] banks;
    }
    /// <summary>One cell: a group of OAM objects drawn around the cell origin.</summary>
    public class Bank
    {
        public ushort nCeldas;
        public OAM[] cells;
    }
    public class OAM
    {
        public short yOffset;
        public short xOffset;
        public byte shape;
        public byte size;
        public ushort width;
        public ushort height;
        public bool xFlip;
        public bool yFlip;
        public ushort tileOffset;
        public byte nPalette;
    }

    /// <summary>Animation file (RNAN) with its ABNK section.</summary>
    public class NANR
    {
        public ABNK abnk;
    }
    public class ABNK
    {
        public ushort nBanks;
        public Animation[] anis;
    }
    /// <summary>One animation sequence: frames showing cells for a number of 60ths of a second.</summary>
    public class Animation
    {
        public ushort nFrames;
        public Frame[] frames;
    }
    public class Frame
    {
        public ushort nCell;
        public ushort duration;
    }
}
