/*
 * Covers DeviceDescriptor equality and hashing, how GenericReader.ToMediaDescriptor fills a
 * MediaDescriptor from a reader's properties, and the protected helpers that raise a reader's
 * events. It also checks that StandardLogger passes an error on to Log. TestReader is the reader
 * these tests use: each of its properties returns a distinct fixed value, so any swapped field in
 * the copy shows up. Its device operations throw NotSupportedException, since none of these tests
 * reaches them. Unlike LoggerTests, the StandardLogger test runs in the test's own AppDomain with
 * whatever configuration that domain has.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solmetix.Logger;
using Solmetix.MediaController;
using Solmetix.MediaController.Common;
using Xunit;

namespace Solmetix.Tests
{
    public class MediaControllerTests
    {
        /// <summary>
        /// The numbered suffixes 1 to 8 make each value traceable to the MediaDescriptor member it
        /// ends up in.
        /// </summary>
        private class TestReader : GenericReader
        {
            /// <summary>
            /// These two fields back MediaPresent and RICardPresent, so each test can choose the
            /// reader's state.
            /// </summary>
            public bool Present, RICard;

            public override string LastDeviceSerialNumber => "SN-1";
            public override string LastDeviceModel => "Model-2";
            public override string LastDeviceFirmwareVersion => "FW-3";
            public override string LastDataFormatVersion => "DFV-4";
            public override string LastDeviceIdentifier => "ID-5";
            public override string Name => "Reader-6";
            public override MCTransportTypes TransportType => MCTransportTypes.NFC_READER;
            public override List<MediaControllerLogType> SupportedLogTypes => null;
            public override bool RICardPresent => RICard;
            public override bool MediaPresent => Present;
            public override string DataFormatType => "DFT-7";
            public override string Location => "Loc-8";
            public override bool DataEncryptionCapable => true;

            /// <summary>
            /// Throwing keeps any unexpected call into the device operations from passing
            /// unnoticed.
            /// </summary>
            public override MediaControllerStatus ReadLog(string deviceIdentifier, MediaControllerLogType logTypeToRead, uint latestAppSessionIDSync, out LogContainer logContainer) => throw new NotSupportedException();
            public override MediaControllerStatus CopyImage(string deviceIdentifier, string outputPath) => throw new NotSupportedException();
            public override MediaControllerStatus WriteImageRaw(byte[] bytes) => throw new NotSupportedException();
            public override MediaControllerStatus ReadImageRaw(out byte[] bytes) => throw new NotSupportedException();
            public override MediaControllerStatus ReadSettings(out List<Setting> settings) => throw new NotSupportedException();
            public override MediaControllerStatus WriteSettings(List<Setting> settings, bool verifyDelivery) => throw new NotSupportedException();
            public override MediaControllerStatus Erase(string deviceIdentifier) => throw new NotSupportedException();
            public override MediaControllerStatus CheckCardForErrors() => throw new NotSupportedException();
            public override MediaControllerStatus ReadDeviceIdentifiers(out List<string> deviceIdentifiers) => throw new NotSupportedException();
            public override MediaControllerStatus IsMediaEmpty(out bool isEmpty) => throw new NotSupportedException();
            public override MediaControllerStatus InitializeMedia(DeviceMediaClass mediaClass) => throw new NotSupportedException();
            public override MediaControllerStatus UninitializeMedia(DeviceMediaClass mediaClass) => throw new NotSupportedException();
            public override string GetDeviceModelNumber(string deviceIdentifier) => throw new NotSupportedException();
            public override string GetDeviceFirmWareVersion(string deviceIdentifier) => throw new NotSupportedException();
            public override bool GetDataEncryptionCapable(string deviceIdentifier) => throw new NotSupportedException();
            public override string GetDeviceSerialNumber(string deviceIdentifier) => throw new NotSupportedException();
            public override MediaControllerStatus GetRequiredPropertyNames(string deviceIdentifier, out List<MCDevicePropertyNames> requiredPropertyNames) => throw new NotSupportedException();
            public override MediaControllerStatus GetOptionalPropertyNames(string deviceIdentifier, out List<MCDevicePropertyNames> optionalPropertyNames) => throw new NotSupportedException();
            public override MediaControllerStatus ReadProperties(List<MCDevicePropertyNames> propertyNames, string deviceIdentifier, out Dictionary<MCDevicePropertyNames, string> propertyValues) => throw new NotSupportedException();

            /// <summary>
            /// Calls the four protected event helpers in a fixed order, passing the given sender
            /// and arguments unchanged. A test can then check both the order and that nothing was
            /// replaced on the way.
            /// </summary>
            public void RaiseAll(GenericReader sender, ReaderEventArgs card, ReaderProgressEventArgs progress, ReadDoneEventArgs done)
            {
                ProgressUpdate(sender, progress);
                CardInsertedUpdate(sender, card);
                CardRemovedUpdate(sender, card);
                ReaderDoneReading(sender, done);
            }
        }

        [Fact]
        public void DeviceDescriptorIdentityRestsOnNameAlone()
        {
            // Two descriptors share the name "E:\\" but differ in type and file system; the third
            // has another name.
            DeviceDescriptor flash = new DeviceDescriptor { Name = "E:\\", DeviceType = MCTransportTypes.FLASH_CARD, HasFileSystem = true };
            DeviceDescriptor sameName = new DeviceDescriptor { Name = "E:\\", DeviceType = MCTransportTypes.NFC_READER };
            DeviceDescriptor other = new DeviceDescriptor { Name = "F:\\", DeviceType = MCTransportTypes.FLASH_CARD, HasFileSystem = true };

            // Equality looks at Name alone, so DeviceType and HasFileSystem make no difference.
            Assert.True(flash.Equals(sameName));
            Assert.False(flash.Equals(other));
            // An object that is not a DeviceDescriptor, here a boxed int, compares unequal without
            // throwing, and so does null.
            Assert.False(flash.Equals("E:\\".GetHashCode()));
            Assert.False(flash.Equals(null));
            // The two-argument Equals and GetHashCode serve as the comparer forms, and the hash is
            // that of the name.
            Assert.True(flash.Equals(flash, sameName));
            Assert.False(flash.Equals(flash, other));
            Assert.Equal("E:\\".GetHashCode(), flash.GetHashCode(sameName));
            // Used as comparer, flash makes the set keep only one of the two "E:\\" entries, so
            // three descriptors give a count of 2.
            Assert.Equal(2, new HashSet<DeviceDescriptor>(new[] { flash, sameName, other }, flash).Count);
            // ToString gives the device type, then " Reader: ", then the name.
            Assert.Equal("NFC_READER Reader: E:\\", sameName.ToString());
            // A descriptor with no Name throws from GetHashCode, because the hash is taken from
            // the name.
            Assert.Throws<NullReferenceException>(() => new DeviceDescriptor().GetHashCode());
        }

        [Fact]
        public void ToMediaDescriptorCopiesTheReaderState()
        {
            // ReaderID is expected to come out as MediaID.
            TestReader reader = new TestReader { Present = true, RICard = true, ReaderID = 42 };

            MediaDescriptor md = reader.ToMediaDescriptor();

            Assert.Equal("Reader-6", md.Name);
            Assert.Equal("Loc-8", md.Location);
            Assert.True(md.MediaPresent);
            Assert.True(md.RICardPresent);
            Assert.Equal("DFT-7", md.DataFormatType);
            // The data format version comes from LastDataFormatVersion; the serial number,
            // identifier, model and firmware below come from their matching Last properties.
            Assert.Equal("DFV-4", md.DataFormatVersion);
            Assert.Equal(42, md.MediaID);
            Assert.Equal(MCTransportTypes.NFC_READER, md.TransportMedia);
            Assert.Equal("SN-1", md.DeviceSN);
            Assert.Equal("ID-5", md.DeviceIdentifier);
            Assert.Equal("Model-2", md.DeviceModel);
            Assert.Equal("FW-3", md.DeviceFirmwareVersion);
            Assert.True(md.DataEncryptionCapable);
        }

        [Fact]
        public void ToMediaDescriptorReportsNoRICardWithoutMedia()
        {
            // RICard is true, but with no media present the copy reports no RICard either.
            MediaDescriptor md = new TestReader { Present = false, RICard = true }.ToMediaDescriptor();

            Assert.False(md.MediaPresent);
            Assert.False(md.RICardPresent);
        }

        [Fact]
        public void EventHelpersCallTheirHandlersAndNeedNone()
        {
            TestReader reader = new TestReader();
            TestReader sender = new TestReader();
            ReaderEventArgs card = new ReaderEventArgs();
            ReaderProgressEventArgs progress = new ReaderProgressEventArgs();
            ReadDoneEventArgs done = new ReadDoneEventArgs();

            // No handlers are attached yet, so this first call must not throw; each helper has to
            // cope with an event that has no subscribers.
            reader.RaiseAll(sender, card, progress, done);

            List<string> calls = new List<string>();
            // Each handler checks that it got the very sender and argument objects passed in, then
            // records its name. The list therefore shows the order in which the helpers fired.
            reader.ProgressEvent += (s, e) => { Assert.Same(sender, s); Assert.Same(progress, e); calls.Add("progress"); };
            reader.CardInsertedEvent += (s, e) => { Assert.Same(sender, s); Assert.Same(card, e); calls.Add("inserted"); };
            reader.CardRemovedEvent += (s, e) => { Assert.Same(sender, s); Assert.Same(card, e); calls.Add("removed"); };
            reader.ReaderDoneReadingEvent += (s, e) => { Assert.Same(sender, s); Assert.Same(done, e); calls.Add("done"); };
            reader.RaiseAll(sender, card, progress, done);

            Assert.Equal(new[] { "progress", "inserted", "removed", "done" }, calls);
        }

        [Fact]
        public void StandardLoggerHandsTheErrorToTheLog()
        {
            // A fresh GUID makes the line findable in a log file that other tests in this domain
            // may also write to.
            string message = "standard logger " + Guid.NewGuid();

            // GetInstance supplies the StandardLogger, which should pass message, exception and
            // type on to Log in the current AppDomain.
            StandardLogger.GetInstance().LogError(message, new InvalidOperationException("inner failure"), typeof(MediaControllerTests));

            // The file is the one Log resolved from this domain's own configuration.
            string line = Array.Find(File.ReadAllLines(Log.FullyQualifiedLogFileName), l => l.Contains(message));
            // The line holds the level, the type, the message and then the inner exception's
            // message.
            Assert.Contains("[ERROR] Solmetix.Tests.MediaControllerTests " + message + " inner failure", line);
        }
    }
}
