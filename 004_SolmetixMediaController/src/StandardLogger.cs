/*
 * Exposes one shared logger that forwards error reports to Logger.Log.
 */
using System;
using Solmetix.MediaController.Common;

namespace Solmetix.MediaController
{
    public class StandardLogger : IMediaControllerLogger
    {
        #region Private Fields

        /// <summary>
        /// Private, so the static field below holds the only instance.
        /// </summary>
        private StandardLogger() { }

        private static readonly IMediaControllerLogger _instance = new StandardLogger();

        #endregion Private Fields

        #region Public Methods

        public static IMediaControllerLogger GetInstance()
        {
            return _instance;
        }

        public void LogError(string message, Exception ex, Type type)
        {
            // Any exception from the underlying logger is discarded, so logging from a catch block
            // cannot raise a second error.
            try
            {
                Logger.Log.LogError(message, ex, type);
            }
            catch
            {
            }
        }

        #endregion Public Methods
    }
}
