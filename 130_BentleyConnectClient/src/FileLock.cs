// The client's lock file (ApplicationIndicators' start/stop indicator, App's multi-user start-up check) is the
// licensing service's FileLock (188, linked into this assembly), under the name the client's files use.
namespace Bentley.Connect.Client
{
    public class FileLock : Bentley.Licensing.Service.FileLock
    {
        public FileLock(string path) : base(path)
        {
        }
    }
}
