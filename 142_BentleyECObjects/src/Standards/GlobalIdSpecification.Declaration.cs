using System;
using System.Diagnostics;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Specifies which property of a type should be exposed as the globally unique idendentifier of instances of that type
    /// </summary>
    public partial class GlobalIdSpecification: EncapsulatedECCustomAttribute<IECClass, GlobalIdSpecification>, ISinglePropertyBasedSpecification
        {
        }
    }
