/*
 * Defines the common base for media readers. Subclasses supply device identity, media state and
 * the read, write, erase and property operations. Each operation returns a MediaControllerStatus
 * and hands data back through out parameters. The base class keeps only ReaderID. It adds helpers
 * that subclasses call to raise the card, progress and done-reading events, a snapshot into
 * MediaDescriptor built from the current property values, a byte-array comparison and a dispose
 * pattern whose hook does nothing until overridden.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Solmetix.MediaController.Common;

namespace Solmetix.MediaController
{
    public abstract class GenericReader : IDisposable
    {
        /// <summary>
        /// ToMediaDescriptor copies these five values into the descriptor exactly as the subclass
        /// returns them at call time.
        /// </summary>
        public abstract string LastDeviceSerialNumber { get; }
        public abstract string LastDeviceModel { get; }
        public abstract string LastDeviceFirmwareVersion { get; }
        public abstract string LastDataFormatVersion { get; }
        public abstract string LastDeviceIdentifier { get; }

        public abstract string Name { get; }
        public abstract MCTransportTypes TransportType { get; }
        public abstract List<MediaControllerLogType> SupportedLogTypes { get; }
        public abstract bool RICardPresent { get; }
        public abstract bool MediaPresent { get; }
        public abstract string DataFormatType { get; }
        public abstract string Location { get; }
        public abstract bool DataEncryptionCapable { get; }


        /// <summary>
        /// ReaderID is the only value the base class stores itself, and ToMediaDescriptor copies it
        /// into MediaID. It has a public setter and is never assigned here.
        /// </summary>
        public int ReaderID { get; set; }

        /// <summary>
        /// The operations report success or failure through MediaControllerStatus, so callers
        /// should check it before using anything returned in an out parameter.
        /// </summary>
        public abstract MediaControllerStatus ReadLog(string deviceIdentifier, MediaControllerLogType logTypeToRead, uint latestAppSessionIDSync, out LogContainer logContainer);
        public abstract MediaControllerStatus CopyImage(string deviceIdentifier, string outputPath);
        public abstract MediaControllerStatus WriteImageRaw(byte[] bytes);
        public abstract MediaControllerStatus ReadImageRaw(out byte[] bytes);
        public abstract MediaControllerStatus ReadSettings(out List<Setting> settings);
        public abstract MediaControllerStatus WriteSettings(List<Setting> settings, bool verifyDelivery);
        public abstract MediaControllerStatus Erase(string deviceIdentifier);
        public abstract MediaControllerStatus CheckCardForErrors();
        public abstract MediaControllerStatus ReadDeviceIdentifiers(out List<string> deviceIdentifiers);
        public abstract MediaControllerStatus IsMediaEmpty(out bool isEmpty);
        public abstract MediaControllerStatus InitializeMedia(DeviceMediaClass mediaClass);
        public abstract MediaControllerStatus UninitializeMedia(DeviceMediaClass mediaClass);
        
        public abstract String GetDeviceModelNumber(String deviceIdentifier);
        public abstract String GetDeviceFirmWareVersion(String deviceIdentifier);
        public abstract Boolean GetDataEncryptionCapable(String deviceIdentifier);
        public abstract String GetDeviceSerialNumber(String deviceIdentifier);
        
        
        public abstract MediaControllerStatus GetRequiredPropertyNames(String deviceIdentifier, out List<MCDevicePropertyNames> requiredPropertyNames);
        public abstract MediaControllerStatus GetOptionalPropertyNames(String deviceIdentifier, out List<MCDevicePropertyNames> optionalPropertyNames);
        public abstract MediaControllerStatus ReadProperties(List<MCDevicePropertyNames> propertyNames, String deviceIdentifier, out Dictionary<MCDevicePropertyNames, String> propertyValues);


        public event CardEventDelegate CardInsertedEvent;
        public event CardEventDelegate CardRemovedEvent;
        public event ReaderProgressDelegate ProgressEvent;
        public event ReaderDoneReadingDelegate ReaderDoneReadingEvent;

        /// <summary>
        /// The property calls StandardLogger.GetInstance on every access instead of holding a
        /// reference.
        /// </summary>
        protected static IMediaControllerLogger MediaControllerLogger => StandardLogger.GetInstance();

        /// <summary>
        /// The raisers check for subscribers first, because invoking an event that has none throws
        /// NullReferenceException. The sender is passed in by the caller rather than taken as this.
        /// </summary>
        protected void ProgressUpdate(GenericReader sender, ReaderProgressEventArgs e)
        {
            if (ProgressEvent != null)
            {
                ProgressEvent(sender, e);
            }
        }

        protected void CardInsertedUpdate(GenericReader sender, ReaderEventArgs e)
        {
            if (CardInsertedEvent != null)
            {
                CardInsertedEvent(sender, e);
            }
        }

        protected void CardRemovedUpdate(GenericReader sender, ReaderEventArgs e)
        {
            if (CardRemovedEvent != null)
            {
                CardRemovedEvent(sender, e);
            }
        }

        protected void ReaderDoneReading(GenericReader sender, ReadDoneEventArgs e)
        {
            if (ReaderDoneReadingEvent != null)
            {
                ReaderDoneReadingEvent(sender, e);
            }
        }

        /// <summary>
        /// The method builds a fresh descriptor by reading each property once, except MediaPresent,
        /// which is read twice. Subclass getters therefore run at call time and may do device work.
        /// </summary>
        public MediaDescriptor ToMediaDescriptor()
        {
            MediaDescriptor md = new MediaDescriptor();
            md.Name = this.Name;
            md.Location = this.Location;
            md.MediaPresent = MediaPresent;
            // RICardPresent is forced to false when no media is present, whatever the subclass
            // getter returns. For example, MediaPresent false with RICardPresent true gives a
            // descriptor with RICardPresent false.
            if (MediaPresent)
                md.RICardPresent = RICardPresent;
            else
                md.RICardPresent = false;
            md.DataFormatType = DataFormatType;
            md.DataFormatVersion = LastDataFormatVersion;
            md.MediaID = this.ReaderID;
            md.TransportMedia = TransportType;
            md.DeviceSN = this.LastDeviceSerialNumber;
            md.DeviceIdentifier = this.LastDeviceIdentifier;
            md.DeviceModel = this.LastDeviceModel;
            md.DeviceFirmwareVersion = this.LastDeviceFirmwareVersion;
            md.DataEncryptionCapable = this.DataEncryptionCapable;
            return md;
        }

        /// <summary>
        /// Arrays of different length are unequal at once. Otherwise the loop stops at the first
        /// mismatch. For example, {1,2,3} against {1,2,4} returns false at index 2, and two empty
        /// arrays return true. A null argument throws when its Length is read.
        /// </summary>
        protected Boolean AreByteArraysEqual(Byte[] array1, Byte[] array2)
        {
            Boolean isEqual = false;

            if (array1.Length != array2.Length)
            {
                isEqual = false;
            }
            else
            {
                isEqual = true;
                for (int index = 0; index < array1.Length; index++)
                {
                    if (array1[index] != array2[index])
                    {
                        isEqual = false;
                        break;
                    }
                }
            }

            return isEqual;
        }


        /// <summary>
        /// Dispose forwards to the virtual overload with disposing set to true, so subclasses
        /// release their resources by overriding that overload.
        /// </summary>
        public void Dispose()
        { Dispose(true); }

        /// <summary>
        /// The base implementation is empty. A true disposing value means the call came through
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }
    }
}
