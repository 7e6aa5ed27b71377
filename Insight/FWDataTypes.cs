namespace Insight
{
    public struct obdavioFile
    {
        public string name;
        public string path;
        public int version;
        public bool isValid;
    };

    /// <summary>
    /// NONE starts at 1, so OBDAVIO_DEFAULT is 2 and CUSTOM is 3; zero is not a named mode.
    /// </summary>
    enum UbiquiStatImageMode { NONE = 1, OBDAVIO_DEFAULT, CUSTOM };
    enum ObdavioFwImageFormat { RAW, ENCRYPTED, COMPRESSED, COMPRESSED_AND_ENCRYPTED };
}
