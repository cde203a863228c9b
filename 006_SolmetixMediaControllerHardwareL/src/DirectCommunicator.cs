/*
 * Routes media-controller requests to one of two reader back ends, choosing by the device
 * descriptor passed in. File-system operations (read, write, move, delete, existence checks,
 * listings, timestamps) go to the SD reader logic, but only when the device is a flash card that
 * reports a file system. Raw byte reads and writes go to the SC reader logic, but only for NFC
 * readers. Any other device makes the call throw ArgumentException instead of returning a default.
 * Device discovery merges both back ends' lists, and the communicator itself is one lazily created
 * instance obtained through GetInstance.
 */
using System;
using System.Collections.Generic;
using Solmetix.MediaController.Common;

namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Holds no per-device state; every call carries its own DeviceDescriptor, and the type check
    /// in each method picks the back end for that call.
    /// </summary>
    public class DirectCommunicator : IMediaControllerCommunicator
    {

        /// <summary>
        /// Null until the first GetInstance call, then holds the one communicator that every later
        /// GetInstance call returns.
        /// </summary>
        private static IMediaControllerCommunicator _instance;
        /// <summary>
        /// Assigned once in the constructor and used by every file-system method, by device
        /// discovery and by flash-card status queries.
        /// </summary>
        private IFileSystemDevice _sdReaderLogic;
        /// <summary>
        /// Assigned once in the constructor and used by the byte read and write methods, by device
        /// discovery, by NFC status queries and by Dispose.
        /// </summary>
        private INonFileSystemDevice _scReaderLogic;

        /// <summary>
        /// Private, so GetInstance is the only way to create the communicator; both back ends are
        /// fetched here, before any request can be routed.
        /// </summary>
        private DirectCommunicator()
        {
            _sdReaderLogic = SDReaderLogic.GetInstance();
            _scReaderLogic = SCReaderLogic.GetInstance();
        }

        public byte[] ReadFile(DeviceDescriptor device, string path)
        {
            // The null start value is never returned on failure, because a non-matching device
            // throws, so callers get either the back end's bytes or an exception.
            byte[] result = null;
            // Both tests must pass: a FLASH_CARD whose HasFileSystem is false is rejected here,
            // even though GetMediaStatus accepts the same descriptor. Every file-system method
            // below repeats this guard.
            if(device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                result = _sdReaderLogic.ReadFile(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return result;
        }

        public bool WriteFile(DeviceDescriptor device, string path, byte[] fileContents)
        {
            // The false start value only survives if the back end itself returns false; a wrong
            // device type throws instead.
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.WriteFile(device, path, fileContents);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public bool CreateDirectory(DeviceDescriptor device, string path)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.CreateDirectory(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public bool DeleteDirectory(DeviceDescriptor device, string path)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.DeleteDirectory(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }
        
        /// <summary>
        /// The source and destination paths are both passed through unchanged, so both are taken on
        /// the same device.
        /// </summary>
        public bool MoveDirectory(DeviceDescriptor device, string sourcePath, string destinationPath)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.MoveDirectory(device, sourcePath, destinationPath);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;

        }
        public bool MoveFile(DeviceDescriptor device, string sourcePath, string destinationPath)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.MoveFile(device, sourcePath, destinationPath);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }
        public bool DeleteFile(DeviceDescriptor device, string path)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.DeleteFile(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public bool DoesFileExist(DeviceDescriptor device, string path)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.DoesFileExist(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public bool DoesDirectoryExist(DeviceDescriptor device, string path)
        {
            bool returnValue = false;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.DoesDirectoryExist(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public DateTime GetLastFileWriteTime(DeviceDescriptor device, string path)
        {
            // MinValue is only a start value; a rejected device throws, so callers never receive
            // it as an error marker from this method.
            DateTime returnValue = DateTime.MinValue;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.GetLastFileWriteTime(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        /// <summary>
        /// Differs from the next overload only in not passing a search pattern; both use the same
        /// device guard.
        /// </summary>
        public string[] ListFiles(DeviceDescriptor device, string path)
        {
            string[] returnValue = null;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.ListFiles(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public string[] ListFiles(DeviceDescriptor device, string path, string searchPattern)
        {
            string[] returnValue = null;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.ListFiles(device, path, searchPattern);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        /// <summary>
        /// The directory listing overloads mirror the file listing overloads, with and without a
        /// search pattern.
        /// </summary>
        public string[] ListDirectories(DeviceDescriptor device, string path)
        {
            string[] returnValue = null;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.ListDirectories(device, path);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public string[] ListDirectories(DeviceDescriptor device, string path, string searchPattern)
        {
            string[] returnValue = null;
            if (device.DeviceType == MCTransportTypes.FLASH_CARD && device.HasFileSystem)
            {
                returnValue = _sdReaderLogic.ListDirectories(device, path, searchPattern);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
            return returnValue;
        }

        public byte[] ReadBytes(DeviceDescriptor device, uint numBytesToRead, uint startAddress)
        {
            // Only the device type is tested here; HasFileSystem plays no part, unlike the
            // file-system methods.
            if (device.DeviceType == MCTransportTypes.NFC_READER)
            {
                return _scReaderLogic.ReadBytes(device, numBytesToRead, startAddress);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
        }

        /// <summary>
        /// The byte count, start address and buffer are passed through as given, so any check of
        /// their sizes against each other is left to the SC reader logic.
        /// </summary>
        public bool WriteBytes(DeviceDescriptor device, uint numBytesToWrite, uint startAddress, byte[] buffer)
        {
            if (device.DeviceType == MCTransportTypes.NFC_READER)
            {
                return _scReaderLogic.WriteBytes(device, numBytesToWrite, startAddress, buffer);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
        }
        
        public List<DeviceDescriptor> GetConnectedDevices()
        {
            // A new list is built on every call, so callers may change it without affecting the
            // back ends.
            List<DeviceDescriptor> returnValue = new List<DeviceDescriptor>();
            // The NFC back end's devices are added first and the flash-card devices after them,
            // with no merging or removal of duplicates here.
            returnValue.AddRange(_scReaderLogic.GetConnectedDevices());
            returnValue.AddRange(_sdReaderLogic.GetConnectedDevices());

            return returnValue;
        }

        public DeviceStatus GetMediaStatus(DeviceDescriptor device)
        {
            // The status is routed by device type alone, so a flash card without a file system is
            // still answered by the SD reader logic.
            if (device.DeviceType == MCTransportTypes.NFC_READER)
            {
                return _scReaderLogic.GetMediaStatus(device);
            }
            else if (device.DeviceType == MCTransportTypes.FLASH_CARD)
            {
                return _sdReaderLogic.GetMediaStatus(device);
            }
            else
            {
                throw new ArgumentException("Incorrect device type");
            }
        }

        public void Dispose()
        {
            // Only the SC reader logic is disposed here. The _instance field is not cleared, so a
            // later GetInstance call returns this same object.
            if(_scReaderLogic != null)
            {
                _scReaderLogic.Dispose();
            }
        }

        public static IMediaControllerCommunicator GetInstance()
        {
            // The communicator is created on the first call only; later calls skip the constructor
            // and reuse the stored instance.
            if (_instance == null)
            {
                _instance = new DirectCommunicator();
            }
            return _instance;
        }
    }
}
