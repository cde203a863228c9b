namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Card state reported by SCardStatus.
    /// </summary>
    internal enum StatusCode : uint
    {
    }
}
