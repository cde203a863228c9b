/*
 * Only auto-properties with no checks, so any combination of values can be set and nothing keeps
 * them in step.
 */
namespace Solmetix.MediaController.Common
{
    /// <summary>
    /// A snapshot of a reader and the media in it.
    /// </summary>
    public class MediaDescriptor
    {
        public string Name { get; set; }
        public string Location { get; set; }
        public bool MediaPresent { get; set; }
        public bool RICardPresent { get; set; }
        public string DataFormatType { get; set; }
        public string DataFormatVersion { get; set; }
        public int MediaID { get; set; }
        /// <summary>
        /// Takes FLASH_CARD or NFC_READER, which the transport-named members of MCTransportTypes
        /// share by value.
        /// </summary>
        public MCTransportTypes TransportMedia { get; set; }
        public string DeviceSN { get; set; }
        public string DeviceIdentifier { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceFirmwareVersion { get; set; }
        public bool DataEncryptionCapable { get; set; }
    }
}
