namespace Bentley.Discovery
{
    /// <summary>
    /// Value object, represents a BUDDI Region
    /// </summary>
    public struct BUDDIRegion
    {
        /// <summary>
        /// The ID of the Region (Region.Federal_Value)
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The display name of the Region
        /// </summary>
        public string DisplayName { get; set; }
    }
}
