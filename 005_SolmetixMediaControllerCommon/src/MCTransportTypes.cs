namespace Solmetix.MediaController.Common
{
    /// <summary>
    /// How a device is reached. The reader logics name their devices by transport, and
    /// DirectCommunicator routes by the kind of job, so each transport name stands for the same
    /// value as the job name that accepts it.
    /// </summary>
    public enum MCTransportTypes
    {
        FLASH_CARD,
        NFC_READER,
        TransportFileSystemDevice = FLASH_CARD,
        TRANSPORT_TYPE_USB = NFC_READER
    }
}
