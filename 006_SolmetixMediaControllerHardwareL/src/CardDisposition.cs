namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// What SCardEndTransaction does with the card.
    /// </summary>
    internal enum CardDisposition : uint
    {
        CARD_LEAVE = 0
    }
}
