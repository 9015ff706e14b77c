/*
 * A read-only record of one design history revision. It holds major and minor version integers,
 * author, description and repository path, all exposed as getters only.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("6B1E154C-7468-4399-B56D-C0BC42A3FD59")]
    public interface IIsmDesignHistoryRevision
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmDesignHistoryRevision GetInterface();
        int MajorVersion { get; }
        int MinorVersion { get; }
        string Author { get; }
        string Description { get; }
        string RepositoryPath { get; }
    }
}
