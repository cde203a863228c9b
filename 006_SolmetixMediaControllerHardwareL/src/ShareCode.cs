namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// How a connection shares the card with other applications.
    /// </summary>
    internal enum ShareCode : uint
    {
        SCARD_SHARE_SHARED = 2
    }
}
