using System.Windows.Forms;

namespace Bentley.ClashDetection
  {
  public partial class DocumentCreator
    {
    /// <summary>
    /// Writes the document to a local file: at the default pathname, or where the user picks when PromptUser is set
    /// (UserAborted when the user cancels). Fills the attributes' local and display names.
    /// </summary>
    public static DocumentCreateStatus CreateDocument (ICreateableDocument document, DocumentCreateAttributes attributes)
      {
      string pathname = attributes.DefaultPathname;
      if (attributes.PromptUser)
        {
        using (SaveFileDialog dialog = new SaveFileDialog ())
          {
          dialog.Title = attributes.DialogTitle;
          dialog.Filter = attributes.FilterInfoString;
          dialog.FileName = pathname;
          if (DialogResult.OK != dialog.ShowDialog ())
            return DocumentCreateStatus.UserAborted;
          pathname = dialog.FileName;
          }
        }
      string folder, file, extension;
      if (null == pathname || !ParsePath (out folder, out file, out extension, pathname))
        return DocumentCreateStatus.ErrorCreatingLocalFile;
      attributes.LocalPathname = attributes.DisplayPathname = pathname;
      attributes.DisplayFoldername = folder;
      attributes.DisplayFilename = file;
      attributes.DisplayExtension = extension;
      return document.CreateLocalFile (pathname, extension) ? DocumentCreateStatus.Success : DocumentCreateStatus.ErrorCreatingLocalFile;
      }
    }
  }
