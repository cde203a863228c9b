/*
 * Adds file and folder jobs to IRemovableStorageDevice, so one implementer both lists devices and
 * works on their files. Each job takes the DeviceDescriptor it acts on. Reads give the bytes, most
 * other jobs give a bool for success, and listings give arrays of paths.
 */
using System;

namespace Solmetix.MediaController.Common
{
    /// <summary>
    /// File and folder jobs on a device with a file system; every path is a full path on that
    /// device.
    /// </summary>
    public interface IFileSystemDevice : IRemovableStorageDevice
    {
        byte[] ReadFile(DeviceDescriptor device, string path);
        bool WriteFile(DeviceDescriptor device, string path, byte[] fileContents);
        bool CreateDirectory(DeviceDescriptor device, string path);
        bool DeleteDirectory(DeviceDescriptor device, string path);
        bool MoveDirectory(DeviceDescriptor device, string sourcePath, string destinationPath);
        bool MoveFile(DeviceDescriptor device, string sourcePath, string destinationPath);
        bool DeleteFile(DeviceDescriptor device, string path);
        bool DoesFileExist(DeviceDescriptor device, string path);
        bool DoesDirectoryExist(DeviceDescriptor device, string path);
        DateTime GetLastFileWriteTime(DeviceDescriptor device, string path);
        string[] ListFiles(DeviceDescriptor device, string path);
        /// <summary>
        /// With a pattern, DirectCommunicator also finds matching files in subfolders, as
        /// FlashCardTests shows.
        /// </summary>
        string[] ListFiles(DeviceDescriptor device, string path, string searchPattern);
        string[] ListDirectories(DeviceDescriptor device, string path);
        string[] ListDirectories(DeviceDescriptor device, string path, string searchPattern);
    }
}
