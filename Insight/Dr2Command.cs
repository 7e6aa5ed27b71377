namespace Insight
{
    /**
    * Types of DR2 commands 
    * converted to bits. Used to keep track of what data was sent to a controller
    * and decode the correct values.
    */
    enum Dr2Command
    {
        /// <summary>
        /// Protocol services take the low values; BACNET_PROTOCOL is a separate high bit.
        /// </summary>
        PING = 0x0001, READ_PROPERTY = 0x0002, WRITE_PROPERTY = 0x0003,
        ATOMIC_FILE_READ = 0x0004, ATOMIC_FILE_WRITE = 0x0005, REINITIALIZE_DEVICE = 0x0006,
        BACNET_PROTOCOL = 0x1000
    }
}
