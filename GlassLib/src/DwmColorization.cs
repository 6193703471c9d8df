using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using GlassLib.Internal;

namespace GlassLib
{
	/// <summary>
	/// Composition-time system-wide color and transparency colorization.
	/// </summary>
	public class DwmColorization
	{
		/// <summary>
		/// The default colorization is created writable and clear. It receives a fresh Id, not
		/// DefaultId.
		/// </summary>
		private readonly static DwmColorization s_ciDefault = new DwmColorization(0x2E73BAE5, false);
		/// <summary>
		/// Only an instance whose Id has been set to this value passes property changes on to
		/// Dwm.Colorization.
		/// </summary>
		private readonly static System.Guid s_uidDefault = new System.Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");

		/// <summary>
		/// The presets are read-only, so their Color and OpaqueBlend setters throw
		/// InvalidOperationException. The values are 32-bit ARGB.
		/// </summary>
		private readonly static DwmColorization s_ciAero		= new DwmColorization(0x00000000, false, true);
		private readonly static DwmColorization s_ciFrost		= new DwmColorization(0x89FFFFFF, false, true);
		private readonly static DwmColorization s_ciSmoke		= new DwmColorization(0xC11E0000, false, true);
		private readonly static DwmColorization s_ciSeafoam	= new DwmColorization(0x566C9B89, false, true);
		private readonly static DwmColorization s_ciHeritage	= new DwmColorization(0x4CA03800, false, true);
		private readonly static DwmColorization s_ciSky		= new DwmColorization(0x420037FF, false, true);
		private readonly static DwmColorization s_ciHeart		= new DwmColorization(0xB5D31B1B, false, true);
		private readonly static DwmColorization s_ciCandy		= new DwmColorization(0x75EF47EF, false, true);

