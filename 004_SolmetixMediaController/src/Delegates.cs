/*
 * Declares the delegate signatures shared across the media controller: one that pairs any delegate
 * with its argument array, two log-reading calls that report a status and hand back logs through
 * an out parameter, and three callbacks raised by a GenericReader.
 */
using System;
using Solmetix.MediaController.Common;

namespace Solmetix.MediaController
{
    public delegate void AsyncFire(Delegate del, object[] args);

    /// <summary>
    /// Selects the device only by media ID; the read logs come back through logContainer, while the
    /// return value carries only the status.
    /// </summary>
    public delegate MediaControllerStatus AsyncLastDeviceReadLogCaller(int mediaID,
                                                                 MediaControllerLogType logTypeToRead,
                                                                 uint latestAppSessionIDSync,
                                                                 out LogContainer logContainer);

    /// <summary>
    /// Same as the caller above, but also takes the device serial number to pick the device.
    /// </summary>
    public delegate MediaControllerStatus AsyncReadLogCaller(int mediaID,
                                                             string deviceSN,
                                                             MediaControllerLogType logTypeToRead,
                                                             uint latestAppSessionIDSync,
                                                             out LogContainer logContainer);

    /// <summary>
    /// Each reader callback passes the raising GenericReader as sender beside its own event-args
    /// type.
    /// </summary>
    public delegate void CardEventDelegate(GenericReader sender, ReaderEventArgs e);

    public delegate void ReaderDoneReadingDelegate(GenericReader sender, ReadDoneEventArgs e);

    public delegate void ReaderProgressDelegate(GenericReader sender, ReaderProgressEventArgs e);
}
