/*
 * Renames and deletes per-project folders under a base path, and deletes per-folder SQLite files
 * under a given path. Each path is built from a name wrapped by ProjectNameWrapper.Wrap and then
 * passed through ResolveInBase, which turns away any path that does not land strictly inside the
 * base folder. Move throws on such a path, while the two delete methods skip it and ignore I/O
 * failures.
 */
using System;
using System.IO;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  public interface ISyncProjectsDirectoryState
  {
    void Move(string sourceProject, bool sourceWithProjectId, string destinationProject, bool destinationWithProjectId, string projectId);
    void Delete(string projectName, bool withProjectId, string projectId);
    void DeleteProjectDbFile(string basePath, string folderId);
  }

  public class SyncProjectsDirectoryState : ISyncProjectsDirectoryState
  {
    private Action<string> _logAction;

    public string BasePath { get; set; }

    public SyncProjectsDirectoryState(string basePath, Action<String> logAction)
    {
      BasePath = basePath;
      _logAction = logAction;
    }

    public void Move(string sourceProject, bool sourceWithProjectId, string destinationProject, bool destinationWithProjectId, string projectId)
    {
      var source = ResolveInBase(BasePath, ProjectNameWrapper.Wrap(sourceProject, sourceWithProjectId, projectId));
      var destination = ResolveInBase(BasePath, ProjectNameWrapper.Wrap(destinationProject, destinationWithProjectId, projectId));
      if (source == null || destination == null)
        throw new ArgumentException("Project folder must be located inside the base folder");

      Directory.Move(source, destination);
    }
    
    public void Delete(string projectName, bool withProjectId, string projectId)
    {
      var projectDir = ResolveInBase(BasePath, ProjectNameWrapper.Wrap(projectName, withProjectId, projectId));
      if (projectDir != null && Directory.Exists(projectDir))
      {
        try
        {
          Directory.Delete(projectDir, true);
        }
        catch (IOException)
        {
          // this could happen because we could not get an exclusive access after a fiew tries.
        }
      }
    }

    /// <summary>
    /// Slashes in folderId become underscores, so "a/b" maps to "a_b.sqlite". Any exception,
    /// including one from a null folderId, is ignored.
    /// </summary>
    public void DeleteProjectDbFile(string basePath, string folderId)
    {
      try
      {
        var projectDbFile = ResolveInBase(basePath, folderId.Replace("/", "_") + ".sqlite");
        if(projectDbFile != null && File.Exists(projectDbFile))
          File.Delete(projectDbFile);
      }
      catch (Exception)
      {

      }
    }

    /// <summary>
    /// Returns the full path with trailing separators trimmed, or null when the path leaves the
    /// base or equals it. With base C:\Sync, the relative path ..\x resolves to C:\x and fails the
    /// case-insensitive prefix test. An empty relative path resolves to C:\Sync, which is shorter
    /// than C:\Sync\ and is also refused.
    /// </summary>
    private static string ResolveInBase(string basePath, string relativePath)
    {
      var separators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
      var baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd(separators) + Path.DirectorySeparatorChar;
      var full = Path.GetFullPath(Path.Combine(baseFull, relativePath)).TrimEnd(separators);
      if (full.Length <= baseFull.Length || !full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
        return null;
      return full;
    }
  }
}
