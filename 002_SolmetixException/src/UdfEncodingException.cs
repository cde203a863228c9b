using System;
using System.Reflection;

namespace Solmetix.Exception
{
    /// <summary>
    /// Exception thrown when there is a problem encoding the UDF
    /// </summary>
    public class UdfEncodingException : SolmetixNetException
    {
        /// <summary>
        /// Only a message is taken; the entry is logged under UdfEncodingException.
        /// </summary>
        public UdfEncodingException(string message) : base(message, MethodInfo.GetCurrentMethod().DeclaringType) { }
    }
}
