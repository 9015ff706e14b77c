namespace PluginContract
{
    /// <summary>
    /// The further fields of a Yammer post and a SharePoint media file that 039's video window and Yammer reply window
    /// read (as 156's YammerItem and SharepointItem hold them).
    /// </summary>
    public partial class CAProperties
    {
        public string MugshotUrl { get; set; }
        public string LikedBy { get; set; }
        public bool IsLiked { get; set; }
        public string RepliedToID { get; set; }
        public string SenderID { get; set; }
        public string ThreadId { get; set; }
        public string MediaLength { get; set; }
        public string FileSize { get; set; }
    }
}
