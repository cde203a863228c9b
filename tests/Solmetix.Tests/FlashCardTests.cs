/*
 * xUnit builds a new instance per test, so each test gets its own card folder. That folder is
 * named in STUB_WMI_REMOVABLE_DISKS before GetConnectedDevices runs and cleared again in Dispose.
 * Every call goes through IMediaControllerCommunicator with paths formed as the device Name plus a
 * backslash-separated relative path. Results are checked both through the communicator and
 * directly on the folder with System.IO.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using Solmetix.Logger;
using Solmetix.MediaController.Common;
using Solmetix.MediaController.HardwareLogic;
using Xunit;

namespace Solmetix.Tests
{
    /// <summary>
    /// File jobs through DirectCommunicator on folders that the WMI stand-in reports as removable
    /// disks (STUB_WMI_REMOVABLE_DISKS).
    /// </summary>
    public class FlashCardTests : IDisposable
    {
        private readonly TempFolder card = new TempFolder();
        private readonly IMediaControllerCommunicator communicator = DirectCommunicator.GetInstance();
        private readonly DeviceDescriptor device;

        public FlashCardTests()
        {
            Environment.SetEnvironmentVariable("STUB_WMI_REMOVABLE_DISKS", card.Path);
            // Single fails unless exactly one flash card device is found, so the variable must
            // name only this folder at this point; reader devices are filtered out by type.
            device = communicator.GetConnectedDevices().Single(d => d.DeviceType == MCTransportTypes.FLASH_CARD);
        }

        public void Dispose()
        {
            // Cleared before the folder is deleted, so it is no longer reported as a disk.
            Environment.SetEnvironmentVariable("STUB_WMI_REMOVABLE_DISKS", null);
            card.Dispose();
        }

        private string OnCard(string path)
        {
            // Name ends with a backslash, so OnCard("data.bin") gives the folder path, a
            // backslash, then data.bin.
            return device.Name + path;
        }

        private static string[] Names(string[] paths)
        {
            // Backslashes become slashes first so that GetFileName on Unix splits on them too.
            // OrderBy uses the culture-aware comparer, so a.txt, c.txt, LOG2.txt sort in that
            // order; ordinal order would put LOG2.txt first.
            return paths.Select(p => Path.GetFileName(p.Replace('\\', '/'))).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void EachRemovableDiskIsAFlashCardDevice()
        {
            using (TempFolder second = new TempFolder())
            {
                // Replaces the constructor's value with two folders, separated by ';', in the
                // order the device list reports them.
                Environment.SetEnvironmentVariable("STUB_WMI_REMOVABLE_DISKS", card.Path + ";" + second.Path);

                DeviceDescriptor[] devices = communicator.GetConnectedDevices().Where(d => d.HasFileSystem).ToArray();

                // Devices come back in that order, each named as its folder path plus a backslash.
                Assert.Equal(new[] { card.Path + "\\", second.Path + "\\" }, devices.Select(d => d.Name));
                Assert.All(devices, d => Assert.Equal(MCTransportTypes.FLASH_CARD, d.DeviceType));
            }
        }

        [Fact]
        public void FilesAreWrittenReadMovedAndDeleted()
        {
            // 250 checks that a byte above 127 comes back unchanged.
            byte[] contents = { 1, 2, 3, 250 };

            Assert.True(communicator.WriteFile(device, OnCard("data.bin"), contents));
            Assert.Equal(contents, communicator.ReadFile(device, OnCard("data.bin")));
            // Reading the folder directly shows the write reached disk under that file name.
            Assert.Equal(contents, File.ReadAllBytes(Path.Combine(card.Path, "data.bin")));
            Assert.True(communicator.DoesFileExist(device, OnCard("data.bin")));
            // The reported time must equal the local time File.GetLastWriteTime gives.
            Assert.Equal(File.GetLastWriteTime(Path.Combine(card.Path, "data.bin")), communicator.GetLastFileWriteTime(device, OnCard("data.bin")));

            Assert.True(communicator.MoveFile(device, OnCard("data.bin"), OnCard("moved.bin")));
            Assert.False(communicator.DoesFileExist(device, OnCard("data.bin")));
            Assert.Equal(contents, communicator.ReadFile(device, OnCard("moved.bin")));

            Assert.True(communicator.DeleteFile(device, OnCard("moved.bin")));
            Assert.False(File.Exists(Path.Combine(card.Path, "moved.bin")));
        }

        [Fact]
        public void DirectoriesAreCreatedMovedAndDeleted()
        {
            // Creating logs\2024 also creates logs, and the backslash becomes a subfolder on disk.
            Assert.True(communicator.CreateDirectory(device, OnCard("logs\\2024")));
            Assert.True(Directory.Exists(Path.Combine(card.Path, "logs", "2024")));
            Assert.True(communicator.DoesDirectoryExist(device, OnCard("logs")));

            // The subfolder moves along with its parent, so archive\2024 exists afterwards.
            Assert.True(communicator.MoveDirectory(device, OnCard("logs"), OnCard("archive")));
            Assert.False(communicator.DoesDirectoryExist(device, OnCard("logs")));
            Assert.True(communicator.DoesDirectoryExist(device, OnCard("archive\\2024")));

            // A folder that still holds a subfolder is deleted.
            Assert.True(communicator.DeleteDirectory(device, OnCard("archive")));
            Assert.False(Directory.Exists(Path.Combine(card.Path, "archive")));
        }

        [Fact]
        public void FilesAndDirectoriesAreListed()
        {
            // LOG1 holds c.txt and LOG2.txt, so the results below show which calls look into
            // subfolders.
            Directory.CreateDirectory(Path.Combine(card.Path, "LOG1"));
            Directory.CreateDirectory(Path.Combine(card.Path, "other"));
            File.WriteAllText(Path.Combine(card.Path, "a.txt"), "a");
            File.WriteAllText(Path.Combine(card.Path, "b.txtx"), "b");
            File.WriteAllText(Path.Combine(card.Path, "LOG1", "c.txt"), "c");
            File.WriteAllText(Path.Combine(card.Path, "LOG1", "LOG2.txt"), "d");

            // Without a pattern only top-level files are listed. With *.txt, c.txt and LOG2.txt
            // from LOG1 appear too, while b.txtx does not.
            Assert.Equal(new[] { "a.txt", "b.txtx" }, Names(communicator.ListFiles(device, device.Name)));
            Assert.Equal(new[] { "a.txt", "c.txt", "LOG2.txt" }, Names(communicator.ListFiles(device, device.Name, "*.txt")));
            // Only LOG2.txt matches: LOG1 is a folder, and c.txt lacks the prefix.
            Assert.Equal(new[] { "LOG2.txt" }, Names(communicator.ListFiles(device, device.Name, "LOG*.txt")));
            // Folders are listed only at the top level; LOG* keeps LOG1 and drops other.
            Assert.Equal(new[] { "LOG1", "other" }, Names(communicator.ListDirectories(device, device.Name)));
            Assert.Equal(new[] { "LOG1" }, Names(communicator.ListDirectories(device, device.Name, "LOG*")));
        }

        [Fact]
        public void MediaStatusTellsWhetherTheFolderIsThere()
        {
            Assert.Equal(DeviceStatus.MediaDeviceStatusNoError, communicator.GetMediaStatus(device));

            // A descriptor made by hand for a folder that doesn't exist gives MediaNotPresent, so
            // it need not come from GetConnectedDevices.
            DeviceDescriptor removed = new DeviceDescriptor { Name = card.Combine("gone") + "\\", DeviceType = MCTransportTypes.FLASH_CARD, HasFileSystem = true };
            Assert.Equal(DeviceStatus.MediaDeviceStatusMediaNotPresent, communicator.GetMediaStatus(removed));
        }

        [Fact]
        public void BadPathsAndDevicesAreRefused()
        {
            // Empty and relative paths give ArgumentException. Absolute paths outside the device's
            // folder give SecurityException, for either argument of a move.
            Assert.Throws<System.ArgumentException>(() => communicator.ReadFile(device, ""));
            Assert.Throws<System.ArgumentException>(() => communicator.WriteFile(device, "relative.bin", new byte[1]));
            Assert.Throws<System.ArgumentException>(() => communicator.MoveFile(device, OnCard("a"), "relative"));
            Assert.Throws<SecurityException>(() => communicator.ReadFile(device, "/etc/hostname"));
            Assert.Throws<SecurityException>(() => communicator.MoveDirectory(device, OnCard("a"), "/tmp/elsewhere"));

            // A descriptor with HasFileSystem false, or of type NFC_READER, is refused file jobs
            // with the message Incorrect device type. A flash card is refused byte jobs the same
            // way.
            DeviceDescriptor noFileSystem = new DeviceDescriptor { Name = device.Name, DeviceType = MCTransportTypes.FLASH_CARD };
            DeviceDescriptor reader = new DeviceDescriptor { Name = device.Name, DeviceType = MCTransportTypes.NFC_READER };
            Assert.Equal("Incorrect device type", Assert.Throws<System.ArgumentException>(() => communicator.ListFiles(noFileSystem, device.Name)).Message);
            Assert.Equal("Incorrect device type", Assert.Throws<System.ArgumentException>(() => communicator.DeleteFile(reader, OnCard("a"))).Message);
            Assert.Equal("Incorrect device type", Assert.Throws<System.ArgumentException>(() => communicator.ReadBytes(device, 1, 0)).Message);
        }

        [Fact]
        public void IOFailuresAreLoggedAndGiveFalseOrNull()
        {
            // Missing files and folders don't throw: reads and listings give null, and other jobs
            // give false.
            Assert.Null(communicator.ReadFile(device, OnCard("missing.bin")));
            Assert.False(communicator.MoveFile(device, OnCard("missing.bin"), OnCard("other.bin")));
            Assert.False(communicator.DeleteDirectory(device, OnCard("missing")));
            Assert.Null(communicator.ListDirectories(device, OnCard("missing")));

            // Failures are logged as warnings that carry the exception type and the path, in the
            // file Log.FullyQualifiedLogFileName names.
            string log = File.ReadAllText(Log.FullyQualifiedLogFileName);
            Assert.Contains("[WARN] System.IO.FileNotFoundException", log);
            Assert.Contains("missing.bin", log);
        }
    }
}
