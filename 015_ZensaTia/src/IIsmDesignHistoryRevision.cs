/*
 * Gives COM clients read-only access to one design history revision: major and minor version
 * numbers, author, description and repository path.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("B9A5A439-8067-4360-96AF-BB2532837EE1")] public interface IIsmDesignHistoryRevision {
        [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision GetInterface();
        int MajorVersion { get; }
        int MinorVersion { get; }
        string Author { get; }
        string Description { get; }
        string RepositoryPath { get; }
    }
}
