/*
 * Declares one method taking a local pathname and format extension, returning bool.
 */
namespace Bentley.ClashDetection {
  public interface ICreateableDocument {
    bool CreateLocalFile(string localPathname, string formatExtension);
  }
}
