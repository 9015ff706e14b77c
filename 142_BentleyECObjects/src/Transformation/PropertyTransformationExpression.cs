/*
 * Wraps a custom attribute held on an IECProperty through the encapsulation base keyed on property
 * and this type; it stores no values of its own and only exposes its custom attribute class name.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XPath;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    public class PropertyTransformationExpression : EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>
        {
        /// <summary>
        /// Left empty, so saving writes nothing into the custom attribute instance.
        /// </summary>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            }

        protected override void PopulateFromECCustomAttribute (IECProperty customAttributeHolder, IECInstance customAttributeInstance)
            {
            }

        /// <summary>
        /// Name of the ECClass this ECCustomAttribute represents.
        /// </summary>
        public static String ClassName
            {
            get
                {
                return NameOfECCustomAttributeClass;
                }
            }
        }
    }
