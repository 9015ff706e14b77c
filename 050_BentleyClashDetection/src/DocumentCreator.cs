/*
 * Supports creating a document: an enum gives result codes, an attributes class carries settable
 * dialog, check-in and path values, ParsePath splits a pathname into folder, file name and
 * extension, and Free releases a native document reference.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Bentley.Ustn;
using Bentley.UI.Attributes;
using Bentley.UI.Controls;
using Bentley.Logging;

namespace Bentley.ClashDetection {
  public enum DocumentCreateStatus {
    ErrorCheckingIn        = 0x0010,
    ErrorCreatingDocument  = 0x0008,
    ErrorCreatingLocalFile = 0x0004,
    UserAborted  = 0x0002,
    /// <summary>
    /// Canceled and Cancelled are aliases equal to UserAborted (0x0002).
    /// </summary>
    Canceled     = UserAborted, Cancelled = UserAborted,
    Success      = 0x0000
  }

  public class DocumentCreateAttributes {
    public string DefaultPathname          { get; set; }
    public string DialogTitle              { get; set; }
    public string FilterInfoString         { get; set; }
    public int    DefFileId                { get; set; }
    public string CheckInComment           { get; set; }
    public bool   PromptUser               { get; set; }
    public string LocalPathname            { get; set; }
    public string DisplayPathname          { get; set; }
    public string DisplayFilename          { get; set; }
    public string DisplayFoldername        { get; set; }
    public string DisplayExtension         { get; set; }
  }

  public partial class DocumentCreator {
    /// <summary>
    /// Only the last '\\' or '/' decides the folder, so "C:\\d\\a.dgn" yields "C:\\d", "a.dgn" and
    /// ".dgn"; a path with neither separator returns false with all three outputs null.
    /// </summary>
    public static bool ParsePath(out string foldername, out string filename, out string extension, string documentPathname) {
      int indexOfLastSeparator = documentPathname.LastIndexOfAny(new char[2] { '\\', '/' });
      if (indexOfLastSeparator < 0) {
        foldername = filename = extension = null;
        return false;
      }

      foldername = documentPathname.Substring(0, indexOfLastSeparator);
      filename   = Path.GetFileName (documentPathname);
      extension  = Path.GetExtension(documentPathname);

      return true;
    }

    /// <summary>
    /// Returns true only when releasing the reference in Free mode reports SUCCESS.
    /// </summary>
    private static unsafe bool Free(MSDocument* msDocumentPtr) {
      return DLSystem.DocumentReleaseReference(msDocumentPtr, MSDocumentPutMode.Free) == SUCCESS.SUCCESS;
    }
  }
}
