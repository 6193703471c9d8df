using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace GlassLib
{
	/// <summary>
	/// Specifies exception types that can cause the
	/// <see cref="GlassLib.Dwm.DetermineSupport(GlassLib.DwmExceptionTypes)"/> method to check whether
	/// DWM is supported and therefore the <see cref="GlassLib.DwmException"/> to be thrown.
	/// </summary>
	[Flags()]
	public enum DwmExceptionTypes
	{
		/// <summary>
		/// Determines that no exceptions of the <see cref="GlassLib.DwmException"/> type should be
		/// thrown.
		/// </summary>
		None = 0,

		/// <summary>
		/// Determines that the
		/// <see cref="GlassLib.Dwm.DetermineSupport(GlassLib.DwmExceptionTypes)"/> method should check
		/// the current system for a support of the set of features needed to run DWM.
		/// </summary>
		UnsupportedFeatures = 0x1,

		/// <summary>
		/// Determines that the
		/// <see cref="GlassLib.Dwm.DetermineSupport(GlassLib.DwmExceptionTypes)"/> method should check
		/// the current state of the Desktop Window Manager.
		/// </summary>
		DesktopWindowManager = 0x2
	}

	/// <summary>
	/// Involves use of the Desktop Window Manager (DWM) that leads to an exception in a managed
	/// application.
	/// </summary>
	[Serializable()]
	public class DwmException : Exception
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instace of the <see cref="GlassLib.DwmException"/> class.
		/// </summary>
		public DwmException() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmException"/> class using the
		/// specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public DwmException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmException"/> class using the
		/// specified error message and, if specified, a reference to the inner
		/// exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public DwmException(string message, Exception innerException) : base(message, innerException) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmException"/> class with
		/// serialized data.
		/// </summary>
		/// <param name="info">
		/// The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized
		/// object data about the exception being thrown.
		/// </param>
		/// <param name="context">
		/// The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual
		/// information about the source or destination.
		/// </param>
		protected DwmException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="GlassLib.DwmException"/> class using the
		/// specified inner exception.
		/// </summary>
		/// <param name="innerException">The exception thrown during GlassLib library code execution.</param>
		public DwmException(Exception innerException) :
			base(innerException != null ? innerException.Message : string.Empty, innerException) { }

		#endregion
	}
}
