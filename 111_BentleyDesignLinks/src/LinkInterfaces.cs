// The link interfaces that the link classes implement and their callers use, each a link (ILink) joined to the
// descriptor of its target (the descriptors stand in LinkManager.Interfaces.cs and beside it).
namespace Bentley.DesignLinks
{
    public interface IFileLink : ILink, IFileDescriptor { }
    public interface IModelLink : IFileLink, IModelDescriptor { }
    public interface IRegionLink : IModelLink, IRegionDescriptor { }
    public interface IFolderLink : ILink, IFolderDescriptor { }
    public interface IURLLink : ILink, IURLDescriptor { }
    public interface IPDFRegionLink : IFileLink, IPDFRegionDescriptor { }
    public interface IWordRegionLink : IFileLink, IWordRegionDescriptor { }
    public interface IExcelSheetLink : IFileLink, IExcelSheetDescriptor { }
    public interface ILinkLinkSet : ILink, ILinkLinkSetDescriptor { }
    public interface IConfigurationVariableLink : ILink, IConfigurationVariableDescriptor { }
    public interface IPlotFileLink : IPlotSetLink, IPlotDescriptor { }
    public interface ILinkFolder : ILinkSet { }
}
