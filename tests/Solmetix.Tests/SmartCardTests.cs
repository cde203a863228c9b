/*
 * Drives DirectCommunicator against smart-card readers and running services described by
 * environment variables. The constructor lists three readers in STUB_SCARD_READERS as
 * name|type|card file entries separated by ';'. Two of them get 16-byte card files; the third
 * reader's file is left missing. SCardSvr is listed among STUB_RUNNING_SERVICES, and Dispose
 * clears every variable and deletes the folder. xUnit builds a new instance per test, so each test
 * starts from this setup. The context tests read SCReaderLogic's static contextList through
 * reflection and call SCardReleaseContext directly to see which handles are still live.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Solmetix.MediaController.Common;
using Solmetix.MediaController.HardwareLogic;
using Xunit;

namespace Solmetix.Tests
{
    /// <summary>
    /// Byte jobs through DirectCommunicator on the stand-in readers (STUB_SCARD_READERS), with the
    /// smart-card service running or not (STUB_RUNNING_SERVICES).
    /// </summary>
    public class SmartCardTests : IDisposable
    {
        /// <summary>
        /// SCardReleaseContext returns zero when it releases a live context and a nonzero error
        /// otherwise, which lets the tests tell live contexts from released ones.
        /// </summary>
        [DllImport("libwinscard.so")]
        private static extern int SCardReleaseContext(ulong context);

        private readonly TempFolder cards = new TempFolder();
        private readonly IMediaControllerCommunicator communicator = DirectCommunicator.GetInstance();

        public SmartCardTests()
        {
            File.WriteAllBytes(cards.Combine("ez.card"), new byte[16]);
            File.WriteAllBytes(cards.Combine("springer.card"), new byte[16]);
            Environment.SetEnvironmentVariable("STUB_RUNNING_SERVICES", "Spooler;SCardSvr");
            Environment.SetEnvironmentVariable("STUB_SCARD_READERS",
                "EZ Reader 0|EZTAGG|" + cards.Combine("ez.card") + ";Springer Reader 1|SPRINGER_MICROSD|" + cards.Combine("springer.card") +
                ";Empty Reader 2|EZTAGG|" + cards.Combine("none.card"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("STUB_RUNNING_SERVICES", null);
            Environment.SetEnvironmentVariable("STUB_SCARD_READERS", null);
            Environment.SetEnvironmentVariable("STUB_WMI_REMOVABLE_DISKS", null);
            cards.Dispose();
        }

        /// <summary>
        /// Builds a reader descriptor from its name alone. Descriptors compare by name, so this
        /// matches the listed reader without calling GetConnectedDevices.
        /// </summary>
        private static DeviceDescriptor Reader(string name)
        {
            return new DeviceDescriptor { Name = name, DeviceType = MCTransportTypes.NFC_READER };
        }

        [Fact]
        public void ReadersAreListedBeforeFlashCards()
        {
            // The temporary folder is listed as a removable disk, so it shows up as a flash card
            // named with a trailing backslash.
            Environment.SetEnvironmentVariable("STUB_WMI_REMOVABLE_DISKS", cards.Path);

            List<DeviceDescriptor> devices = communicator.GetConnectedDevices();

            // Readers come first, in the order given in STUB_SCARD_READERS, with the disk after
            // them.
            Assert.Equal(new[] { "EZ Reader 0", "Springer Reader 1", "Empty Reader 2", cards.Path + "\\" }, devices.Select(d => d.Name));
            Assert.All(devices.Take(3), d => Assert.Equal(MCTransportTypes.NFC_READER, d.DeviceType));
            Assert.All(devices.Take(3), d => Assert.False(d.HasFileSystem));
            Assert.Equal(MCTransportTypes.FLASH_CARD, devices[3].DeviceType);
        }

        [Theory]
        [InlineData("EZ Reader 0", "ez.card")]
        [InlineData("Springer Reader 1", "springer.card")]
        public void BytesWrittenAreReadBackAcrossChunks(string reader, string cardFile)
        {
            DeviceDescriptor device = communicator.GetConnectedDevices().Single(d => d.Name == reader);
            // The 450 bytes are each i * 7 truncated to a byte, so the pattern wraps: i = 37 gives
            // 259, stored as 3.
            byte[] data = Enumerable.Range(0, 450).Select(i => (byte)(i * 7)).ToArray();

            // Writing at offset 0x123 (291) runs past the 16-byte card file, so the file grows to
            // 291 + 450 = 741 bytes.
            Assert.True(communicator.WriteBytes(device, (uint)data.Length, 0x123, data));

            Assert.Equal(data, communicator.ReadBytes(device, (uint)data.Length, 0x123));
            Assert.Equal(data, File.ReadAllBytes(cards.Combine(cardFile)).Skip(0x123).ToArray());
            // A 30-byte read at 0x123 + 190 must return data[190] through data[219], so reads
            // starting inside the written block line up too.
            Assert.Equal(data.Skip(190).Take(30), communicator.ReadBytes(device, 30, 0x123 + 190));
        }

        [Theory]
        [InlineData("EZ Reader 0", "ez.card")]
        [InlineData("Springer Reader 1", "springer.card")]
        public void ACardThatFailsToReadGivesAnErrorAndNoData(string reader, string cardFile)
        {
            // Putting a directory where the card file was makes the read fail.
            File.Delete(cards.Combine(cardFile));
            Directory.CreateDirectory(cards.Combine(cardFile));

            // The failure surfaces as a plain System.Exception whose message starts "ReadNBytes
            // error: ".
            Assert.StartsWith("ReadNBytes error: ", Assert.Throws<System.Exception>(() => communicator.ReadBytes(Reader(reader), 16, 0)).Message);
        }

        [Fact]
        public void MediaStatusTellsWhetherACardIsIn()
        {
            Assert.Equal(DeviceStatus.Present, communicator.GetMediaStatus(Reader("EZ Reader 0")));
            // The third reader's card file was never created, so that reader reports Absent.
            Assert.Equal(DeviceStatus.Absent, communicator.GetMediaStatus(Reader("Empty Reader 2")));
        }

        [Fact]
        public void DisposeReleasesTheContextsAndALaterCallEstablishesNewOnes()
        {
            // Reads first, so the communicator holds at least one context.
            Assert.NotNull(communicator.ReadBytes(Reader("EZ Reader 0"), 4, 0));
            // The dictionary object itself is kept, so its contents can be watched after Dispose.
            Dictionary<string, ulong> contexts = (Dictionary<string, ulong>)typeof(SCReaderLogic)
                .GetField("contextList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ulong[] released = contexts.Values.ToArray();
            Assert.NotEmpty(released);

            communicator.Dispose();

            Assert.Empty(contexts);
            // A second release of each old handle fails, which shows Dispose had already released
            // them.
            Assert.All(released, context => Assert.NotEqual(0, SCardReleaseContext(context)));
            // The next read establishes new contexts and returns the four zero bytes at the start
            // of the 16-byte card.
            Assert.Equal(new byte[4], communicator.ReadBytes(Reader("EZ Reader 0"), 4, 0));
            Assert.DoesNotContain(contexts.Values, released.Contains);
        }

        [Fact]
        public void ContextsThatTheServiceDroppedAreEstablishedAnewOnTheNextCall()
        {
            Assert.NotNull(communicator.ReadBytes(Reader("EZ Reader 0"), 4, 0));
            Assert.NotEmpty(communicator.GetConnectedDevices());
            Dictionary<string, ulong> contexts = (Dictionary<string, ulong>)typeof(SCReaderLogic)
                .GetField("contextList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Releasing every context here, outside the communicator, leaves it holding handles
            // that no longer work.
            Assert.All(contexts.Values, context => Assert.Equal(0, SCardReleaseContext(context)));

            // The first calls made on the stale contexts fail, returning null and an empty list.
            // The calls after them establish new contexts and succeed.
            Assert.Null(communicator.ReadBytes(Reader("EZ Reader 0"), 4, 0));
            Assert.Empty(communicator.GetConnectedDevices());

            Assert.Equal(new byte[4], communicator.ReadBytes(Reader("EZ Reader 0"), 4, 0));
            // Three readers and no flash card are expected, since STUB_WMI_REMOVABLE_DISKS is not
            // set in this test.
            Assert.Equal(3, communicator.GetConnectedDevices().Count);
        }

        [Fact]
        public void ByteJobsFailWithoutTheSmartCardServiceOrOnAFlashCard()
        {
            // SCardSvr is no longer among the running services.
            Environment.SetEnvironmentVariable("STUB_RUNNING_SERVICES", "Spooler");

            Assert.Null(communicator.ReadBytes(Reader("EZ Reader 0"), 4, 0));
            Assert.False(communicator.WriteBytes(Reader("EZ Reader 0"), 1, 0, new byte[1]));
            Assert.DoesNotContain(communicator.GetConnectedDevices(), d => d.DeviceType == MCTransportTypes.NFC_READER);

            DeviceDescriptor flash = new DeviceDescriptor { Name = cards.Path + "\\", DeviceType = MCTransportTypes.FLASH_CARD, HasFileSystem = true };
            // A flash-card descriptor is refused with a System.ArgumentException before any byte
            // job starts.
            Assert.Equal("Incorrect device type", Assert.Throws<System.ArgumentException>(() => communicator.WriteBytes(flash, 1, 0, new byte[1])).Message);
        }
    }
}
