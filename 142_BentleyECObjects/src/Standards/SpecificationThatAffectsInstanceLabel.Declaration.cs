using System;
using System.Linq;
using System.Diagnostics;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using ECObjectsException = Bentley.ECObjects.ECObjectsException;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Specifies that a given CustomAttribute will affect the InstanceLabel on the instances to which it is applied.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract partial class SpecificationThatAffectsInstanceLabel<T> : EncapsulatedECCustomAttribute<IECClass, T>, ISinglePropertyBasedSpecification
        where T : EncapsulatedECCustomAttribute<IECClass, T>, new()
        {
        }
    }
