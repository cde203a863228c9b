using System;
using System.Runtime.Serialization;
using System.Reflection;
using Solmetix.Logger;

namespace Solmetix.Exception
{
    /// <summary>
    /// Every constructor writes an error entry to the log as the exception is built, so each throw
    /// leaves a log entry even if a caller catches it.
    /// </summary>
    [Serializable]
    public class SolmetixNetException : ApplicationException
    {
        #region Constructors
        /// <summary>
        /// Deserializing also logs, with the fixed text, because the message is not passed to the
        /// logger here.
        /// </summary>
        public SolmetixNetException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            LogSelf("No debug information given");
        }

        /// <summary>
        /// Creates a new SolmetixException without message or inner exception
        /// </summary>
        public SolmetixNetException()
        {
            LogSelf("No debug information given");
        }

        /// <summary>
        /// Creates a new SolmetixNetException without an inner exception
        /// </summary>
        /// <param name="message">Descriptive exception string</param>
        public SolmetixNetException(string message)
            : base(message)
        {
            LogSelf(message);
        }

        /// <summary>
        /// Logs under SolmetixNetException as the source type, since GetCurrentMethod here names this
        /// constructor's own class.
        /// </summary>
        public SolmetixNetException(string message, System.Exception inner)
            : base(message, inner)
        {
            LogSelf(message, inner, MethodInfo.GetCurrentMethod().DeclaringType);
        }

        public SolmetixNetException(string message, Type type)
            : base(message)
        {
            LogSelf(message, type);
        }

        public SolmetixNetException(string message, System.Exception inner, Type type)
            : base(message, inner)
        {
            LogSelf(message, inner, type);
        }
        #endregion

        /// <summary>
        /// Passes the inner exception to the logger so its details go into the same entry.
        /// </summary>
        private void LogSelf(object msg, System.Exception ex, Type type)
        {
            Log.LogError(msg, ex, type);
        }

        /// <summary>
        /// Used when no source type is given; the entry is attributed to SolmetixNetException.
        /// </summary>
        private void LogSelf(object msg)
        {
            Log.LogError(msg, MethodInfo.GetCurrentMethod().DeclaringType);
        }

        private void LogSelf(object msg, Type type)
        {
            Log.LogError(msg, type);
        }
    }
}
