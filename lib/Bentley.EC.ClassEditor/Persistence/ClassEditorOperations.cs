using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Operations;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// An operation that the class editor plug-in runs on the schemas of its workspace.
    /// </summary>
    public abstract class ClassEditorOperation : ECOperation
        {
        /// <summary>Runs the operation; <paramref name="instances"/> are the MetaSchema instances its query found.</summary>
        internal abstract void Execute (ECClassEditorWorkspace workspace, IList<IECInstance> instances);
        }

    /// <summary>
    /// Keeps the calculated property specifications (CalculatedECPropertySpecification custom attributes) of the
    /// classes being changed in step with a rename: references to the old name in their expressions ("this.Name" for a
    /// property, the bare name for a class) get the new name; or, when a property is removed, the specifications that
    /// refer to it are removed. Runs before the rename is committed, so the classes still have their old names.
    /// </summary>
    public class UpdateCalculatedECPropertyReferencesOperation : ClassEditorOperation
        {
        private const string SpecificationClassName = "CalculatedECPropertySpecification";
        private readonly List<IECInstance> m_classDefs;
        private readonly string m_oldPropertyName;
        private readonly string m_newName;
        private readonly bool m_removeInvalidSpecifications;

        /// <summary>A rename: of the property <paramref name="oldPropertyName"/>, or of the classes themselves when it is null.</summary>
        public UpdateCalculatedECPropertyReferencesOperation (IEnumerable<IECInstance> classDefs, string oldPropertyName, string newName)
            : this (classDefs, oldPropertyName, newName, false)
            {
            }

        /// <summary>With <paramref name="removeInvalidSpecifications"/>, the removal of the property <paramref name="oldPropertyName"/>.</summary>
        public UpdateCalculatedECPropertyReferencesOperation (IEnumerable<IECInstance> classDefs, string oldPropertyName, string newName, bool removeInvalidSpecifications)
            {
            m_classDefs = new List<IECInstance> (classDefs ?? new IECInstance[0]);
            m_oldPropertyName = oldPropertyName;
            m_newName = newName;
            m_removeInvalidSpecifications = removeInvalidSpecifications;
            }

        internal override void Execute (ECClassEditorWorkspace workspace, IList<IECInstance> instances)
            {
            foreach (IECInstance classDef in m_classDefs)
                {
                IECClass ecClass = MetaInstances.FindContainer (workspace, classDef.InstanceId, false) as IECClass;
                if (null == ecClass)
                    continue;

                // a property is referred to from its own class ("this.Size"), a class from anywhere in its schema
                bool classRenamed = null == m_oldPropertyName;
                Regex reference = new Regex ((classRenamed ? @"\b" : @"\bthis\.") + Regex.Escape (classRenamed ? ecClass.Name : m_oldPropertyName) + @"\b");
                string replacement = (classRenamed ? string.Empty : "this.") + m_newName;
                IEnumerable<IECClass> referringClasses = classRenamed ? ecClass.Schema.GetClasses () : new[] { ecClass };
                foreach (IECProperty property in referringClasses.SelectMany (c => MetaInstances.Properties (c, false)))
                    {
                    IECInstance specification = property.GetLocalCustomAttributes (SpecificationClassName);
                    IECPropertyValue expression = null == specification ? null : specification["ECExpression"];
                    if (null == expression || expression.IsNull || !reference.IsMatch (expression.StringValue))
                        continue;
                    if (m_removeInvalidSpecifications)
                        property.RemoveCustomAttribute (SpecificationClassName);
                    else
                        expression.StringValue = reference.Replace (expression.StringValue, replacement);
                    }
                }
            }
        }

    /// <summary>
    /// After properties of custom attribute classes are renamed, gives the custom attributes of those classes (the
    /// instances the query finds) values under the current property names: each is made again from its class, with the
    /// values of the properties it still has, and set on its container in place of the old one.
    /// </summary>
    public class RefreshPropertyValueKeysOperation : ClassEditorOperation
        {
        internal override void Execute (ECClassEditorWorkspace workspace, IList<IECInstance> instances)
            {
            foreach (IECInstance customAttribute in instances.Where (instance => InstanceIdWrapper.IsCustomAttributeInstanceId (instance.InstanceId)))
                {
                IECCustomAttributeContainer container = MetaInstances.FindContainer (workspace, InstanceIdWrapper.GetContainerInstanceId (customAttribute.InstanceId), false);
                IECInstance refreshed = customAttribute.ClassDefinition.CreateInstance ();
                ECInstanceHelper.CopyInstanceData (customAttribute, refreshed, MetaInstances.Properties (customAttribute.ClassDefinition, true)
                    .Select (property => property.Name).Where (name => null != customAttribute.GetPropertyValue (name)).ToList ());
                container.RemoveCustomAttribute (customAttribute.ClassDefinition);
                container.SetCustomAttribute (refreshed);
                }
            }
        }
    }
