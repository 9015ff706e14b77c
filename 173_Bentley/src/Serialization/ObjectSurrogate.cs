/*
 * Declares an abstract base whose subclasses each supply one conversion of an object for a
 * requested target type.
 */
using System;

using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization.Json;

using System.ServiceModel.Channels;

namespace Bentley.Serialization
    {
    public abstract class ObjectSurrogate
        {
        /// <summary>
        /// The base class sets no rule for null inputs or mismatched types; each subclass decides.
        /// </summary>
        public abstract object GetObject (object obj, System.Type targetType);
        }
    }
