namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Protocol asked for and agreed on by SCardConnect and SCardTransmit.
    /// </summary>
    internal enum ProtocolCode : uint
    {
        Undefined = 0,
        CIO_UNDEFINED = 0,
        CIO_CARD = 1
    }
}
