namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Reader state bits of SCardGetStatusChange.
    /// </summary>
    [System.Flags]
    internal enum StateCode : uint
    {
        SCARD_STATE_UNKNOWN = 0x4,
        SCARD_STATE_EMPTY = 0x10,
        SCARD_STATE_PRESENT = 0x20
    }
}
