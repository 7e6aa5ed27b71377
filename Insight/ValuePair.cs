/*
 * Holds a name and value string pair; ToString returns the name.
 */
namespace Insight
{
    internal struct ValuePair
    {
        public string name;
        public string value;
        public override string ToString()
        {
            return name.ToString();
        }
    }
}
