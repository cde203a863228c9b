using System;
using System.Reflection;

namespace Solmetix.Exception
{
    /// <summary>
    /// The obsolete overloads log under SecurityException itself; the newer overloads log under the
    /// type the caller names instead.
    /// </summary>
    public class SecurityException : SolmetixNetException
    {
        /// <summary>
        /// Private, so a message is always required.
        /// </summary>
        private SecurityException()
            : base()
        { }

        /// <summary>
        /// This version of SecurityException is deprecated; use a version of SecurityException that will accept
        /// a type as an argument instead
        /// </summary>
        [Obsolete("This version of SecurityException is deprecated; use a version of SecurityException that will accept a type as an argument instead")]
        public SecurityException(string message)
            : base(message, MethodInfo.GetCurrentMethod().DeclaringType)
        { }

        /// <summary>
        /// This version of SecurityException is deprecated; use a version of SecurityException that will accept
        /// a type as an argument instead
        /// </summary>
        [Obsolete("This version of SecurityException is deprecated; use a version of SecurityException that will accept a type as an argument instead")]
        public SecurityException(string message, System.Exception inner)
            : base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
        { }

        /// <summary>
        /// requestingType is the type recorded in the log, so pass the class where the failure
        /// arose.
        /// </summary>
        public SecurityException(string message, Type requestingType)
            : base(message, requestingType)
        { }

        /// <summary>
        /// Same as above, with the inner exception included in the log entry.
        /// </summary>
        public SecurityException(string message, System.Exception inner, Type requestingType)
            : base(message, inner, requestingType)
        { }
    }
}
