/*
 * Signals encryption failures and logs itself on construction, with EncryptionException as the
 * source type.
 */
using System;
using System.Reflection;

namespace Solmetix.Exception
{
    public class EncryptionException : SolmetixNetException
    {
        /// <summary>
        /// Private, so outside callers must always pass a message argument.
        /// </summary>
        private EncryptionException()
            : base()
        { }

        public EncryptionException(string message)
            : base(message, MethodInfo.GetCurrentMethod().DeclaringType)
        { }

        public EncryptionException(string message, System.Exception inner)
            : base(message, inner, MethodInfo.GetCurrentMethod().DeclaringType)
        { }
    }
}
