using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// TypedECKey objects are ECKey objects that are augmented to have a TypeSystem. This allows
    /// for ECKey objects that might otherwise have colliding values to be distinguished from each
    /// other accordin to the TypeSystem. ECKey objects are augmented in this way to deal with
    /// the problems that arise from the fact that CLR types and ECClasses are not one-to-one
    /// representations.
    /// </summary>
    [Serializable]
    public class ECTypedKey : ECObjects.Instance.ECKey
        {
        //-------------------------------------------------------------------------------
        //      Public Constants
        //-------------------------------------------------------------------------------
        
        /// <summary>
        /// Represents ECKeys that represent CLR Typesystem types
        /// </summary>
        public static readonly string TYPESYSTEM_CLR         = "CommonTypeSystem";
        /// <summary>
        /// Represetns ECKeys that represent ECClasses in the ECObjects Typesystem
        /// </summary>
        public static readonly string TYPESYSTEM_ECObjects   = "ECObjects";
        
        //-------------------------------------------------------------------------------
        //      Private Data Members
        //-------------------------------------------------------------------------------
        string m_typeSystem;

        /// <summary>
        /// Aggregating constructor used to construct an ECTypedKey with the specified
        /// typesystem, className, and instanceId.
        /// </summary>
        /// <param name="typeSystem"></param>
        /// <param name="className"></param>
        /// <param name="instanceId"></param>
        public ECTypedKey(string typeSystem, string className, string instanceId):
            this(typeSystem, null, className, instanceId)
            {}
        /// <summary>
        /// Parameterless constructor (should only be used when serializing)
        /// </summary>
        public ECTypedKey () {}
        /// <summary>
        /// Aggregating constructor that takes a short-name or Uri to specify the
        /// typesystem, and passes the remaining parameters through to the base.
        /// </summary>
        /// <param name="typeSystem"></param>
        /// <param name="schemaName"></param>
        /// <param name="className"></param>
        /// <param name="instanceId"></param>
        public ECTypedKey(string typeSystem, string schemaName, string className, string instanceId):
            base(schemaName, className, instanceId)
            {
            m_typeSystem = typeSystem;
            }
        /// <summary>
        /// constructor takes an ECInstance as an argument and builds a key in the
        /// ECObjects type system (TYPESYSTEM_ECObjects) from its schema name, class name
        /// and instance id.
        /// </summary>
        /// <param name="instance"></param>
        public ECTypedKey(IECInstance instance)
            : this(TYPESYSTEM_ECObjects, instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, instance.InstanceId)
            {}
        /// <summary>
        /// constructor for classes from the ECObjects Typesystem (TYPESYSTEM_ECObjects)
        /// </summary>
        /// <param name="ecClass"></param>
        public ECTypedKey(IECClass ecClass)
            : this( TYPESYSTEM_ECObjects, ecClass.Schema.Name, ecClass.Name, null)
            {}

        /// <summary>
        /// Get the TypeSystem that was specifiied during construction.
        /// </summary>
		public string TypeSystem  { [System.Diagnostics.DebuggerStepThrough] get { return m_typeSystem; } }


        /// <summary>
        /// Overrides the ECKey.Equals() version to include the typesystem when
        /// doing the comparison so that objects with differing type systems are
        /// not considerd equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
            {
            // A plain ECKey or any other type is never equal to an ECTypedKey, even with matching
            // fields.
            ECTypedKey that = obj as ECTypedKey;
            if(null == that)
                return false;
			return this.TypeSystem == that.TypeSystem && this.SchemaName == that.SchemaName
					&& this.ClassName == that.ClassName && this.InstanceId == that.InstanceId;
            }

        public override int GetHashCode()
            {
            // Plain concatenation without separators, so ("ab","c") and ("a","bc") hash the same;
            // that only costs collisions, because Equals compares each field.
            string s = this.TypeSystem + this.SchemaName + this.ClassName + this.InstanceId;
            return s.GetHashCode();
            }
        public override XmlSchema GetSchema()
            {
            return null;
            }
        public override void WriteXml(XmlWriter writer)
            {
            base.WriteXml(writer);
            // The typeSystem attribute is written only when set, so ReadXml returns null for keys
            // written without it.
            if (null != m_typeSystem)
                writer.WriteAttributeString("typeSystem", m_typeSystem);
            }
        public override void ReadXml(XmlReader reader)
            {
            // Read the attribute before base.ReadXml, which may advance the reader past this
            // element.
            m_typeSystem = reader.GetAttribute("typeSystem");
            base.ReadXml(reader);
            }
        public override string ToString()
            {
            return "(" + this.TypeSystem + "::" + this.SchemaName + ":" + this.ClassName + ":" + this.InstanceId + ")";
            }
        }
    }
