// Stands in for the outside PDF engine (Bentley.PDFLibInterface): the library that opens PDF documents, their bookmarks
// and actions, and the reader that shows them. No PDF is parsed here: Library.Open gives a document without bookmarks
// for an existing file (null for a missing one), and the reader shows nothing.
using System;
using System.Collections;
using System.IO;

namespace Bentley.PDFLibInterface
    {
    public interface IAction
        {
        Type ActionType { get; }

        /// <summary>The kinds of a bookmark's action.</summary>
        public enum Type { Unknown = 0, Goto = 1, GoTo = 1 }
        }

    public interface IBookmark
        {
        string Title { get; }
        int SequenceNumber { get; }
        IAction Action { get; }
        IEnumerable SubBookmarks { get; }
        IBookmark FindBookmark (string title, int sequenceNumber, bool recurse);
        }

    public interface IDocument : IDisposable
        {
        string FileName { get; }
        IEnumerable Bookmarks { get; }
        IBookmark FindBookmark (string title, int sequenceNumber, bool recurse);
        }

    public static class Library
        {
        /// <summary>The document of an existing file (with no bookmarks: no PDF engine here), else null.</summary>
        public static IDocument Open (string path)
            {
            return File.Exists (path) ? new Document (path) : null;
            }

        sealed class Document : IDocument
            {
            public Document (string path) { FileName = path; }
            public string FileName { get; private set; }
            public IEnumerable Bookmarks { get { return new IBookmark[0]; } }
            public IBookmark FindBookmark (string title, int sequenceNumber, bool recurse) { return null; }
            public void Dispose () { }
            }
        }

    public static class Reader
        {
        /// <summary>Shows the document in the PDF reader: there is none in the stand-in.</summary>
        public static void Show (IDocument document) { }
        public static void Show (IBookmark bookmark) { }
        }
    }
