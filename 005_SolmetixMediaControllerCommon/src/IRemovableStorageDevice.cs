/*
 * Base of both device interfaces: it lists connected devices and reports media status.
 */
using System.Collections.Generic;

namespace Solmetix.MediaController.Common
{
    public interface IRemovableStorageDevice
    {
        List<DeviceDescriptor> GetConnectedDevices();

        DeviceStatus GetMediaStatus(DeviceDescriptor device);
    }
}
