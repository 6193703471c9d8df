/*
 * Describes an in-memory layout for a sectioned file and the helpers that let a property grid show
 * and edit its entries. The file holds a header with section offsets, and one struct for each
 * section, each carrying an ID, an item count and a typed item list. The hex type converters are
 * attached to properties by attribute. The grid calls CanConvertTo and ConvertTo to draw a value,
 * and ConvertFrom to parse what the user typed back into the property's type. The two UITypeEditor
 * classes replace plain text entry with a modal dialog or a drop-down angle picker, and the MEPA
 * and AREA wrappers expose entry fields by category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    public partial class nkm : Form
    {
        /// <summary>
        /// Root container for one loaded file: Header carries the section offset table, and each
        /// remaining field holds one section, named after its section ID, in the same order as the
        /// ItemType enum members.
        /// </summary>
        public struct nkmFile { public header Header; public obji OBJI; public path PATH; public poit POIT; public stag STAG; public ktps KTPS; public ktpj KTPJ; public ktp2 KTP2; public ktpc KTPC; public ktpm KTPM; public cpoi CPOI; public cpat CPAT; public ipoi IPOI; public ipat IPAT; public epoi EPOI; public epat EPAT; public mepo MEPO; public mepa MEPA; public area AREA; public came CAME;
            /// <summary>
            /// Typical section shape: ID holds the section tag, NrItem the declared entry count,
            /// and Items the parsed entries of that section's item type.
            /// </summary>
            public struct obji { public string ID; public int NrItem; public List<OBJi> Items; }
            public struct path { public string ID; public int NrItem; public List<PATh> Items; }
            public struct poit { public string ID; public int NrItem; public List<POIt> Items; }
            /// <summary>
            /// STAG differs from the other sections: its count and lap fields are 16-bit, and its
            /// remaining contents are kept as a raw byte array, not as a typed item list.
            /// </summary>
            public struct stag { public string ID; public Int16 NrItem; public Int16 nrLap; public byte[] data; }
            public struct ktps { public string ID; public int NrItem; public List<KTPs> Items; }
            public struct ktpj { public string ID; public int NrItem; public List<KTPj> Items; }
            public struct ktp2 { public string ID; public int NrItem; public List<KTP2> Items; }
            public struct ktpc { public string ID; public int NrItem; public List<KTPc> Items; }
            public struct ktpm { public string ID; public int NrItem; public List<KTPm> Items; }
            public struct cpoi { public string ID; public int NrItem; public List<CPOi> Items; }
            public struct cpat { public string ID; public int NrItem; public List<CPAt> Items; }
            public struct ipoi { public string ID; public int NrItem; public List<IPOi> Items; }
            public struct ipat { public string ID; public int NrItem; public List<IPAt> Items; }
            public struct epoi { public string ID; public int NrItem; public List<EPOi> Items; }
            public struct epat { public string ID; public int NrItem; public List<EPAt> Items; }
            public struct mepo { public string ID; public int NrItem; public List<MEPo> Items; }
            public struct mepa { public string ID; public int NrItem; public List<MEPa> Items; }
            public struct area { public string ID; public int NrItem; public List<AREa> Items; }
            public struct came { public string ID; public int NrItem; public List<CAMe> Items; }
            /// <summary>
            /// SectionOffset holds one Int32 per section; HeaderLength and Unknown1 are kept as
            /// read, as 16-bit values.
            /// </summary>
            public struct header { public string Type; public Int16 Unknown1; public Int16 HeaderLength; public Int32[] SectionOffset; }
        }
        /// <summary>
        /// Lets a property grid show a ushort as four uppercase hex digits and accept hex text,
        /// with or without a 0x prefix, when edited.
        /// </summary>
        public class UInt16HexTypeConverter : TypeConverter
        {
            /// <summary>
            /// Declaring string as a source is what makes the grid treat the property as editable
            /// text rather than read-only.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }
            /// <summary>
            /// Only a boxed UInt16 gets hex formatting; any other value or target type falls back
            /// to the default converter.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && value.GetType() == typeof(UInt16))
                {
                    // X4 pads to at least four digits, so 0x2A is shown as 002A and 0xFFFF as
                    // FFFF.
                    string s = String.Format("{0:X4}", value);
                    for (int i = 0; i < 4 - s.Length; i++)
                    {
                        s += "0";
                    }
                    return s;
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            /// <summary>
            /// The parsed result is returned as a UInt16 so it can be assigned straight back to the
            /// property.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                if (value.GetType() == typeof(string))
                {
                    string s = (string)value;
                    // NumberStyles.HexNumber accepts surrounding whitespace but no prefix, so a
                    // leading 0x or 0X is removed first; for example, "0x1a" becomes "1a" and
                    // parses to 26.
                    if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    // Text that is not hex throws FormatException, and anything above FFFF throws
                    // OverflowException, so the grid reports the edit as invalid and keeps the old
                    // value.
                    return UInt16.Parse(s, System.Globalization.NumberStyles.HexNumber, culture);
                }
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// Same text round trip as the 16-bit converter, but for a uint shown as six hex digits,
        /// for properties holding 24-bit quantities.
        /// </summary>
        public class UInt24HexTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                // Formatting applies only when the boxed value is exactly a UInt32; other types go
                // to the base converter.
                if (destinationType == typeof(string) && value.GetType() == typeof(UInt32))
                {
                    // X6 pads to at least six digits, so 0x3F is shown as 00003F; larger values
                    // simply print more digits.
                    string s = String.Format("{0:X6}", value);
                    for (int i = 0; i < 6 - s.Length; i++)
                    {
                        s += "0";
                    }
                    return s;
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                if (value.GetType() == typeof(string))
                {
                    string s = (string)value;
                    // The 0x prefix is stripped for the same reason as in the 16-bit converter:
                    // the hex parse style rejects it.
                    if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    // Parsing yields a UInt32, matching the uint type of the properties this
                    // converter decorates.
                    return UInt32.Parse(s, System.Globalization.NumberStyles.HexNumber, culture);
                }
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// Shows a uint as eight hex digits and parses hex text back; used for most of the numeric
        /// settings on the MEPA and AREA wrappers.
        /// </summary>
        public class UInt32HexTypeConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && value.GetType() == typeof(UInt32))
                {
                    // X8 covers the full uint range, so 0x1234 is shown as 00001234 and 0xFFFFFFFF
                    // as FFFFFFFF.
                    string s = String.Format("{0:X8}", value);
                    for (int i = 0; i < 8 - s.Length; i++)
                    {
                        s += "0";
                    }
                    return s;
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                if (value.GetType() == typeof(string))
                {
                    string s = (string)value;
                    // A leading 0x or 0X is optional in user input and is stripped before parsing;
                    // for example, "0X10" yields 16.
                    if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    return UInt32.Parse(s, System.Globalization.NumberStyles.HexNumber, culture);
                }
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// Property grid editor that shows a "..." button and opens a modal dialog for choosing a
        /// value, which it then writes back.
        /// </summary>
        private class NKMObjectEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }

            /// <summary>
            /// Without the editor service, for example outside a property grid, the value is
            /// returned unchanged.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                var svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                if (svc != null)
                {
                    // The dialog is seeded with the current value, and its ID after closing
                    // becomes the new property value, whichever way the dialog was closed.
                    MKDS_Course_Editor.NKM.NKMObjectEditor f = new MKDS_Course_Editor.NKM.NKMObjectEditor(value);
                    svc.ShowDialog(f);
                    value = f.ID;
                }
                return value;
            }
        }

        /// <summary>
        /// Property grid editor that drops down a 100 by 100 angle picker under the property
        /// instead of accepting typed numbers.
        /// </summary>
        private class RotationSelector : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            /// <summary>
            /// The incoming value must be a boxed float, because the unboxing cast throws
            /// InvalidCastException for any other boxed type.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                var svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                if (svc != null)
                {
                    AngleAltitudeControls.AngleSelector f = new AngleAltitudeControls.AngleSelector();
                    f.Height = 100;
                    f.Width = 100;
                    // The property value and the picker's angle differ by 90: a stored 135.7 is
                    // passed to the picker as 45, truncated toward zero by the int cast, so the
                    // fraction is dropped.
                    f.Angle = (int)(((float)value) - 90.0f);
                    // DropDownControl blocks until the drop-down closes, so the angle read next is
                    // the user's final choice.
                    svc.DropDownControl(f);
                    // Adding 90 back undoes the offset applied before the drop-down, so an
                    // unchanged 45 returns 135.
                    value = f.Angle+90;
                }
                return value;
            }
        }

        /// <summary>
        /// One member per section, in the same order as the section fields of nkmFile, so a value
        /// can name which section an entry or list belongs to.
        /// </summary>
        public enum ItemType
        {
            OBJI, PATH, POIT, STAG, KTPS, KTPJ, KTP2, KTPC, KTPM, CPOI, CPAT, IPOI, IPAT, EPOI, EPAT, MEPO, MEPA, AREA, CAME
        }

        public partial class MEPAObject
        {
            /// <summary>
            /// Each MEPA setting is a uint shown and entered as eight hex digits under the Settings
            /// category.
            /// </summary>
            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Unknown 1")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown1 { get => unknown1; set => unknown1 = value; }

            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Unknown 2")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown2 { get => unknown2; set => unknown2 = value; }

            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Unknown 3")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown3 { get => unknown3; set => unknown3 = value; }

            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Unknown 4")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown4 { get => unknown4; set => unknown4 = value; }

            [DefaultValue(0)]
            [Category("Settings")]
            [DisplayName("Unknown 5")]
            [Description("")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown5 { get => unknown5; set => unknown5 = value; }
        }

        /// <summary>
        /// Wraps one AREA entry for a property grid: a float position, three float settings, a run
        /// of uint settings shown in hex, and a signed camera link.
        /// </summary>
        public class AREAObject
        {
            float x;
            float y;
            float z;
            float unknown1;
            float unknown2;
            float unknown3;
            uint unknown4;
            uint unknown5;
            uint unknown6;
            uint unknown7;
            uint unknown8;
            uint unknown9;
            uint unknown10;
            uint unknown11;
            uint unknown12;
            uint unknown13;
            uint unknown14;
            /// <summary>
            /// Kept as a signed byte, so the link is limited to -128 through 127.
            /// </summary>
            sbyte linkedCame;
            uint unknown15;

            /// <summary>
            /// Position fields carry no type converter, so the grid shows and parses them as
            /// ordinary floats.
            /// </summary>
            [DefaultValue(0)]
            [Category("Position")]
            [Description("The X position.")]
            [DisplayName("X")]
            public float X { get => x; set => x = value; }
            [DefaultValue(0)]
            [Category("Position")]
            [Description("The Y position.")]
            [DisplayName("Y")]
            public float Y { get => y; set => y = value; }
            [DefaultValue(0)]
            [Category("Position")]
            [Description("The Z position.")]
            [DisplayName("Z")]
            public float Z { get => z; set => z = value; }
            /// <summary>
            /// Unknown1 through Unknown3 are floats and use default decimal display, unlike the hex
            /// uint settings that follow.
            /// </summary>
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 1")]
            public float Unknown1 { get => unknown1; set => unknown1 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 2")]
            public float Unknown2 { get => unknown2; set => unknown2 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 3")]
            public float Unknown3 { get => unknown3; set => unknown3 = value; }
            /// <summary>
            /// Unknown4 through Unknown13 and Unknown15 use the 32-bit hex converter, so each is
            /// shown as eight hex digits.
            /// </summary>
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 4")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown4 { get => unknown4; set => unknown4 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 5")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown5 { get => unknown5; set => unknown5 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 6")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown6 { get => unknown6; set => unknown6 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 7")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown7 { get => unknown7; set => unknown7 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 8")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown8 { get => unknown8; set => unknown8 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 9")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown9 { get => unknown9; set => unknown9 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 10")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown10 { get => unknown10; set => unknown10 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 11")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown11 { get => unknown11; set => unknown11 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 12")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown12 { get => unknown12; set => unknown12 = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 13")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown13 { get => unknown13; set => unknown13 = value; }
            /// <summary>
            /// Only this setting uses the 24-bit converter, so it is shown as six hex digits, for
            /// example 00003F.
            /// </summary>
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 14")]
            [TypeConverter(typeof(UInt24HexTypeConverter))]
            public uint Unknown14 { get => unknown14; set => unknown14 = value; }
            /// <summary>
            /// With no converter, the grid edits this as a decimal signed byte, and entries outside
            /// -128 through 127 are rejected by the default SByte conversion.
            /// </summary>
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Linked Came")]
            public sbyte LinkedCame { get => linkedCame; set => linkedCame = value; }
            [DefaultValue(0)]
            [Category("Settings")]
            [Description("")]
            [DisplayName("Unknown 15")]
            [TypeConverter(typeof(UInt32HexTypeConverter))]
            public uint Unknown15 { get => unknown15; set => unknown15 = value; }
        }
    }
}
