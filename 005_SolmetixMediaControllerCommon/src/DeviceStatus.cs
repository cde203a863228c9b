namespace Solmetix.MediaController.Common
{
    /// <summary>
    /// Unknown, Absent and Present come from a smart card reader; the MediaDeviceStatus values come
    /// from a flash card reader.
    /// </summary>
    public enum DeviceStatus
    {
        Unknown,
        Absent,
        Present,
        MediaDeviceStatusNoError,
        MediaDeviceStatusMediaNotPresent,
        MediaDeviceStatusDeviceError
    }
}
