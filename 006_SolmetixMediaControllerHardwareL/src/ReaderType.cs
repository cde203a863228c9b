namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Reader model, from the upper 16 bits of reader attribute 0x20110.
    /// </summary>
    internal enum ReaderType
    {
        READER_TYPE_UNKNOW = 0,
        READER_TYPE_EZTAGG = 1,
        READER_TYPE_SPRINGER_MICROSD = 2
    }
}
