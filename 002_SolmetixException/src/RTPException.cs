using System;
using System.Reflection;

namespace Solmetix.Exception
{
    /// <summary>
    /// Log entries are attributed to RTPException, since each public constructor passes its own
    /// declaring type to the base.
    /// </summary>
    public class RTPException : SolmetixNetException
    {
        /// <summary>
        /// Creates an empty New RTP Exception
        /// </summary>
        private RTPException()
            : base()
        {
        }

        /// <summary>
        /// Creates an RTP Exception without an inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        public RTPException(string message)
            : base(message, MethodInfo.GetCurrentMethod().DeclaringType)
        {        
        }

        /// <summary>
        /// Creates an RTP Exception with an inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Inner Exception</param>
        public RTPException(string message, System.Exception inner)
            : base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
        {
        }
    }
}
