using System;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.Standards
{
    ///<summary>Supports encapsulation of the Bentley_Standard_CustomAttributes.ECSchemaPriority ECCustomAttribute.</summary>
    public class SchemaPriority : EncapsulatedECCustomAttribute<IExtensibleMetadata, SchemaPriority>
    {
        /// <summary>
        /// The default priority of a class or schema.
        /// </summary>
        public const int DefaultPriority = 0;

        private const string PRIORITY_PROPERTY = "Priority";
        private int m_priority;

        /// <summary>
        /// Creates a new <code cref="SchemaPriority">SchemaPriority</code> with a priority value of 0.
        /// </summary>
        public SchemaPriority() : this(DefaultPriority)
        {}
        /// <summary>
        /// Creates a new <code cref="SchemaPriority">SchemaPriority</code> with a provided SchemaPriority.
        /// </summary>
        /// <param name="schemaPriority">The schemas priority.</param>
        public SchemaPriority(int schemaPriority)
        {
            m_priority = schemaPriority;
        }

        #region EncapsulatedECCustomAttribute Overrides

        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {
            
            // The value is written only when the attribute class declares Priority locally;
            // otherwise the instance stays unchanged and no error is raised.
            if (customAttributeInstance.ClassDefinition.FindLocalProperty(PRIORITY_PROPERTY) != null)
            {
                customAttributeInstance[PRIORITY_PROPERTY].IntValue = m_priority;
            }
        }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
        {
            
            foreach(IECPropertyValue pv in customAttributeInstance)
            {
                if(PRIORITY_PROPERTY == pv.Property.Name)
                {
                    int priority = 0;
                    // A null value, or text that does not parse, gives 0. When the value is null,
                    // TryParse is never called and the initializer supplies the 0; for example the
                    // text "abc" also ends up as 0.
                    if(!pv.IsNull && !Int32.TryParse(pv.StringValue, out priority))
                    {   
                        priority = 0;
                    }
                    // If the instance has no Priority property, m_priority keeps the value it held
                    // before population.
                    m_priority = priority;
                }
            }
        }

        #endregion

        ///<summary>Gets the schema priority of the SchemaPriority ECCustomAttribute.</summary>
        public int Priority
        {
            get
            {
                return m_priority;
            }
        }
    }
}
