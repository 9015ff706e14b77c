using System;
using System.Collections.Generic;

namespace Bentley.IModel.Core.MetaData
{
    /// <summary>The calls on a Type that Dynamics makes, in the extension form it uses, onto <see cref="Class"/>.</summary>
    internal static class TypeExtensions
        {
        internal static CustomAttribute.IModelClassAttribute GetIModelClassAttribute(this Type t)
            {
            return Class.GetIModelClassAttribute(t);
            }

        internal static void GetRelationships(this Type type, Bentley.ECObjects.Schema.IECSchema schema, Type t, IModel refModel,
            out Dictionary<string, Bentley.ECObjects.Schema.IECRelationshipClass> relationshipClasses,
            out Dictionary<string, Bentley.ECObjects.Schema.IECClass> targets)
            {
            Class.GetRelationships(schema, t, refModel, out relationshipClasses, out targets);
            }
        }
}
