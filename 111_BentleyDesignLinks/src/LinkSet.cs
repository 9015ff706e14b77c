using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks
{
	/// <summary>
	/// COM interface for project tree format handling type impl
	/// </summary>
	public interface ILinkSetHandler : IECSchemaProvider
	{
		bool	CanHandleKey(string p0);
		string	GetKey(ILinkTreeBranch p0);
		ILinkSet	CreateLinkSet(ILinkTreeBranch p0);
	};

	/// <summary>
	/// COM interface for tree branch object providing container type behavior
	/// </summary>
	public interface ILinkSet : IECInstanceAdapter
	{
		// set methods
		ILinkSet	Copy(ILinkTreeBranch p0);
		// get methods
		ILinkTreeBranch GetTreeNode();
		/// <summary>
		/// Gives the image index for the set within the named image list, using the given image
		/// handler.
		/// </summary>
		int GetImageIndex(NamedImageList p0, IImageHandler p1);
		void	SetImageSupplier(ILink p0);
		// Validation
		unsafe int	GetInvalidChildCount(int*	numTested, bool doValidate, bool updateInvalidFlag, bool recurse, ILogLinkValidation p4);
	}
}
