/*
 * Signals compression failures; constructing one logs the message at once through the base class,
 * attributed to CompressionException by reflection on the running constructor.
 */
using System;
using System.Reflection;

namespace Solmetix.Exception
{
    public class CompressionException : SolmetixNetException
    {
        private CompressionException()
            : base()
        { }

        /// <summary>
        /// Creates a new CompresionException without an inner exception
        /// </summary>
        public CompressionException(string message)
            : base(message, MethodInfo.GetCurrentMethod().DeclaringType)
        { }

        /// <summary>
        /// The inner exception is chained and also passed to the error log.
        /// </summary>
        public CompressionException(string message, System.Exception inner)
            : base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
        { }
    }
}
