using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// Represents an Ism Model Filter
	/// </summary>
	[ComVisible(true)]
	[Guid("F9B1D102-B84C-487F-89E8-F7CB05525DE5")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmModelFilter {
		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmModelFilter GetInterface();

        /// <summary>
        /// Initializes the model filter class.
        /// </summary>
        [ComVisible(true)]
        void Initialize(string initializer);

		/// <summary>
		/// Filters out a portion of the ISM model.
		/// </summary>
		[ComVisible(true)]
		void FilterModel(IIsmApi ismApi, IIsmModel ismModel);

		/// <summary>
		/// Returns a list of object types to remove from a model (as a filter) before the model is returned as data.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IList_IsmObjectType_ GetPreFilterTypeList();
	}
}
