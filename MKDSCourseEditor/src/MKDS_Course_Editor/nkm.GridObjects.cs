/*
 * Defines the editable models for course objects shown by the editor form. Each nested class keeps
 * its values behind get/set properties, and the System.ComponentModel attributes on those
 * properties give a property grid the category, label, description and default to show. Unsigned
 * settings also get a hex type converter. Most classes only store and return values, so any value
 * in a field's type range is accepted. CPOIObject differs: its Sin and Cos are read-only
 * properties, filled by SetSin/SetCos or derived by CalculateSinCos from the two stored 2D points,
 * so CalculateSinCos must run again after those points change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using OpenTK;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        public partial class POITObject
        {
            /// <summary>
            /// Unknown 1 reads and writes the setting1 field directly, and UInt32HexTypeConverter
            /// makes the grid show it in hexadecimal and parse typed hex text back into a uint.
            /// </summary>
            [DefaultValue(0)]
            [Description("")]
            [Category("Settings")]
            [DisplayName("Unknown 1")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown1 { get => setting1; set => setting1 = value; }
            
            /// <summary>
            /// Nr passes straight through to setting2 with no range check, so any short from -32768
            /// to 32767 is stored as typed.
            /// </summary>
            [Description("The index in the route.")]
            [Category("Settings")]
            [DefaultValue(0)]
            [DisplayName("Nr")]
            public short Nr { get => setting2; set => setting2 = value; }
        }

        /// <summary>
        /// Holds three 3D positions plus camera settings, each a plain pass-through to its own
        /// backing field. Every position reuses the labels X, Y and Z, so only the Category
        /// (Position 1, 2 or 3) tells the three apart in the grid.
        /// </summary>
        public class CAMEObject
        {
            private float x1;
            [DisplayName("X")]
            [Description("The X position.")]
            [DefaultValue(0)]
            [Category("Position 1")]
            public float X1 { get => x1; set => x1 = value; }

            private float y1;
            [DisplayName("Y")]
            [Description("The Y position.")]
            [Category("Position 1")]
            [DefaultValue(0)]
            public float Y1 { get => y1; set => y1 = value; }

            private float z1;
            [Category("Position 1")]
            [DisplayName("Z")]
            [Description("The Z position.")]
            [DefaultValue(0)]
            public float Z1 { get => z1; set => z1 = value; }

            private float x2;
            [Category("Position 2")]
            [Description("The X position.")]
            [DefaultValue(0)]
            [DisplayName("X")]
            public float X2 { get => x2; set => x2 = value; }

            private float y2;
            [Category("Position 2")]
            [Description("The Y position.")]
            [DefaultValue(0)]
            [DisplayName("Y")]
            public float Y2 { get => y2; set => y2 = value; }

            private float z2;
            [DefaultValue(0)]
            [Category("Position 2")]
            [Description("The Z position.")]
            [DisplayName("Z")]
            public float Z2 { get => z2; set => z2 = value; }

            private float x3;
            [Category("Position 3")]
            [DisplayName("X")]
            [Description("The X position.")]
            [DefaultValue(0)]
            public float X3 { get => x3; set => x3 = value; }

            private float y3;
            [Category("Position 3")]
            [Description("The Y position.")]
            [DefaultValue(0)]
            [DisplayName("Y")]
            public float Y3 { get => y3; set => y3 = value; }

            private float z3;
            [Description("The Z position.")]
            [DefaultValue(0)]
            [DisplayName("Z")]
            [Category("Position 3")]
            public float Z3 { get => z3; set => z3 = value; }

            /// <summary>
            /// The four Unknown values use UInt32HexTypeConverter, so the grid displays and accepts
            /// them as hexadecimal while they are stored as plain uint.
            /// </summary>
            private uint unknown1;
            [DisplayName("Unknown 1")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [Category("Settings")]
            public uint Unknown1 { get => unknown1; set => unknown1 = value; }

            private uint unknown2;
            [DisplayName("Unknown 2")]
            [DefaultValue(0)]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [Category("Settings")]
            public uint Unknown2 { get => unknown2; set => unknown2 = value; }

            private uint unknown3;
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [Description("")]
            [DisplayName("Unknown 3")]
            [Category("Settings")]
            public uint Unknown3 { get => unknown3; set => unknown3 = value; }

            private uint unknown4;
            [Description("")]
            [Category("Settings")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [DisplayName("Unknown 4")]
            public uint Unknown4 { get => unknown4; set => unknown4 = value; }

            /// <summary>
            /// LinkedRoute and RouteSpeed are shorts stored unchecked, so negative values are kept
            /// as entered.
            /// </summary>
            private short linkedRoute;
            [DefaultValue(0)]
            [Description("The linked route.")]
            [Category("Settings")]
            [DisplayName("Linked Route")]
            public short LinkedRoute { get => linkedRoute; set => linkedRoute = value; }

            private short routeSpeed;
            [DisplayName("Route Speed")]
            [Category("Settings")]
            [DefaultValue(0)]
            [Description("The speed of the linked route.")]
            public short RouteSpeed { get => routeSpeed; set => routeSpeed = value; }

            private short viewPointSpeed;
            [Category("Settings")]
            [DisplayName("View Point Change Speed")]
            [Description("")]
            [DefaultValue(0)]
            public short ViewPointSpeed { get => viewPointSpeed; set => viewPointSpeed = value; }

            /// <summary>
            /// AnimLength is a TimeSpan, so the grid edits it through TimeSpan's own text form
            /// rather than as a plain number.
            /// </summary>
            private TimeSpan animLength;
            [Description("")]
            [Category("Settings")]
            [DefaultValue(0)]
            [DisplayName("Animation Length")]
            public TimeSpan AnimLength { get => animLength; set => animLength = value; }

            /// <summary>
            /// Shown as Next Came; holds the following camera's index as a short with no range
            /// check.
            /// </summary>
            private short next;
            [Category("Settings")]
            [Description("The next camera.")]
            [DefaultValue(0)]
            [DisplayName("Next Came")]
            public short Next { get => next; set => next = value; }

            /// <summary>
            /// Unknown5 is 16 bits wide, so it takes the UInt16 hex converter instead of the UInt32
            /// one used by the other unknowns.
            /// </summary>
            private ushort unknown5;
            [Category("Settings")]
            [TypeConverter(typeof(UInt16HexTypeConverter))]
            [DefaultValue(0)]
            [DisplayName("Unknown 5")]
            [Description("")]
            public ushort Unknown5 { get => unknown5; set => unknown5 = value; }
        }

        /// <summary>
        /// Holds two 2D points plus settings. The direction from point 1 to point 2 is what
        /// CalculateSinCos turns into the read-only Sin and Cos values.
        /// </summary>
        public class CPOIObject
        {
            /// <summary>
            /// Each point stores only X and Y, so the angle below is worked out in the plane from
            /// these four values alone.
            /// </summary>
            private float x1;
            [Category("Position 1")]
            [Description("The X position.")]
            [DefaultValue(0)]
            [DisplayName("X")]
            public float X1 { get => x1; set => x1 = value; }

            private float y1;
            [DefaultValue(0)]
            [Category("Position 1")]
            [Description("The Y position.")]
            [DisplayName("Y")]
            public float Y1 { get => y1; set => y1 = value; }

            private float x2;
            [Category("Position 2")]
            [Description("The X position.")]
            [DefaultValue(0)]
            [DisplayName("X")]
            public float X2 { get => x2; set => x2 = value; }

            private float y2;
            [DisplayName("Y")]
            [Category("Position 2")]
            [Description("The Y position.")]
            [DefaultValue(0)]
            public float Y2 { get => y2; set => y2 = value; }

            private uint unknown1;
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [DisplayName("Unknown 1")]
            [Description("")]
            [Category("Settings")]
            public uint Unknown1 { get => unknown1; set => unknown1 = value; }

            /// <summary>
            /// Starts at -1, so an object whose sine was never set or calculated shows -1 rather
            /// than 0.
            /// </summary>
            private float sin = -1;
            /// <summary>
            /// Sin has no setter, so this is the only way besides CalculateSinCos to change the
            /// stored sine; the value is stored without comparing it to the points.
            /// </summary>
            public void SetSin(float value)
            {
                sin = value;
            }
            /// <summary>
            /// With only a getter, Sin is shown read-only in the grid.
            /// </summary>
            [DisplayName("Sin")]
            [Description("The Sin of the normal of the checkpoint vector.")]
            [Category("Vector")]
            [DefaultValue(0)]
            public float Sin {
                get {
                    return sin;
                }
            }

            /// <summary>
            /// Starts at -1 like sin. That is also the value CalculateSinCos yields for an angle of
            /// 0, for example when both points are equal, so -1 alone does not show whether a
            /// calculation ran.
            /// </summary>
            private float cos = -1;
            public void SetCos(float value)
            {
                cos = value;
            }
            /// <summary>
            /// Read-only in the grid for the same reason as Sin; it changes only through SetCos or
            /// CalculateSinCos.
            /// </summary>
            [DefaultValue(0)]
            [Category("Vector")]
            [Description("The Cos of the normal of the checkpoint vector.")]
            [DisplayName("Cos")]
            public float Cos
            {
                get
                {
                    return cos;
                }
            }

            /// <summary>
            /// Overwrites anything set through SetSin or SetCos with values taken from the current
            /// X1, Y1, X2 and Y2. The two values only match the points if this runs after the
            /// points are edited.
            /// </summary>
            public void CalculateSinCos()
            {
                // The angle is the direction of the vector from point 1 to point 2, in radians,
                // always in the range [0, 2π).
                double angle = AngleBetween(new Vector2(x1, y1), new Vector2(x2, y2));

                // Example: point 1 at (0,0) and point 2 at (1,1) give an angle of π/4, so sin is
                // about 0.7071 and cos about -0.7071.
                sin = (float)Math.Sin(angle);
                // Only the cosine is negated. A direction along +X (angle 0) gives sin 0 and cos
                // -1, and one along -X (angle π) gives sin about 0 and cos 1.
                cos = -(float)Math.Cos(angle);
            }

            /// <summary>
            /// Returns the direction of b seen from a. The axis-aligned cases are handled first so
            /// the division below never has a zero divisor, and the arctangent is then shifted by
            /// quadrant to cover a full turn.
            /// </summary>
            private double AngleBetween(Vector2 a, Vector2 b)
            {
                // The subtraction happens in float on the Vector2 components and is then widened
                // to double for the trigonometry.
                double deltaX = b.X - a.X;
                double deltaY = b.Y - a.Y;

                double angle = 0.0f;

                // A zero deltaX would make deltaY / deltaX divide by zero, so vertical vectors are
                // decided directly. Up gives π/2, down gives 3π/2, and two equal points give 0.
                if (deltaX == 0.0f)
                {
                    if (deltaY == 0)
                        angle = 0.0f;
                    else if (deltaY > 0)
                        angle = Math.PI / 2;
                    else
                        angle = 3 * Math.PI / 2;
                }
                else if (deltaY == 0.0f)
                {
                    // Horizontal vectors: rightward is 0 and leftward is π.
                    if (deltaX > 0)
                        angle = 0.0f;
                    else
                        angle = Math.PI;
                }
                else
                {
                    // Math.Atan only returns values in (-π/2, π/2), so the quadrant is restored
                    // here. Leftward vectors add π and right-and-down vectors add 2π. Example:
                    // delta (-1, 1) gives atan(-1) + π = 3π/4, and delta (1, -1) gives atan(-1) +
                    // 2π = 7π/4.
                    if (deltaX < 0)
                        angle = Math.Atan(deltaY / deltaX) + Math.PI;
                    else if (deltaY < 0)
                        angle = Math.Atan(deltaY / deltaX) + (2 * Math.PI);
                    else
                        angle = Math.Atan(deltaY / deltaX);
                }

                return angle;
            }

            /// <summary>
            /// SectionData is displayed in hex and stored unchanged as a 32-bit value.
            /// </summary>
            private uint sectionData;
            [DisplayName("Section Data")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [Category("Settings")]
            public uint SectionData { get => sectionData; set => sectionData = value; }

            /// <summary>
            /// KeyPoint and RespawnLink are shorts stored without any range check, so negative
            /// values are kept as entered.
            /// </summary>
            private short keyPoint;
            [DisplayName("Key Checkpoint ID")]
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            public short KeyPoint { get => keyPoint; set => keyPoint = value; }

            private short respawnLink;
            [DisplayName("Link Respawn")]
            [Description("")]
            [DefaultValue(0)]
            [Category("Settings")]
            public short RespawnLink { get => respawnLink; set => respawnLink = value; }
        }

        /// <summary>
        /// Describes a range by Start and Length, a section order, and three Goes To and three
        /// Comes From links. Every property is a plain pass-through to its field.
        /// </summary>
        public class CPATObject
        {
            private short start;
            [Category("Settings")]
            [DefaultValue(0)]
            [DisplayName("Start")]
            [Description("")]
            public short Start { get => start; set => start = value; }

            private short length;
            [DisplayName("Length")]
            [Description("")]
            [Category("Settings")]
            [DefaultValue(0)]
            public short Length { get => length; set => length = value; }

            private short sectionOrder;
            [Description("")]
            [Category("Settings")]
            [DefaultValue(0)]
            [DisplayName("Section Order")]
            public short SectionOrder { get => sectionOrder; set => sectionOrder = value; }

            /// <summary>
            /// The links are sbyte, so each holds only -128 to 127. The grid labels them 1 to 3 and
            /// separates the two groups by category.
            /// </summary>
            private sbyte gt1;
            [DefaultValue(0)]
            [Category("Goes To")]
            [Description("")]
            [DisplayName("1")]
            public sbyte GT1 { get => gt1; set => gt1 = value; }

            private sbyte gt2;
            [Category("Goes To")]
            [DefaultValue(0)]
            [DisplayName("2")]
            [Description("")]
            public sbyte GT2 { get => gt2; set => gt2 = value; }

            private sbyte gt3;
            [DefaultValue(0)]
            [Category("Goes To")]
            [DisplayName("3")]
            [Description("")]
            public sbyte GT3 { get => gt3; set => gt3 = value; }

            private sbyte cf1;
            [Category("Comes From")]
            [DefaultValue(0)]
            [DisplayName("1")]
            [Description("")]
            public sbyte CF1 { get => cf1; set => cf1 = value; }

            private sbyte cf2;
            [DisplayName("2")]
            [DefaultValue(0)]
            [Category("Comes From")]
            [Description("")]
            public sbyte CF2 { get => cf2; set => cf2 = value; }

            private sbyte cf3;
            [DisplayName("3")]
            [DefaultValue(0)]
            [Category("Comes From")]
            [Description("")]
            public sbyte CF3 { get => cf3; set => cf3 = value; }
        }

        /// <summary>
        /// Same Start, Length and link layout as CPATObject, but its third short is shown as
        /// Unknown 1 instead of Section Order.
        /// </summary>
        public class IPATObject
        {
            private short start;
            [Description("")]
            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Start")]
            public short Start { get => start; set => start = value; }

            private short length;
            [Category("Settings")]
            [Description("")]
            [DefaultValue(0)]
            [DisplayName("Length")]
            public short Length { get => length; set => length = value; }

            private short unknown1;
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 1")]
            public short Unknown1 { get => unknown1; set => unknown1 = value; }

            /// <summary>
            /// As in CPATObject, these links are signed bytes limited to -128 to 127.
            /// </summary>
            private sbyte gt1;
            [Description("")]
            [DisplayName("1")]
            [Category("Goes To")]
            [DefaultValue(0)]
            public sbyte GT1 { get => gt1; set => gt1 = value; }

            private sbyte gt2;
            [Description("")]
            [Category("Goes To")]
            [DefaultValue(0)]
            [DisplayName("2")]
            public sbyte GT2 { get => gt2; set => gt2 = value; }

            private sbyte gt3;
            [Category("Goes To")]
            [DisplayName("3")]
            [Description("")]
            [DefaultValue(0)]
            public sbyte GT3 { get => gt3; set => gt3 = value; }

            private sbyte cf1;
            [Description("")]
            [DefaultValue(0)]
            [DisplayName("1")]
            [Category("Comes From")]
            public sbyte CF1 { get => cf1; set => cf1 = value; }

            private sbyte cf2;
            [Category("Comes From")]
            [Description("")]
            [DefaultValue(0)]
            [DisplayName("2")]
            public sbyte CF2 { get => cf2; set => cf2 = value; }

            private sbyte cf3;
            [DefaultValue(0)]
            [Category("Comes From")]
            [DisplayName("3")]
            [Description("")]
            public sbyte CF3 { get => cf3; set => cf3 = value; }
        }

        /// <summary>
        /// A single 3D point with two hex-displayed settings; all properties are plain
        /// pass-throughs.
        /// </summary>
        public class IPOIObject
        {
            private float x;
            [Category("Position")]
            [DefaultValue(0)]
            [DisplayName("X")]
            [Description("The X position.")]
            public float X { get => x; set => x = value; }

            private float y;
            [Category("Position")]
            [Description("The Y position.")]
            [DisplayName("Y")]
            [DefaultValue(0)]
            public float Y { get => y; set => y = value; }

            private float z;
            [Description("The Z position.")]
            [DefaultValue(0)]
            [DisplayName("Z")]
            [Category("Position")]
            public float Z { get => z; set => z = value; }

            private uint unknown1;
            [DisplayName("Unknown 1")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            public uint Unknown1 { get => unknown1; set => unknown1 = value; }

            private uint unknown2;
            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Unknown 2")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown2 { get => unknown2; set => unknown2 = value; }
        }

        /// <summary>
        /// Same layout as IPOIObject, with an extra float PointSize setting.
        /// </summary>
        public class EPOIObject
        {
            private float x;
            [Category("Position")]
            [DefaultValue(0)]
            [DisplayName("X")]
            [Description("The X position.")]
            public float X { get => x; set => x = value; }

            private float y;
            [Category("Position")]
            [DefaultValue(0)]
            [Description("The Y position.")]
            [DisplayName("Y")]
            public float Y { get => y; set => y = value; }

            private float z;
            [DisplayName("Z")]
            [DefaultValue(0)]
            [Category("Position")]
            [Description("The Z position.")]
            public float Z { get => z; set => z = value; }

            private uint unknown1;
            [DefaultValue(0)]
            [Category("Settings")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DisplayName("Unknown 1")]
            [Description("")]
            public uint Unknown1 { get => unknown1; set => unknown1 = value; }

            private uint unknown2;
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            [DefaultValue(0)]
            [Description("")]
            [Category("Settings")]
            [DisplayName("Unknown 2")]
            public uint Unknown2 { get => unknown2; set => unknown2 = value; }

            /// <summary>
            /// PointSize accepts any float the grid can parse, including negative values and zero.
            /// </summary>
            private float pointSize;
            [Description("")]
            [Category("Settings")]
            [DefaultValue(0)]
            [DisplayName("Point Size")]
            public float PointSize { get => pointSize; set => pointSize = value; }
        }

        public partial class MEPAObject
        {
            /// <summary>
            /// These five private uint fields have no public properties, and a property grid lists
            /// only properties, so the grid does not show them.
            /// </summary>
            uint unknown1;
            uint unknown2;
            uint unknown3;
            uint unknown4;
            uint unknown5;
        }
    }
}
