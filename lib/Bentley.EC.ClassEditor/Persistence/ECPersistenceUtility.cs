using System.Linq;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// Helpers that reach the workspace of a class editor session directly.
    /// </summary>
    public static class ECPersistenceUtility
        {
        /// <summary>
        /// The workspace schema that a MetaSchema instance id names, or null (or, with <paramref name="throwIfNotFound"/>,
        /// an <see cref="ECObjectsException.SchemaNotFound"/>) when the workspace has no such schema.
        /// </summary>
        public static IECSchema GetSchema (ECSession session, string instanceId, bool throwIfNotFound)
            {
            string schemaFullName, className, propertyName;
            InstanceIdWrapper.ParseInstanceID (instanceId, out schemaFullName, out className, out propertyName);
            IECSchema schema = GetWorkspace (session).GetSchemaFromWholeList (schemaFullName);
            if (null == schema && throwIfNotFound)
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (schemaFullName));
            return schema;
            }

        /// <summary>
        /// The custom attribute of the given class on the container with the given id, as a MetaSchema instance: a copy
        /// of the container's own attribute when it has one, else a new attribute (the container, in a supplemental
        /// schema, need not exist yet; committing the attribute makes it).
        /// </summary>
        public static IECInstance CreateCustomAttribute (ECSession session, string containerInstanceId, IECClass customAttributeClass)
            {
            ECClassEditorWorkspace workspace = GetWorkspace (session);
            IECInstance customAttribute = null;
            workspace.Unsupplement ();
            try
                {
                IECCustomAttributeContainer container = null;
                try
                    {
                    container = MetaInstances.FindContainer (workspace, containerInstanceId, false);
                    }
                catch (ECObjectsException)
                    {
                    // not there yet
                    }
                IECInstance existing = null == container || null == container.GetLocalCustomAttributes () ? null
                    : container.GetLocalCustomAttributes ().FirstOrDefault (ca => ECClassHelper.AreEqual (customAttributeClass, ca.ClassDefinition));
                customAttribute = null == existing ? customAttributeClass.CreateInstance () : (IECInstance) existing.Clone ();
                }
            finally
                {
                workspace.Resupplement ();
                }
            customAttribute.InstanceId = InstanceIdWrapper.CreateCustomAttributeInstanceID (containerInstanceId, customAttributeClass.Schema.FullName, customAttributeClass.Name);
            return customAttribute;
            }

        private static ECClassEditorWorkspace GetWorkspace (ECSession session)
            {
            ECClassEditorWorkspace workspace = null == session ? null : session[ECClassEditorWorkspace.SessionKey] as ECClassEditorWorkspace;
            if (null == workspace)
                throw ThrowingPolicy.Apply (new ProgrammerException ("The session has no class editor workspace."));
            return workspace;
            }
        }
    }
