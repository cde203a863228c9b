namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// What SCardDisconnect does with the card.
    /// </summary>
    internal enum FinishCode : uint
    {
        SCARD_LEAVE_CARD = 0
    }
}
