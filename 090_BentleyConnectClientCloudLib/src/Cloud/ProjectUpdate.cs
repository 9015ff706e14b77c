/*
 * Wraps a ProjectContext with optional request flags in one update object.
 */
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    public class CustomOptions
    {
        /// <summary>
        /// Nullable, so either flag can stay unset instead of false.
        /// </summary>
        public bool? isMRU { get; set; }
        public bool? isFavorite { get; set; }
    }
    public class RequestOptions
    {
        public CustomOptions CustomOptions { get; set; }
    }
    public class ProjectUpdate
    {
        public ProjectContext instance { get; set; }
        public RequestOptions requestOptions { get; set; }
    }
}
