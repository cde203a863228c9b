namespace Solmetix.MediaController.Common
{
    /// <summary>
    /// Every job on the connected devices: file jobs, byte jobs, the device list and Dispose.
    /// </summary>
    public interface IMediaControllerCommunicator : IFileSystemDevice, INonFileSystemDevice
    {
    }
}
