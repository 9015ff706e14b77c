using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;

namespace Bentley.Exceptions
{
	/// <summary>
	/// This exception will be thrown in circumstances where the code you are working with is not going to behave in a way
	/// that the code was expecting. Unlike a <see cref="EnvironmentalException"/>, the messages for this one should not be
	/// visible to the user, and is more of a developer friendly message.
	///	<para> </para>
	///	<para>Example: if a method accepts a parameter that should never be null, then that method would be developed so it would check
	///	of the parameter was null. If that method was to detect the parameter was null, then it would throw this exception with an
	///	appropriate message.</para>
	/// </summary>
	[Serializable]
	public class ProgrammerException : BaseException
	{
		///	<summary>
		///	Default constructor for a <see cref="ProgrammerException" />
		///	</summary>
		public ProgrammerException() : base()
		{
			// Overrides the inherited EnvironmentalException default, which would otherwise
			// misreport a developer error as an outside-resource failure.
			Category = ExceptionCategory.ProgrammerException;
		}

		/// <summary>
		/// Overridden method using dynamic parameters for a <see cref="ProgrammerException" />. Formats the message with the parameters provided.
		/// </summary>
		/// <param name="message">User readable message to be assigned to the exception.</param>
		/// <param name="args">Optional dynamic parameter set for the message.</param>
		public ProgrammerException(string message, params object[] args)
			: base(string.Format(CultureInfo.InvariantCulture, message, args), ExceptionCategory.ProgrammerException)
		{
		}

		/// <summary>
		/// This method overload allows you to pass only a message. It also sets the category to ProgrammerException.
		/// </summary>
		/// <param name="message">Message that will be visible in the UI or log.</param>
		public ProgrammerException(string message)
			: base(message, ExceptionCategory.ProgrammerException)
		{
		}

		/// <summary>
		/// Constructor that allows you to pass in a message, and inner exception. Assigns the message to the exception.
		/// </summary>
		/// <param name="message">User readable message that will be visible in the UI or log.</param>
		/// <param name="innerException">The inner exception being wrapped.</param>
		public ProgrammerException(string message, Exception innerException)
			: base(message, innerException, ExceptionCategory.ProgrammerException)
		{
		}

		/// <summary>
		/// Serialization constructor.
		/// </summary>
		/// <param name="serializationInfo">Serialized information.</param>
		/// <param name="streamingContext">Streaming context from which data is desired.</param>
		protected ProgrammerException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}
	}
}
