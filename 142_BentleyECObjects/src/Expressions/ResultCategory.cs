using System;
using System.Runtime.Serialization.Formatters.Binary;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// General types of results that may arise from an ECExpression
	/// At most one of these values will be set for the object that results
	/// from evaluating an ECExpression.
	/// If none of these values are set then the typeCategory will
	/// be set to ResultCategory.Unknown indicating an error condition
    /// </summary>
    public enum ResultCategory { Unknown, PrimitiveProperty, ArrayProperty, StructProperty, Namespace, InstanceListSymbol, StaticMethod, PointMember, Value, Null, InstanceMethod, InstanceListValue, Exception };
    }
