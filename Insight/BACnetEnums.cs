/*
 * Declares three numeric code sets, each with a fixed underlying type, so a value can be cast
 * straight to and from the integer width written into a message.
 */
namespace BACnet
{
    /// <summary>
    /// The BACnet numbers carried in the framed (DR2) requests and replies: standard values where
    /// BACnet defines them, vendor values (SRVBN_*) in BACnet's proprietary range.
    /// </summary>
    public static class BACnetEnums
    {
        public enum BACNET_PROPERTY_ID : uint
        {
            PROP_FILE_SIZE = 42,
            PROP_FIRMWARE_REVISION = 44,
            PROP_MODEL_NAME = 70,
            PROP_PRESENT_VALUE = 85,
            SRVBN_PROP_FIRMWARE_VERSION_DATE = 512,
            SRVBN_PROP_BOOTLOADER_VERSION = 513
        }

        /// <summary>
        /// Numbers missing here, such as 5 or 12, still cast to this type but have no name, so
        /// ToString gives the bare number.
        /// </summary>
        public enum BACNET_APPLICATION_TAG : byte
        {
            BACNET_APPLICATION_TAG_NULL = 0,
            BACNET_APPLICATION_TAG_BOOLEAN = 1,
            BACNET_APPLICATION_TAG_UNSIGNED_INT = 2,
            BACNET_APPLICATION_TAG_SIGNED_INT = 3,
            BACNET_APPLICATION_TAG_REAL = 4,
            BACNET_APPLICATION_TAG_CHARACTER_STRING = 7,
            BACNET_APPLICATION_TAG_ENUMERATED = 9,
            BACNET_APPLICATION_TAG_DATE = 10,
            BACNET_APPLICATION_TAG_TIME = 11,
            SRVBN_TAG_DATETIME = 13
        }

        /// <summary>
        /// No member is zero, so a default or uninitialized value of this type matches none of
        /// these states.
        /// </summary>
        public enum BACNET_REINITIALIZED_STATE_OF_DEVICE : ushort
        {
            REINITIALIZED_STATE_WARM_START = 1,
            REINITIALIZED_STATE_START_BACKUP = 2,
            REINITIALIZED_STATE_END_BACKUP = 3,
            REINITIALIZED_STATE_START_RESTORE = 4,
            REINITIALIZED_STATE_END_RESTORE = 5
        }
    }
}
