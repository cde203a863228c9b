using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using Solmetix.MediaController.Common;
using Solmetix.Logger;
using System.Security;

namespace Solmetix.MediaController.HardwareLogic
{    
    /// <summary>
    /// Singleton wrapper over System.IO for removable drives. Every path operation first requires a
    /// non-empty rooted path, then requires it to start with the device's Name, and throws on
    /// either failure; I/O errors after that are logged and turned into false, null or a default
    /// value.
    /// </summary>
    public class SDReaderLogic : IFileSystemDevice, IRemovableStorageDevice
    {
        /// <summary>
        /// Together with SEM_FAILCRITICALERRORS these flags stop Windows showing its own dialogs,
        /// such as when a drive has no card in it, so such failures come back to the caller as
        /// errors.
        /// </summary>
        private const int SEM_NOOPENFILEERRORBOX    = 0x8000;
        private const int SEM_FAILCRITICALERRORS    = 0x0001;
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern int SetErrorMode(int newMode);

        #region C'tor
        // Disable default C'tor.  Only use interface via Singleton factory
        private SDReaderLogic()
        {
            // Disable OS prompts.
            SetErrorMode(SEM_NOOPENFILEERRORBOX | SEM_FAILCRITICALERRORS);
        }
        #endregion

        #region Singleton code
        private static SDReaderLogic _instance = null;
        private static object _lockObject = new object();

        /// <summary>
        /// Gets the singleton static instance of this object.  The constructor of this
        /// class is private so the user must the singleton class factory to get an instance.
        /// </summary>
        /// <returns></returns>
        public static SDReaderLogic GetInstance()
        {
            // The lock makes sure concurrent first callers all get one shared instance, so
            // SetErrorMode runs once.
            lock (_lockObject)
            {
                if (_instance == null)
                {
                    _instance = new SDReaderLogic();
                }
            }

            // Read outside the lock. This is fine because _instance is only ever set once and
            // never cleared.
            return _instance;
        }
        #endregion
        /// <summary>
        /// Retreives an entire file
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path of the file to read</param>
        /// <returns>A byte array containing the contents of the file or null, if an error occured</returns>
        public byte[] ReadFile(DeviceDescriptor device, string path)
        {
            // A relative path would resolve against the process's current directory, so it is
            // rejected before the device prefix check.
            if ((string.IsNullOrEmpty(path)) || (Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            // This is an ordinal, case-sensitive prefix test against Name, e.g. "E:\". "e:\x"
            // fails it and "E:\..\" passes it, because the path is not normalised first. Both
            // ArgumentException and SecurityException reach the caller, unlike I/O failures.
            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            byte[] contents = null;

            // Any I/O failure, such as a missing file or a removed card, is logged and gives null
            // instead of throwing.
            try
            {
                // The whole file is loaded into memory in one step, so very large files cost
                // memory equal to their size.
                contents = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            return contents;
        }

        /// <summary>
        /// Writes an entire file
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path of the file to write</param>
        /// <param name="fileContents">The contents to write</param>
        /// <returns>True for success</returns>
        public bool WriteFile(DeviceDescriptor device, string path, byte[] fileContents)
        {
            if ((string.IsNullOrEmpty(path)) || (Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                // An existing file is overwritten. A null fileContents throws inside the try
                // block, so it is logged and gives false.
                File.WriteAllBytes(path, fileContents);
                success = true;
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }
            
            return success;
        }

        /// <summary>
        /// Create a directory (including any parent directories that need to be
        /// created in order to create the requested directory) on the file system device
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path of the directory to create</param>
        /// <returns></returns>
        public bool CreateDirectory(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                // Succeeds when the directory already exists, so true does not mean that something
                // new was created.
                Directory.CreateDirectory(path);
                success = true;
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }
            
            return success;
        }
        /// <summary>
        /// Delete a directory
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path of the directory to delete</param>
        /// <returns></returns>
        public bool DeleteDirectory(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                // Recursive delete: all files and subdirectories go too. Deleting a missing
                // directory throws, which is logged and gives false.
                Directory.Delete(path, true);
                success = true;
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            return success;
        }
        /// <summary>
        /// Move a directory
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="sourcePath">Full path of directory to move</param>
        /// <param name="destinationPath">Full desired final path of the directory to move</param>
        /// <returns></returns>
        public bool MoveDirectory(DeviceDescriptor device, string sourcePath, string destinationPath)
        {
            if ((string.IsNullOrEmpty(sourcePath)) || (System.IO.Path.IsPathRooted(sourcePath) == false))
            {
                throw new ArgumentException("Invalid argument", "sourcePath");
            }
            if ((string.IsNullOrEmpty(destinationPath)) || (System.IO.Path.IsPathRooted(destinationPath) == false))
            {
                throw new ArgumentException("Invalid argument", "destinationPath");
            }

            // Both ends must be on this device. Directory.Move cannot cross volumes anyway, but
            // this check turns that case into a SecurityException instead of a logged false.
            if ((false == sourcePath.StartsWith(device.Name)) || (false == destinationPath.StartsWith(device.Name)))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                Directory.Move(sourcePath, destinationPath);
                success = true;
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }


            return success;
        }

        /// <summary>
        /// Move a file
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="sourcePath">Full path of file to move</param>
        /// <param name="destinationPath">Full desired final path of the file to move</param>
        /// <returns></returns>
        public bool MoveFile(DeviceDescriptor device, string sourcePath, string destinationPath)
        {
            if ((string.IsNullOrEmpty(sourcePath)) || (System.IO.Path.IsPathRooted(sourcePath) == false))
            {
                throw new ArgumentException("Invalid argument", "sourcePath");
            }
            if ((string.IsNullOrEmpty(destinationPath)) || (System.IO.Path.IsPathRooted(destinationPath) == false))
            {
                throw new ArgumentException("Invalid argument", "destinationPath");
            }

            if ((false == sourcePath.StartsWith(device.Name)) || (false == destinationPath.StartsWith(device.Name)))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                // File.Move fails if the destination already exists, which gives false.
                File.Move(sourcePath, destinationPath);
                success = true;
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }


            return success;
        }
        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path of the file to delete</param>
        /// <returns></returns>
        public bool DeleteFile(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                // File.Delete does not throw for a missing file, so true is returned even when
                // there was nothing to delete.
                File.Delete(path);
                success = true;
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }


            return success;
        }

