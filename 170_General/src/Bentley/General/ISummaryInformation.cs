/*
 * Declares read-only access to a document's summary properties, such as title, author, dates and
 * page, word and character counts, plus whether they were loaded.
 */
namespace Bentley.General {
  using System;

  public interface ISummaryInformation {
    string FileName { get; }
    string Title { get; }
    string Subject { get; }
    string Author { get; }
    string Keywords { get; }
    string Comments { get; }
    string Template { get; }
    string LastAuthor { get; }
    string RevNumber { get; }
    uint EditTime { get; }
    DateTime LastPrinted { get; }
    DateTime Created { get; }
    DateTime LastSave { get; }
    int PageCount { get; }
    int WordCount { get; }
    int CharCount { get; }
    string AppName { get; }
    int DocSecurity { get; }
    string Category { get; }
    string Company { get; }
    string Manager { get; }
    /// <summary>
    /// PackageSummaryInformation sets this to true only after it has read the core properties.
    /// </summary>
    bool Initialized { get; }
  } // interface ISummaryInformation
} // Namespace
