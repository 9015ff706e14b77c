using System;

using Api3 = Bentley.Structural.Ism.Api_3_0;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {

	///<summary>Base class for 3-D geometry objects.
	///</summary>
	public abstract partial class IsmGeometric3D : IsmGeometric,Api3.IIsmGeometric3D,Api4.IIsmGeometric3D,Api5.IIsmGeometric3D {

		///<summary>For use by subclasses in their implementation of the same function in the
		///Core abstract methods section of base class.  3-D.</summary>
		public override Int32 Dimensions {
			// This is fixed for every 3-D subclass. A subclass whose geometry has fewer dimensions
			// must not derive from this class, or callers branching on Dimensions will misread it.
			get { return 3; }
		}

	}
}