        /// <summary>
        /// Test the existence of a file
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path of the file to test</param>
        /// <returns></returns>
        public bool DoesFileExist(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                // File.Exists itself returns false instead of throwing on most errors, so false
                // can mean either missing or inaccessible.
                success = File.Exists(path);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            return success;
        }

        

        /// <summary>
        /// Test the existence of a directory
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">THe full path of the directory to test</param>
        /// <returns></returns>
        public bool DoesDirectoryExist(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            bool success = false;

            try
            {
                success = Directory.Exists(path);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }
            
            return success;
        }

        /// <summary>
        /// Gets the LastWriteTime of the specified path
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path to check for its LastWriteTime value.</param>
        /// <returns>The last write time, or DateTime.MinValue if an error occurs</returns>
        public DateTime GetLastFileWriteTime(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            DateTime recentTime = DateTime.MinValue;

            try
            {
                // For a missing file, File.GetLastWriteTime returns a fixed 1601 date converted to
                // local time, not MinValue. So MinValue only signals an exception.
                recentTime = File.GetLastWriteTime(path);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }
            
            return recentTime;
        }

        /// <summary>
        /// Get a list of files from the media
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path to list the files of</param>
        /// <returns>An array of file names or null if an error occurs</returns>
        public string[] ListFiles(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            string[] fileEntries = null;

            try
            {
                // Top level only. Returns full paths.
                fileEntries = Directory.GetFiles(path);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            return fileEntries;
        }

        /// <summary>
        /// Get a list of files from the media, including all subdirectories
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path to list the files of</param>
        /// <param name="searchPattern">The search pattern the file names must match</param>
        /// <returns>An array of file names</returns>
        public string[] ListFiles(DeviceDescriptor device, string path, string searchPattern)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            List<string> fileNames = new List<string>();

            try
            {
                // Windows matches short 8.3 names too, so "*.txt" also returns e.g. "a.txtx". The
                // filter below keeps only names that really end with the extension.
                string[] fileEntries = Directory.GetFiles(path, searchPattern, SearchOption.AllDirectories);
                // Matches three-character extension patterns such as "*.jpg" or "IMG*.jpg". The
                // extension is then ".jpg", taken from the last "*.", and is compared without
                // regard to case, as Windows matches it.
                if (System.Text.RegularExpressions.Regex.IsMatch(searchPattern, @"\*\.\w{3}"))
                {
                    string extension = searchPattern.Substring(searchPattern.LastIndexOf("*.") + 1);

                    foreach(string fileName in fileEntries)
                    {
                        if (fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                        {
                            fileNames.Add(fileName);
                        }
                    }
                }
                else
                {
                    // Other patterns return the raw results unfiltered.
                    return fileEntries;
                }
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            // On error this overload returns an empty array, not null.
            return fileNames.ToArray();
        }

        /// <summary>
        /// Get a list of subdirectories from the media
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full path to list the files of</param>
        /// <returns>An array of file names or null if an error occurs</returns>
        public string[] ListDirectories(DeviceDescriptor device, string path)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            string[] dirEntries = null;

            try
            {
                dirEntries = Directory.GetDirectories(path);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            return dirEntries;
        }

        /// <summary>
        /// Method used to list the current directories from the media.
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <param name="path">The full directory path of the directories to list.</param>
        /// <param name="searchPattern">Use a search pattern like "TEST*.*". Please refrain from using complicated searche patterns.
        /// The search pattern cannot contain ".." sequence etc.</param>
        /// <returns>An array of strings holding the directory paths. Null if an error occurs</returns>
        public string[] ListDirectories(DeviceDescriptor device, string path, string searchPattern)
        {
            if ((string.IsNullOrEmpty(path)) || (System.IO.Path.IsPathRooted(path) == false))
            {
                throw new ArgumentException("Invalid argument", "path");
            }

            if (false == path.StartsWith(device.Name))
            {
                // User is trying to operate on another device than the one given. This is not permitted
                throw new SecurityException("Illegal cross-path operation");
            }

            string[] dirEntries = null;

            try
            {
                // Directory.GetDirectories rejects patterns that contain "..", which throws and
                // gives null.
                dirEntries = Directory.GetDirectories(path, searchPattern);
            }
            catch (Exception e)
            {
                Log.LogWarn(e.Message, e, e.GetType());
            }

            return dirEntries;
        }

        /// <summary>
        /// Get a list of connected devices
        /// </summary>
        /// <returns>A list of all drives connected to the system that represent an SD or CF Card</returns>
        public List<DeviceDescriptor> GetConnectedDevices()
        {
            List<DeviceDescriptor> ddList = new List<DeviceDescriptor>();

            try
            {
                // DriveType 2 is the WMI value for removable disks. A: and B: are excluded so that
                // legacy floppy drives are not listed.
                ObjectQuery query = new ObjectQuery("SELECT Name FROM Win32_LogicalDisk WHERE DriveType = '2' AND Name != 'A:' AND Name != 'B:'");
                
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                ManagementObjectCollection logicalDisks = searcher.Get();

                DeviceDescriptor dd;
                foreach (ManagementObject logicalDisk in logicalDisks)
                {
                    dd = new DeviceDescriptor();
                    // The trailing backslash makes Name a root such as "E:\". The StartsWith
                    // checks above depend on that form.
                    dd.Name = logicalDisk["Name"].ToString() + "\\";
                    dd.HasFileSystem = true;
                    dd.DeviceType = MCTransportTypes.TransportFileSystemDevice;

                    ddList.Add(dd);
                }
            }
            catch (Exception e)
            {
                Log.LogWarn("GetConnectedDevices()" + e.Message, e, e.GetType());
            }
            

            return ddList;
        }

        /// <summary>
        /// Returns the Solmetix.MediaController.Common.DeviceStatus
        /// </summary>
        /// <param name="device">The Solmetix.MediaController.Common.DeviceDescriptor that represents the device to operate on</param>
        /// <returns></returns>
        public DeviceStatus GetMediaStatus(DeviceDescriptor device)
        {
            // Stays DeviceError only if an exception happens. A missing root gives
            // MediaNotPresent.
            DeviceStatus status = DeviceStatus.MediaDeviceStatusDeviceError;

            try
            {
                // With an empty card reader drive the root cannot be read, so Directory.Exists
                // gives false. The error mode set in the constructor keeps this from showing a
                // prompt.
                if (System.IO.Directory.Exists(device.Name))
                {
                    status = DeviceStatus.MediaDeviceStatusNoError;
                }
                else
                {
                    status = DeviceStatus.MediaDeviceStatusMediaNotPresent;
                }
            }
            catch (Exception e)
            {
                Log.LogWarn("GetMediaStatus()" + e.Message, e, e.GetType());
            }
            
            return status;
        }
    }
}
