namespace Bentley.DgnPlatformNET {
	/// <summary>
	/// Defines the rotation mode see <see cref="LsCacheSymbolReference.RotationMode">RotationMode</see>
	/// </summary>
	public enum RotationMode
		{
		/// <summary>
		/// Cast by value to and from the native rotation mode, so these numbers must match the
		/// native ones.
		/// </summary>
		Relative = 0,   //!< Location of this stroke is relative to the beginning of the current segment.
		Absolute = 1,   //!< Location of this stroke is relative to beginning of the entire drawn path.
		Adjusted = 2,   //!< The rotation relative to the current tangent to the curve being drawn.
		}; // LsCacheSymbolReference::RotationMode

	    /// <summary>
    /// The StrokeJustification enumeration specifies which if either end of a stroke should be
    /// placed at the origin.
    /// </summary>
	public enum StrokeJustification
		{
		/// <summary>
		/// Cast by value to and from the native justification, so these numbers must match the
		/// native ones.
		/// </summary>
		None        = 0,  //!< No justification.
		Origin      = 1,  //!< Origin of the symbol is placed at the origin.
		End         = 2,  //!< The current end point of a symbol ( determined by its length ) is placed at the origin.
		Center      = 3,  //!< Midpoint of a symbol between its start and end ponts is placed at the origin.
		} ; // LsCacheSymbolReference::StrokeJustification

	/// <summary>
	/// Defines a VertexMask which is a bitfield see <see cref="LsCacheSymbolReference.VertexMask">VertexMask</see>
	/// </summary>
	[System.Flags]
	public enum VertexMask
		{
		None            = 0,        //!< Does not match any vertices.
		/// <summary>
		/// Bits begin at 1 &lt;&lt; 2, which is 4; bits 0 and 1 are not used, so flag values match
		/// the native mask when cast.
		/// </summary>
		LineOrigin      = 1 << 2,   //!< Beginning of an open path.
		LineEnd         = 1 << 3,   //!< End of an open path.
		Each            = 1 << 4,   //!< Each vertex along an open path.
		/// <summary>
		/// Any is 4 | 8 | 16, which is 28.
		/// </summary>
		Any             = LineOrigin | LineEnd | Each, //!< Any of the above vertices.
		}; // LsCacheSymbolReference::VertexMask

		}
namespace Bentley.DgnPlatformNET.DgnEC {
		
	/// <summary>
    /// A list of ModelVariables
    /// </summary>
    public class ModelVariables {
		public ModelVariables () {
			} // Constructor
		}// ModelVariables
	} // Namespace.
