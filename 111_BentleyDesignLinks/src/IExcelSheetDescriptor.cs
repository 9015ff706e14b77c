/*
 * File descriptor that also carries a sheet name, set and read separately.
 */
namespace Bentley.DesignLinks
{
    public interface IExcelSheetDescriptor : IFileDescriptor
    {
        void SetSheetName(string sheetName);
        string GetSheetName();
    }
}
