/*
 * Defines plain record classes whose public fields hold one entry each of a course data layout,
 * plus helper classes that expose some of the same values as attributed properties for a property
 * grid. The record classes store positions, rotations and counts as numbers, and keep opaque
 * settings as raw byte arrays. NKMObject bridges the two forms: its SetObjectID and SetSetting
 * methods take the record's byte arrays, and its ObjectID and Setting properties read them as
 * big-endian hex numbers and write them back through stringtobyte. Those byte arrays must be set
 * before any of the matching properties is read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// Static, so one slot is shared by every nkm form instance; it starts as null.
        /// </summary>
        public static object item = null;

        #region File Format Definitions

        //Object A records
        [Serializable]
        public class OBJi
        {
            /// <summary>
            /// One placed object: translation, rotation and scale as three floats each, in X, Y, Z
            /// order. OBJi is the only record here marked Serializable, so it alone can go through
            /// a formatter that requires that attribute.
            /// </summary>
            public float TransX, TransY, TransZ, RotX, RotY, RotZ, ScaleX, ScaleY, ScaleZ;
            /// <summary>
            /// Kept as raw bytes; NKMObject reads the first byte as the most significant when
            /// turning this into a number.
            /// </summary>
            public byte[] ObjectID;
            public short RouteID;
            /// <summary>
            /// The four setting blocks stay as byte arrays; their lengths are not fixed by this
            /// class, but NKMObject's uint properties only fit values of at most four bytes.
            /// </summary>
            public byte[] Setting1;
            public byte[] Setting2;
            public byte[] Setting3;
            public byte[] Setting4;
            /// <summary>
            /// Maps to NKMObject.Setting5, shown in the grid as "Show in Time Trails".
            /// </summary>
            public bool TT;
        }

        //Route records
        public class PATh
        {
            /// <summary>
            /// A byte, so route indices here range from 0 to 255.
            /// </summary>
            public byte Index;
            public bool Loop;
            /// <summary>
            /// Point count as a 16-bit signed value, the same type PATHObject.NrPoints exposes.
            /// </summary>
            public short NrPoit;
        }

        //Route point records
        public class POIt
        {
            /// <summary>
            /// Position of one route point; Duration is the only field that PATHObject's helper
            /// counterpart POITObject also surfaces.
            /// </summary>
            public float X, Y, Z;
            public short Nr;
            public short Duration;
            public byte[] Setting1;
        }

        //Start Point records
        public class KTPs
        {
            /// <summary>
            /// Start point: position then rotation as six floats, with an opaque padding block
            /// before the 16-bit index.
            /// </summary>
            public float TransX, TransY, TransZ, RotateX, RotateY, RotateZ;
            public byte[] Padding;
            public short Index;
        }

        //Item Point records
        public class KTPj
        {
            /// <summary>
            /// Unlike the other KTP records, Index here is a 32-bit int, and two 16-bit links sit
            /// between the rotation and the index.
            /// </summary>
            public float TransX, TransY, TransZ, RotateX, RotateY, RotateZ;
            public short EnemyPositionID, ItemPositionID;
            public int Index;
        }

        //Battle Respawn
        public class KTP2
        {
            /// <summary>
            /// Same field layout as KTPs, KTPc and KTPm, so code handling one of these four can
            /// mirror the others.
            /// </summary>
            public float TransX, TransY, TransZ, RotateX, RotateY, RotateZ;
            public byte[] Padding;
            public short Index;
        }

        //Kart cannon spawn position
        public class KTPc
        {
            /// <summary>
            /// KTPCObject's Settings property shows a ushort where this record keeps a Padding byte
            /// array.
            /// </summary>
            public float TransX, TransY, TransZ, RotateX, RotateY, RotateZ;
            public byte[] Padding;
            public short Index;
        }

        //Battle Respawn position
        public class KTPm
        {
            /// <summary>
            /// Identical in shape to KTP2; only the class name tells the two sections apart.
            /// </summary>
            public float TransX, TransY, TransZ, RotateX, RotateY, RotateZ;
            public byte[] Padding;
            public short Index;
        }

        //Check point records
        public class CPOi
        {
            /// <summary>
            /// Two 2D corner points plus a stored Sin and Cos pair; both trig values are kept as
            /// fields rather than derived here.
            /// </summary>
            public float X1, Y1, X2, Y2, Sin, Cos;
            public byte[] Setting1;
            public byte[] SData;
            /// <summary>
            /// Two 16-bit links per checkpoint.
            /// </summary>
            public short KeyPoint, RespawnID;
        }

        //Check Path records
        public class CPAt
        {
            /// <summary>
            /// Start and Length are 16-bit; the six link fields are sbyte, so each holds -128 to
            /// 127, which leaves room for -1 as a value.
            /// </summary>
            public short Start, Length;
            public sbyte GoesTo1, GoesTo2, GoesTo3, ComesFrom1, ComesFrom2, ComesFrom3;
            public short SectionOrder;
        }

        //Item Point records
        public class IPOi
        {
            /// <summary>
            /// Item point position with two opaque setting blocks.
            /// </summary>
            public float X, Y, Z;
            public byte[] Setting1;
            public byte[] Setting2;
        }

        //Item Path records
        public class IPAt
        {
            /// <summary>
            /// Same link layout as CPAt and EPAt, but the trailing field is a plain short named
            /// Setting1.
            /// </summary>
            public short Start, Length;
            public sbyte GoesTo1, GoesTo2, GoesTo3, ComesFrom1, ComesFrom2, ComesFrom3;
            public short Setting1;
        }

        //Enemy Point records
        public class EPOi
        {
            /// <summary>
            /// Enemy point: position plus a PointSize float and two opaque blocks; MEPo has the
            /// same layout.
            /// </summary>
            public float X, Y, Z, PointSize;
            public byte[] Setting1;
            public byte[] Setting2;
        }

        //Enemy Path records
        public class EPAt
        {
            /// <summary>
            /// Same shape as IPAt.
            /// </summary>
            public short Start, Length;
            public sbyte GoesTo1, GoesTo2, GoesTo3, ComesFrom1, ComesFrom2, ComesFrom3;
            public short Setting1;
        }

        //Battle Checkpoint records
        public class MEPo
        {
            /// <summary>
            /// Identical in shape to EPOi.
            /// </summary>
            public float X, Y, Z, PointSize;
            public byte[] Setting1;
            public byte[] Setting2;
        }

        //Battle Grand record
        public class MEPa
        {
            /// <summary>
            /// Every field is an opaque byte array; no numeric field is parsed for this record.
            /// </summary>
            public byte[] Setting1, Setting2, Setting3, Setting4, Setting5;
        }

        //Area records
        public class AREa
        {
            /// <summary>
            /// Three translation floats and three float settings, followed by eleven opaque byte
            /// blocks.
            /// </summary>
            public float TransX, TransY, TransZ, Setting1, Setting2, Setting3;
            public byte[] Setting4, Setting5, Setting6, Setting7, Setting8, Setting9, Setting10, Setting11, Setting12, Setting13, Setting14;
            /// <summary>
            /// Signed byte, so this camera link is limited to -128 to 127.
            /// </summary>
            public sbyte LinkedCame;
            public byte[] Setting15;
        }

        //Camera records
        public class CAMe
        {
            /// <summary>
            /// Three 3D points held as separate floats, with the first point followed by three
            /// floats named Zero.
            /// </summary>
            public float X1;
            public float Y1;
            public float Z1;
            public float Zero1, Zero2, Zero3;
            public float X2;
            public float Y2;
            public float Z2;
            public float X3;
            public float Y3;
            public float Z3;
            public byte[] Setting1, Setting2, Setting3, Setting4;
            /// <summary>
            /// LinkedRoute, RouteSpeed, NextCame and ViewPointSpeed are all 16-bit signed values.
            /// </summary>
            public short LinkedRoute;
            public short RouteSpeed, NextCame, ViewPointSpeed;
            public byte[] Setting5;
            /// <summary>
            /// The only field of a non-primitive type in these records; it holds a duration rather
            /// than raw bytes.
            /// </summary>
            public TimeSpan AnimLength;
        }
        #endregion

        #region Other Class Helpers

        //Object A record helper
        public class NKMObject
        {
            /// <summary>
            /// Raw byte blocks behind ObjectID and Setting1-4; each is null until its Set method
            /// runs, and reading the matching property before that makes BitConverter.ToString
            /// throw ArgumentNullException.
            /// </summary>
            private byte[] objectID;
            private byte[] s1;
            private byte[] s2;
            private byte[] s3;
            private byte[] s4;

            /// <summary>
            /// Stores the caller's array reference, so later changes to that array show through
            /// ObjectID, and the reverse is not true once the setter replaces the field.
            /// </summary>
            public void SetObjectID(byte[] bytes)
            {
                objectID = bytes;
            }

            public void SetSetting1(byte[] bytes)
            {
                s1 = bytes;
            }

            public void SetSetting2(byte[] bytes)
            {
                s2 = bytes;
            }

            public void SetSetting3(byte[] bytes)
            {
                s3 = bytes;
            }

            public void SetSetting4(byte[] bytes)
            {
                s4 = bytes;
            }

            /// <summary>
            /// Backs RouteID and Setting5; unlike the byte fields, these need no conversion.
            /// </summary>
            private short route;
            private bool showInTT;

            float x, y, z;

            /// <summary>
            /// Category groups the grid rows, and DisplayName lets X, Y and Z repeat across the
            /// Position, Rotation and Scale groups.
            /// </summary>
            [Category("Position"),
             DefaultValue(0),
             DisplayName("X"),
             Description("The X position.")]
            public float X { get { return x; } set { x = value; } }

            [Category("Position"),
             DefaultValue(0),
            Description("The Y position."),
            DisplayName("Y")]
            public float Y { get { return y; } set { y = value; } }

            [Category("Position"),
             DefaultValue(0),
             Description("The Z position."),
            DisplayName("Z")]
            public float Z { get { return z; } set { z = value; } }

            float xrot, yrot, zrot;

            /// <summary>
            /// Rotation rows open RotationSelector as their drop-down editor instead of plain text
            /// entry.
            /// </summary>
            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("X"),
            Description("Rotation around the X angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Xrot { get { return xrot; } set { xrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("Rotation around the Y angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Yrot { get { return yrot; } set { yrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("Rotation around the Z angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Zrot { get { return zrot; } set { zrot = value; } }

            float xsca, ysca, zsca;

            [Category("Scale"),
            DefaultValue(0),
            DisplayName("X"),
            Description("The X scale.")]
            public float Xsca { get { return xsca; } set { xsca = value; } }

            [Category("Scale"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("The Y scale.")]
            public float Ysca { get { return ysca; } set { ysca = value; } }

            [Category("Scale"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("The Z scale.")]
            public float Zsca { get { return zsca; } set { zsca = value; } }

            /// <summary>
            /// The getter joins the bytes as hex and parses them, so {0x01, 0x2A} becomes "01-2A",
            /// then "012A", then 298. The setter formats 298 as "012a" for stringtobyte. An empty
            /// array gives an empty string and a FormatException; more than two significant bytes
            /// overflow ushort.
            /// </summary>
            [Category("Object Properties"),
            DefaultValueAttribute(0x000),
            TypeConverter(typeof(UInt16HexTypeConverter)),
            Editor(typeof(NKMObjectEditor), typeof(UITypeEditor)),
            DisplayName("Object ID"),
            Description("The object ID.")]
            public ushort ObjectID { get { return ushort.Parse(BitConverter.ToString(objectID).Replace("-", string.Empty), NumberStyles.HexNumber); } set { objectID = stringtobyte(string.Format("{0:x4}", value)); } }

            [Category("Object Properties"),
            DefaultValueAttribute(0),
            DisplayName("Route ID"),
            Description("The route ID.")]
            public short RouteID { get { return route; } set { route = value; } }

            /// <summary>
            /// Same hex round trip as ObjectID but eight digits: {0x00, 0x00, 0x01, 0x00} reads as
            /// "00000100", which is 256, and 256 is written back as "00000100". The
            /// UInt32HexTypeConverter controls how the value shows in the grid.
            /// </summary>
            [Category("Object Properties"),
            DefaultValueAttribute(0x00000000),
            TypeConverter(typeof(UInt32HexTypeConverter)),
            DisplayName("Setting 1"),
            Description("Setting 1. Unknown what it means.")]
            public uint Setting1 { get { return uint.Parse(BitConverter.ToString(s1).Replace("-", string.Empty), NumberStyles.HexNumber); } set { s1 = stringtobyte(string.Format("{0:x8}", value)); } }

            [Category("Object Properties"),
            DefaultValueAttribute(0x00000000),
            TypeConverter(typeof(UInt32HexTypeConverter)),
            DisplayName("Setting 2"),
            Description("Setting 1. Unknown what it means.")]
            public uint Setting2 { get { return uint.Parse(BitConverter.ToString(s2).Replace("-", string.Empty), NumberStyles.HexNumber); } set { s2 = stringtobyte(string.Format("{0:x8}", value)); } }

            [Category("Object Properties"),
            DefaultValueAttribute(0x00000000),
            TypeConverter(typeof(UInt32HexTypeConverter)),
            DisplayName("Setting 3"),
            Description("Setting 1. Unknown what it means.")]
            public uint Setting3 { get { return uint.Parse(BitConverter.ToString(s3).Replace("-", string.Empty), NumberStyles.HexNumber); } set { s3 = stringtobyte(string.Format("{0:x8}", value)); } }

            [Category("Object Properties"),
            DefaultValueAttribute(0x00000000),
            TypeConverter(typeof(UInt32HexTypeConverter)),
            DisplayName("Setting 4"),
            Description("Setting 1. Unknown what it means.")]
            public uint Setting4 { get { return uint.Parse(BitConverter.ToString(s4).Replace("-", string.Empty), NumberStyles.HexNumber); } set { s4 = stringtobyte(string.Format("{0:x8}", value)); } }

            /// <summary>
            /// Despite its name, this flag edits showInTT, the value that corresponds to OBJi.TT.
            /// </summary>
            [Category("Object Properties"),
            DefaultValueAttribute(0),
            DisplayName("Show in Time Trails"),
            Description("Select false when the object doesn't have to show up in timetrails. (e.g. itemboxes)")]
            public bool Setting5 { get { return showInTT; } set { showInTT = value; } }
        }

        //Start Point record helper
        public class KTPSObject
        {
            /// <summary>
            /// Grid view of a start point; it exposes only position, rotation and Index, and
            /// nothing from the record's Padding.
            /// </summary>
            float x, y, z;

            [Category("Position"),
            DefaultValue(0),
            DisplayName("X"),
            Description("The X position.")]
            public float X { get { return x; } set { x = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("The Y position.")]
            public float Y { get { return y; } set { y = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("The Z position.")]
            public float Z { get { return z; } set { z = value; } }

            float xrot, yrot, zrot;

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("X"),
            Description("Rotation around the X angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Xrot { get { return xrot; } set { xrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("Rotation around the Y angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Yrot { get { return yrot; } set { yrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("Rotation around the Z angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Zrot { get { return zrot; } set { zrot = value; } }

            /// <summary>
            /// Typed Int16 to match KTPs.Index, so values run from -32768 to 32767.
            /// </summary>
            Int16 index;

            [Category("Settings"),
            DefaultValue(-1),
            DisplayName("Index"),
            Description("The index of the object.")]
            public Int16 Index { get { return index; } set { index = value; } }
        }

        //Item Point record helper
        public class KTPJObject
        {
            /// <summary>
            /// Grid view of a KTPj entry, adding the two 16-bit point links.
            /// </summary>
            float x, y, z;

            [Category("Position"),
            DefaultValue(0),
            DisplayName("X"),
            Description("The X position.")]
            public float X { get { return x; } set { x = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("The Y position.")]
            public float Y { get { return y; } set { y = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("The Z position.")]
            public float Z { get { return z; } set { z = value; } }

            float xrot, yrot, zrot;

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("X"),
            Description("Rotation around the X angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Xrot { get { return xrot; } set { xrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("Rotation around the Y angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Yrot { get { return yrot; } set { yrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("Rotation around the Z angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Zrot { get { return zrot; } set { zrot = value; } }

            /// <summary>
            /// Back the two link properties; each is 16-bit, matching KTPj's EnemyPositionID and
            /// ItemPositionID.
            /// </summary>
            Int16 enemyIndex;
            Int16 itemIndex;

            /// <summary>
            /// An int, unlike the Int16 index in the other helpers, matching KTPj.Index.
            /// </summary>
            int index;

            [Category("Settings"),
            DefaultValue(-1),
            DisplayName("Enemey Point ID"),
            Description("The index of the Enemey Point.")]
            public Int16 EnemeyIndex { get { return enemyIndex; } set { enemyIndex = value; } }

            [Category("Settings"),
            DefaultValue(-1),
            DisplayName("Item Point ID"),
            Description("The index of the Item Point.")]
            public Int16 ItemIndex { get { return itemIndex; } set { itemIndex = value; } }

            [Category("Settings"),
            DefaultValue(-1),
            DisplayName("Index"),
            Description("The index of the object.")]
            public int Index { get { return index; } set { index = value; } }
        }

        //Kart KTP record helper
        public class KTPCObject
        {
            /// <summary>
            /// Grid view of a cannon spawn position, with an extra hex-shown Settings field.
            /// </summary>
            float x, y, z;

            [Category("Position"),
            DefaultValue(0),
            DisplayName("X"),
            Description("The X position.")]
            public float X { get { return x; } set { x = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("The Y position.")]
            public float Y { get { return y; } set { y = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("The Z position.")]
            public float Z { get { return z; } set { z = value; } }

            float xrot, yrot, zrot;

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("X"),
            Description("Rotation around the X angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Xrot { get { return xrot; } set { xrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("Rotation around the Y angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Yrot { get { return yrot; } set { yrot = value; } }

            [Category("Rotation"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("Rotation around the Z angle."),
            Editor(typeof(RotationSelector), typeof(UITypeEditor))]
            public float Zrot { get { return zrot; } set { zrot = value; } }

            /// <summary>
            /// Shown in hex through UInt16HexTypeConverter; the description marks 0xFFFF as a
            /// cannon in a straight line.
            /// </summary>
            ushort settings;

            [Category("Settings"),
            DefaultValue(-1),
            TypeConverter(typeof(UInt16HexTypeConverter)),
            DisplayName("Cannon Settings"),
            Description("Some unknown settings. 0xFFFF is a cannon in a straight line.")]
            public ushort Settings { get { return settings; } set { settings = value; } }

            Int16 index;

            [Category("Settings"),
            DefaultValue(-1),
            DisplayName("Index"),
            Description("The index of the object.")]
            public Int16 Index { get { return index; } set { index = value; } }
        }

        //Path record helper
        public class PATHObject
        {
            /// <summary>
            /// Grid view of a PATh record: index, loop flag and point count, in the same types as
            /// that record.
            /// </summary>
            byte index;

            [Category("Settings"),
            DefaultValue(0),
            DisplayName("Index"),
            Description("The Index of the Path.")]
            public byte Index { get { return index; } set { index = value; } }

            /// <summary>
            /// The description advises true for looping movers and false for routes used by cameras
            /// or by objects that do not loop.
            /// </summary>
            bool loop;

            [Category("Settings"),
            DefaultValue(0),
            DisplayName("Loop"),
            Description("Select true if the Route is a loop (e.g. Balloon, car, moving chomp, etc). Select false if the Route is used for a camera or for another kind of object. (e.g: goomba, crab, fireball, etc.).")]
            public bool Loop { get { return loop; } set { loop = value; } }

            /// <summary>
            /// Int16 to match PATh.NrPoit.
            /// </summary>
            Int16 nrp;

            [Category("Settings"),
            DefaultValue(0),
            DisplayName("Nr of Points"),
            Description("The number of points in the route.")]
            public Int16 NrPoints { get { return nrp; } set { nrp = value; } }
        }

        //Path Point record helper
        public partial class POITObject
        {
            /// <summary>
            /// Declared partial, so its members may be split across declarations; this part holds
            /// the position and Duration.
            /// </summary>
            float x, y, z;

            [Category("Position"),
            DefaultValue(0),
            DisplayName("X"),
            Description("The X position.")]
            public float X { get { return x; } set { x = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Y"),
            Description("The Y position.")]
            public float Y { get { return y; } set { y = value; } }

            [Category("Position"),
            DefaultValue(0),
            DisplayName("Z"),
            Description("The Z position.")]
            public float Z { get { return z; } set { z = value; } }
            
            /// <summary>
            /// Only duration has a grid property here; setting1 is a UInt32 and setting2 an Int16.
            /// </summary>
            Int16 duration;
            UInt32 setting1;
            Int16 setting2;

            /// <summary>
            /// Int16 to match POIt.Duration; the description notes that not every point needs it.
            /// </summary>
            [Category("Settings"),
            DefaultValue(0),
            DisplayName("Duration"),
            Description("Point duration (Not allways needed)")]
            public Int16 Duration { get { return duration; } set { duration = value; } }
        }
        #endregion
    }
}
