using System;

namespace Solmetix.MediaController.Common
{
    /// <summary>
    /// Byte jobs on a device without a file system, addressed from startAddress.
    /// </summary>
    public interface INonFileSystemDevice : IRemovableStorageDevice, IDisposable
    {
        byte[] ReadBytes(DeviceDescriptor device, uint numBytesToRead, uint startAddress);
        bool WriteBytes(DeviceDescriptor device, uint numBytesToWrite, uint startAddress, byte[] buffer);
    }
}
