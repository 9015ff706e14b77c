// Stands in for the native DGN indexer that the indexing service's (087) mixed-mode assembly links: its directory
// watcher (DirectoryWatcherService) and the JNRINDEX functions that make, start, stop and free it. It does no
// content indexing: it watches the configured folders with FileSystemWatcher and records each design file it sees
// (by the configured extensions) in the index file at the database location, one full path a line, sorted; a file
// deleted or renamed away leaves the index. Rescan reads a folder again; RemoveExtensions drops the files of those
// extensions and stops taking them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

public partial struct DirectoryWatcherService { internal int handle; }

public static unsafe partial class JNRINDEX
{
    private sealed class Watcher
    {
        internal string DbLocation;
        internal HashSet<string> Extensions;
        internal readonly List<(string Path, bool Recursive)> Directories = new List<(string, bool)>();
        internal readonly List<FileSystemWatcher> Watchers = new List<FileSystemWatcher>();
        internal readonly SortedSet<string> Index = new SortedSet<string>(StringComparer.Ordinal);
    }

    private static readonly Dictionary<int, Watcher> s_watchers = new Dictionary<int, Watcher>();
    private static int s_next;

    private static Watcher Get(DirectoryWatcherService* watcher)
    {
        lock (s_watchers)
            return s_watchers.TryGetValue(watcher->handle, out Watcher w) ? w : null;
    }

    /// <summary>A watcher that records the files of these extensions (without the dot) in the index file dbLocation.</summary>
    public static DirectoryWatcherService* CreateDirectoryWatcher(string dbLocation, IEnumerable<string> extensions)
    {
        var w = new Watcher { DbLocation = dbLocation, Extensions = new HashSet<string>(extensions.Select(e => e.Trim().TrimStart('.').ToLowerInvariant()).Where(e => e.Length > 0)) };
        var p = (DirectoryWatcherService*)Marshal.AllocHGlobal(sizeof(DirectoryWatcherService));
        lock (s_watchers)
        {
            p->handle = ++s_next;
            s_watchers[p->handle] = w;
        }
        return p;
    }

    public static void AddDirectory(DirectoryWatcherService* watcher, string directory, bool recursive) => Get(watcher).Directories.Add((directory, recursive));

    /// <summary>Records the files already in the folders, then follows what changes in them.</summary>
    public static void StartWatchingDirectories(DirectoryWatcherService* watcher)
    {
        Watcher w = Get(watcher);
        foreach (var (path, recursive) in w.Directories)
        {
            Scan(w, path, recursive);
            var fsw = new FileSystemWatcher(path) { IncludeSubdirectories = recursive };
            fsw.Created += (s, e) => Record(w, e.FullPath, true);
            fsw.Changed += (s, e) => Record(w, e.FullPath, true);
            fsw.Deleted += (s, e) => Record(w, e.FullPath, false);
            fsw.Renamed += (s, e) => { Record(w, e.OldFullPath, false); Record(w, e.FullPath, true); };
            fsw.EnableRaisingEvents = true;
            w.Watchers.Add(fsw);
        }
    }

    public static void StopWatchingDirectories(DirectoryWatcherService* watcher)
    {
        Watcher w = Get(watcher);
        w?.Watchers.ForEach(f => f.Dispose());
        w?.Watchers.Clear();
    }

    public static void DestroyDirectoryWatcher(DirectoryWatcherService* watcher)
    {
        lock (s_watchers)
            s_watchers.Remove(watcher->handle);
    }

    public static void delete(DirectoryWatcherService* watcher) => Marshal.FreeHGlobal((IntPtr)watcher);

    /// <summary>Files waiting to be indexed: none, since each is recorded as it is seen.</summary>
    public static int GetQueueLength(DirectoryWatcherService* watcher) => 0;

    public static void Rescan(DirectoryWatcherService* watcher, string[] directories)
    {
        Watcher w = Get(watcher);
        foreach (string dir in directories)
            Scan(w, dir, w.Directories.Any(d => string.Equals(d.Path, dir, StringComparison.Ordinal) && d.Recursive));
    }

    public static void RemoveExtensions(DirectoryWatcherService* watcher, string[] extensions)
    {
        Watcher w = Get(watcher);
        lock (w)
        {
            foreach (string e in extensions)
                w.Extensions.Remove(e.Trim().TrimStart('.').ToLowerInvariant());
            w.Index.RemoveWhere(f => !Indexed(w, f));
            Save(w);
        }
    }

    private static bool Indexed(Watcher w, string path) => w.Extensions.Any(e => path.EndsWith("." + e, StringComparison.OrdinalIgnoreCase));

    private static void Scan(Watcher w, string directory, bool recursive)
    {
        if (!Directory.Exists(directory))
            return;
        foreach (string f in Directory.GetFiles(directory, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            Record(w, f, true);
    }

    private static void Record(Watcher w, string path, bool present)
    {
        if (!Indexed(w, path))
            return;
        lock (w)
        {
            bool changed = present ? w.Index.Add(path) : w.Index.Remove(path);
            if (changed)
                Save(w);
        }
    }

    private static void Save(Watcher w) => File.WriteAllLines(w.DbLocation, w.Index);
}