		private bool m_fIsReadOnly;
		private uint m_crColor;
		private bool m_fOpaqueBlend;
		/// <summary>
		/// Every instance starts with its own Guid, so it never writes through unless Id is later
		/// set to DefaultId.
		/// </summary>
		private System.Guid m_uidId = System.Guid.NewGuid();

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmColorization"/> class using the default settings.
		/// </summary>
		public DwmColorization() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmColorization"/> class using a
		/// specified instance as the starting settings.
		/// </summary>
		/// <param name="original">The GlassLib.DwmColorization instance to be copied.</param>
		public DwmColorization(DwmColorization original)
		{
			// Only the color and the blend are copied. The copy is writable and has a new Id, so
			// copying a preset gives an editable instance. A null original throws
			// NullReferenceException.
			this.m_crColor = original.m_crColor;
			this.m_fOpaqueBlend = original.m_fOpaqueBlend;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmColorization"/> class using specified
		/// values as initial settings.
		/// </summary>
		/// <param name="color">The colorization color to be used.</param>
		/// <param name="opaqueBlend">true if glass should be blurry, false for clear glass.</param>
		[CLSCompliant(false)]
		public DwmColorization(uint color, bool opaqueBlend)
		{
			this.m_crColor = color;
			this.m_fOpaqueBlend = opaqueBlend;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmColorization"/> class using specified
		/// values as initial settings.
		/// </summary>
		/// <param name="color">The colorization color to be used.</param>
		/// <param name="opaqueBlend">true if glass should be blurry, false for clear glass.</param>
		public DwmColorization(Color color, bool opaqueBlend)
			: this((uint)color.ToArgb(), opaqueBlend) { }

		private DwmColorization(uint color, bool opaqueBlend, bool isReadOnly)
		{
			this.m_crColor = color;
			this.m_fOpaqueBlend = opaqueBlend;
			this.m_fIsReadOnly = isReadOnly;
		}

		#endregion

		#region Instance methods

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="System.Object"/> to compare with this instance.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="System.Object"/> is an instance of 
		/// <see cref="GlassLib.DwmColorization"/> and this instance have identical attributes; 
		/// otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// An exact type match is required, so a derived instance is never equal to a base one.
			// Id and the read-only flag are not compared.
			if (obj == null || obj.GetType() != typeof(DwmColorization))
				return false;

			DwmColorization other = (DwmColorization)obj;
			return (other.m_crColor == this.m_crColor && other.m_fOpaqueBlend == this.m_fOpaqueBlend);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// Built from the two compared fields, so equal instances share a hash code.
			return this.m_crColor.GetHashCode() ^ this.m_fOpaqueBlend.GetHashCode();
		}

		/// <summary>
		/// Determines whether two <see cref="GlassLib.DwmColorization"/> instances have identical
		/// attributes.
		/// </summary>
		/// <param name="objOne">
		/// The first instance of <see cref="GlassLib.DwmColorization"/> or derivative to compare.
		/// </param>
		/// <param name="objTwo">
		/// The second instance of <see cref="GlassLib.DwmColorization"/> or derivative to compare.
		/// </param>
		/// <returns>
		/// true if <paramref name="objOne"/> and <paramref name="objTwo"/> have identical attributes;
		/// otherwise, false.
		/// </returns>
		public static bool operator ==(DwmColorization objOne, DwmColorization objTwo)
		{
			// Casting to object avoids calling this operator again. Two nulls are equal, and a
			// null compared with a non-null is unequal.
			if ((object)objOne == null)
				return (object)objTwo == null;
			return objOne.Equals(objTwo);
		}

		/// <summary>
		/// Determines whether two <see cref="GlassLib.DwmColorization"/> instances have different
		/// attributes.
		/// </summary>
		/// <param name="objOne">
		/// The first instance of <see cref="GlassLib.DwmColorization"/> or derivative to compare.
		/// </param>
		/// <param name="objTwo">
		/// The second instance of <see cref="GlassLib.DwmColorization"/> or derivative to compare.
		/// </param>
		/// <returns>
		/// true if <paramref name="objOne"/> and <paramref name="objTwo"/> do not have identical
		/// attributes; otherwise, false.
		/// </returns>
		public static bool operator !=(DwmColorization objOne, DwmColorization objTwo)
		{
			return !(objOne == objTwo);
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current instance.
		/// </returns>
		public override string ToString()
		{
			// Doubled braces produce literal braces, for example {Color = #89FFFFFF, OpaqueBlend =
			// False}.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{{Color = #{0:X8}, OpaqueBlend = {1}}}", this.m_crColor, this.m_fOpaqueBlend);
		}

		#endregion

		#region Instance properties

		/// <summary>
		/// Gets or sets a value indicating the colorization color.
		/// </summary>
		/// <value>A 32-bit argb value indicating the current colorization color.</value>
		[CLSCompliant(false)]
		public uint Color
		{
			get { return this.m_crColor; }
			set
			{
				// The read-only check runs before the write, so a preset is never altered.
				if (this.m_fIsReadOnly)
					throw new System.InvalidOperationException(DwmConst.ColorizationIsReadOnly);

				this.m_crColor = value;
				// The field is updated first, so the instance handed to Dwm.Colorization already
				// holds the new value.
				if (this.m_uidId == s_uidDefault)
					Dwm.Colorization = this;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the glass should be frosted or clear.
		/// </summary>
		/// <value>
		/// true if the glass should be frosted; false if the glass should be clear.
		/// </value>
		public bool OpaqueBlend
		{
			get { return this.m_fOpaqueBlend; }
			set
			{
				if (this.m_fIsReadOnly)
					throw new System.InvalidOperationException(DwmConst.ColorizationIsReadOnly);

				this.m_fOpaqueBlend = value;
				// The blend is written through in the same way as Color.
				if (this.m_uidId == s_uidDefault)
					Dwm.Colorization = this;
			}
		}

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the settings specified by the
		/// local sytem's SystemDefault colorization Id.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values that the system uses
		/// when it calls <see cref="GlassLib.Dwm.ResetColorization"/>.
		/// </value>
		
		public static DwmColorization Default { get { return s_ciDefault; } }


		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the current colorization
		/// settings.
		/// </summary>
		public static DwmColorization Current { get { return Dwm.Colorization; } }

		/// <summary>
		/// Gets or sets a value indicating the identifier of the current colorization color.
		/// </summary>
		/// <value>
		/// A value indicating the identifier of the current colorization color.
		/// </value>
		internal System.Guid Id
		{
			// Id is internal and write-only. Setting it to DefaultId makes later property sets
			// write through.
			set { this.m_uidId = value; }
		}

		internal static System.Guid DefaultId { get { return s_uidDefault; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Aero property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Aero property.
		/// </value>
		public static DwmColorization Aero { get { return s_ciAero; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Frost property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Frost property.
		/// </value>
		public static DwmColorization Frost { get { return s_ciFrost; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Smoke property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Smoke property.
		/// </value>
		public static DwmColorization Smoke { get { return s_ciSmoke; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Seafoam property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Seafoam property.
		/// </value>
		public static DwmColorization Seafoam { get { return s_ciSeafoam; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Heritage property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Heritage property.
		/// </value>
		public static DwmColorization Heritage { get { return s_ciHeritage; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Sky property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Sky property.
		/// </value>
		public static DwmColorization Sky { get { return s_ciSky; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Heart property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Heart property.
		/// </value>
		public static DwmColorization Heart { get { return s_ciHeart; } }

		/// <summary>
		/// Gets a <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Candy property.
		/// </summary>
		/// <value>
		/// A <see cref="GlassLib.DwmColorization"/> instance containing the values assigned to the
		/// System.UIColors.Candy property.
		/// </value>
		public static DwmColorization Candy { get { return s_ciCandy; } }

		#endregion
	}
}
