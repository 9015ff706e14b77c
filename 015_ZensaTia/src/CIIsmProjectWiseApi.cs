/*
 * Adapts the Api_5_0 repository integration interface to this program's IIsmProjectWiseApi. Each
 * method forwards its arguments unchanged. Out and ref parameters are passed straight through, so
 * callers receive exactly what the wrapped call writes. The only conversion is wrapping the
 * open-document list.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
	[ComVisible(false)]
	public class CIIsmProjectWiseApi : ITypeCast, IIsmProjectWiseApi
	{
		/// <summary>
		/// The only state, set once by the constructor and read by every forwarded call.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmProjectWiseApi mIIsmProjectWiseApi;

		public CIIsmProjectWiseApi(Bentley.Structural.Ism.Api_5_0.IIsmProjectWiseApi IIsmProjectWiseApi)
		{
			mIIsmProjectWiseApi = IIsmProjectWiseApi;
		}

		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmProjectWiseApi GetInterface()
		{
			return mIIsmProjectWiseApi;
		}

		bool IIsmProjectWiseApi.IsIntegrationAvailable()
		{
			return mIIsmProjectWiseApi.IsIntegrationAvailable();
		}

		/// <summary>
		/// readOnly is a ref parameter, so the value the wrapped dialog writes back replaces the
		/// caller's value.
		/// </summary>
		bool IIsmProjectWiseApi.OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly)
		{
			return mIIsmProjectWiseApi.OpenRepositoryDialog(out localFilePath, out documentTitle, ref readOnly);
		}

		bool IIsmProjectWiseApi.SaveRepositoryDialog(string fileName, ref string localFilePath)
		{
			return mIIsmProjectWiseApi.SaveRepositoryDialog(fileName, ref localFilePath);
		}

		bool IIsmProjectWiseApi.IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isCheckedOutToMe)
		{
			return mIIsmProjectWiseApi.IsProjectWiseDocument(localFilePath, out isOpen, out isCheckedOutToMe);
		}
	
		bool IIsmProjectWiseApi.GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker)
		{
			return mIIsmProjectWiseApi.GetDocumentProperties(localFilePath, out documentTitle, out documentMoniker);
		}

		/// <summary>
		/// The returned list is wrapped without a null test, so a WellaNor.CIList_string_ adapter
		/// is always returned.
		/// </summary>
		WellaNor.IList_string_ IIsmProjectWiseApi.GetAllOpenDocuments()
		{
			return new WellaNor.CIList_string_(mIIsmProjectWiseApi.GetAllOpenDocuments());
		}

		bool IIsmProjectWiseApi.OpenDocument(ref string localFilePath, bool readOnly)
		{
			return mIIsmProjectWiseApi.OpenDocument(ref localFilePath, readOnly);
		}

		bool IIsmProjectWiseApi.CloseDocument(string localFilePath, bool freeDocument)
		{
			return mIIsmProjectWiseApi.CloseDocument(localFilePath, freeDocument);
		}

		/// <summary>
		/// Exposes the wrapped object as a plain object for ITypeCast.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmProjectWiseApi;
		}
	}
}
