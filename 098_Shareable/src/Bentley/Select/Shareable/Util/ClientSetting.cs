namespace Bentley.Select.Shareable.Util
{
    /// <summary>
    /// A client setting of the usage logging services' settings store: its name and value text.
    /// </summary>
    public class ClientSetting
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
