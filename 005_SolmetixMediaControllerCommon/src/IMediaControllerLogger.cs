/*
 * One method that reports an error with its exception and source type.
 */
using System;

namespace Solmetix.MediaController.Common
{
    public interface IMediaControllerLogger
    {
        void LogError(string message, Exception ex, Type type);
    }
}
