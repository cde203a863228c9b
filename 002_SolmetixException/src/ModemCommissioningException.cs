using System;
using System.Reflection;

namespace Solmetix.Exception
{
    /// <summary>
    /// Each public constructor passes its own declaring type, so log entries are attributed to
    /// ModemCommissioningException rather than the base class.
    /// </summary>
    public class ModemCommissioningException : SolmetixNetException
    {
        /// <summary>
        /// Creates an empty New ModemCommissioning Exception
        /// </summary>
        private ModemCommissioningException()
            : base()
        {
        }

        /// <summary>
        /// Creates a ModemCommissioning Exception without an inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        public ModemCommissioningException(string message)
            : base(message, MethodInfo.GetCurrentMethod().DeclaringType)
        {        
        }

        /// <summary>
        /// Creates a ModemCommissioning Exception with an inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Inner Exception</param>
        public ModemCommissioningException(string message, System.Exception inner)
            : base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
        {
        }
    }
}
