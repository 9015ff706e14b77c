/*
 * Exposes, within this assembly, the IECClass describing one finalization history entry, an object
 * that wraps a struct value of that class.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.ECObjects.Standards;
using System.Globalization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    partial class SchemaFinalizationInfo : ECInstanceBackedObject
        {

        internal static IECClass ECClass
            {
            get
                {
                return s_schemaFinalizationInfo;
                }
            }
        }
    }
