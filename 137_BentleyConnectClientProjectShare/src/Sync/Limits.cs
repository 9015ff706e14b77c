/*
 * Holds three mutable limits behind an interface. Each starts with a fixed default that callers
 * can read or overwrite, and the values set are not checked.
 */
namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  public interface ILimits
  {
    long SingleFileSizeLimit { get; set; }
    int FoldersPerProjectLimit { get; set; }
    long ProjectFileSizeLimit { get; set; }
  }

  public class Limits : ILimits
  {
    /// <summary>
    /// 2147483648 is 2^31, and 8589934592 is 2^33, four times the single-file default.
    /// </summary>
    private long _singleFileSizeLimit = 2147483648; // 2 Gb
    private int _foldersPerProjectLimit = 100;
    private long _projectFileSizeLimit = 8589934592; // 8 Gb

    public long SingleFileSizeLimit
    {
      get { return _singleFileSizeLimit; }
      set { _singleFileSizeLimit = value; }
    }

    public int FoldersPerProjectLimit
    {
      get { return _foldersPerProjectLimit; }
      set { _foldersPerProjectLimit = value; }
    }

    public long ProjectFileSizeLimit
    {
      get { return _projectFileSizeLimit; }
      set { _projectFileSizeLimit = value; }
    }
  }
}
