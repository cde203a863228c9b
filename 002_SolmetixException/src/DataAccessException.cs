/*
 * Marks data access failures with a serializable exception that hands its message, an optional
 * inner cause and its own type to the base exception.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Solmetix.Exception
{
	/// <summary>
	/// 数据访问异常
	/// </summary>
	[Serializable]
	public class DataAccessException : SolmetixNetException
	{
		#region Public Methods

		public DataAccessException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Public Methods

		#region Private Methods

		private DataAccessException()
		{
		}

		public DataAccessException(string message)
			: base(message, MethodInfo.GetCurrentMethod().DeclaringType)
		{
		}

		/// <summary>
		/// The inner type is written as System.Exception because Exception alone would name the
		/// enclosing namespace here.
		/// </summary>
		public DataAccessException(string message, System.Exception inner)
			: base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
		{
		}

		#endregion Private Methods
	}
}
