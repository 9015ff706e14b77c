namespace TALLENEX.StruCam.FeatureDescriptions
{
    /// <summary>
    /// A value of a cam or DSTV file that a management system may change: its kind, the file
    /// line it sits on (-1 for one that is not in the file) and its text; NewData holds the
    /// replacement while an update is made.
    /// </summary>
    public class StruMISAttribute
    {
        public enum AttributeType
        {
            Unknown,
            ContractName,
            Drawing,
            Mark,
            MarkItem,
            Grade,
            Quantity,
            ItemName,
            ScribeText,
            ScribeXLocation,
            ScribeYLocation,
            OffloadCode
        }

        public StruMISAttribute(AttributeType type, int location, string data)
            : this(type, location, data, data)
        {
        }

        public StruMISAttribute(AttributeType type, int location, string data, string newData)
        {
            Type = type;
            Location = location;
            Data = data;
            NewData = newData;
        }

        public AttributeType Type { get; private set; }
        public int Location { get; private set; }
        public string Data { get; set; }
        public string NewData { get; set; }
    }
}
