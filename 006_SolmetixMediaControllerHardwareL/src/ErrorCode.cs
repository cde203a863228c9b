namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Return code of the smart card calls; codes other than success arrive as cast numbers.
    /// </summary>
    internal enum ErrorCode
    {
        SCARD_S_SUCCESS = 0
    }
}
