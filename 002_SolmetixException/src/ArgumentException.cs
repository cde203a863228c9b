/*
 * Builds argument errors whose message carries the parameter name, passing the base exception the
 * message, an optional inner cause and this class's own type.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Solmetix.Exception
{
	/// <summary>
	/// 参数错误
	/// </summary>
	public class ArgumentException : SolmetixNetException
	{
		#region Public Methods

		public ArgumentException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion Public Methods

		#region Private Methods

		private ArgumentException() { }

		/// <summary>
		/// For example, message "bad" and param "id" give the base message "bad Param=id".
		/// </summary>
		public ArgumentException(string message, string param)
			: base(message + " Param=" + param, MethodInfo.GetCurrentMethod().DeclaringType) { }

		public ArgumentException(string message, string param, System.Exception inner)
			: base(message + " Param=" + param, inner, MethodInfo.GetCurrentMethod().DeclaringType) { }

		#endregion Private Methods
	}
}
