using System;
using System.Reflection;

namespace Solmetix.Exception
{
    /// <summary>
    /// Log entries are attributed to RDASException, since each public constructor passes its own
    /// declaring type to the base.
    /// </summary>
    public class RDASException : SolmetixNetException
    {
        /// <summary>
        /// Creates an empty New RDAS Exception
        /// </summary>
        private RDASException()
            : base()
        {
        }

        /// <summary>
        /// Creates an RDAS Exception without an inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        public RDASException(string message)
            : base(message, MethodInfo.GetCurrentMethod().DeclaringType)
        {        
        }

        /// <summary>
        /// Creates an RDAS Exception with an inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Inner Exception</param>
        public RDASException(string message, System.Exception inner)
            : base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
        {
        }
    }
}
