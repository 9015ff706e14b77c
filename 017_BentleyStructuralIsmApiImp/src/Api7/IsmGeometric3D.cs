using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmGeometric3D : Api_7_0.IIsmGeometric3D
    {
    }
}
