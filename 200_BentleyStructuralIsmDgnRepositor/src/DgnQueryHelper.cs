using System;
using System.Collections.Generic;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal partial class DgnQueryHelper
    {
        /// <summary>
        /// Returns false when any required argument is null or the class is not in the schema. The
        /// Id and Name properties are always listed first, and unknown names in
        /// relatedPropertyNames are skipped silently.
        /// </summary>
        public static bool SetupRelatedInstancePropertySelection(RelatedInstanceSelectCriteria relatedInstanceCriteria, IECSchema ismSchema, string relatedClassName, IList<string> relatedPropertyNames)
        {
            if ((null == relatedInstanceCriteria) || (null == ismSchema) || (null == relatedClassName))
            {
                return false;
            }

            // Find the related class.
            IECClass relatedClassDefinition = ismSchema.GetClass(relatedClassName);
            if (null == relatedClassDefinition)
            {
                // The DgnECViews or ECDb data base are likely out of date.
                return false;
            }

            // Make sure Instance Id's will get returned
            int selectCapacity = 2;
            if (null != relatedPropertyNames)
            {
                selectCapacity = relatedPropertyNames.Count + 2;
            }

            // List of properties to be selected.  For performance -- set capacity.
            List<IECProperty> selectedProperties = new List<IECProperty>(selectCapacity);

            // Add the related Id to the list of selected properties.
            selectedProperties.Add(relatedClassDefinition[IsmSchemaConstants.Id]);

            // Add the related name to the list of selected properties.
            selectedProperties.Add(relatedClassDefinition[IsmSchemaConstants.Name]);

            // Select requested data -- if any.
            if (null != relatedPropertyNames)
            {
                foreach (string propertyName in relatedPropertyNames)
                {
                    IECProperty ecProperty = relatedClassDefinition[propertyName];
                    if (null != ecProperty)
                    {
                        selectedProperties.Add(ecProperty);
                    }
                }
            }

            relatedInstanceCriteria.SelectAllProperties = false;
            relatedInstanceCriteria.SelectedProperties = selectedProperties;

            return true;

        } // SetupRelatedInstancePropertySelection()


        /// <summary>
        /// Returns null when there are no inputs or the criteria cannot be built, and an empty list
        /// when nothing is related. With checkForDuplicates, each id appears once in the order it
        /// was first found, at a cost that grows quadratically.
        /// </summary>
        public static List<string> FindRelatedInstances(IList<string> instanceIds, DgnModel dgnModel, IECSchema ismSchema, string relationshipClassName, bool isForwardRelationship, string relatedClassName, bool isPolymorphicClass, bool checkForDuplicates)
        {
            if (null == dgnModel || null == instanceIds || 0 == instanceIds.Count)
            {
                // We shouldn't have called if this is the case.
                return null;
            }

            RelatedInstanceSelectCriteria relatedSolidInstanceCriteria = SetupRelatedInstanceSelection(ismSchema, relationshipClassName, isForwardRelationship, relatedClassName, isPolymorphicClass, true);
            if (null == relatedSolidInstanceCriteria)
            {
                // The schema is likely out of date or wrong.
                return null;
            }

            // Collect the result as Instance Ids.
            List<string> relatedInstanceIds = new List<string>();

            // Find the instances related to the specified instances.
            ECQuery query = new ECQuery();
            // One query object is reused for every id, and only its where clause is replaced on
            // each pass.
            query.SelectClause.SelectedRelatedInstances.Add(relatedSolidInstanceCriteria);

            foreach (string instanceId in instanceIds)
            {
                // Clear the previous Id.
                query.WhereClause.Clear();
                string[] whereIds = new string[1];
                whereIds[0] = instanceId;
                query.WhereClause.Add(new ECInstanceIdExpression(whereIds));

                // The enumerable is disposed after each id so the native query resources are
                // released before the next one.
                using (DgnECDInstanceEnumerable dgnBaseElements = DgnECManager.Manager.GetDgnECDInstanceEnumerable(dgnModel, query))
                {
                    // Collect the instances related to each one found.
                    foreach (DgnECDInstance instance in dgnBaseElements)
                    {
                        // Related instances are read here through relationshipClassName, so what
                        // gets collected follows that relationship and not the class filter in the
                        // criteria.
                        IList <IECInstance> members = RelationshipHelper.FindRelatedInstances(instance, relationshipClassName);
                        if ((null != members) && (0 != members.Count))
                        {
                            foreach (IECInstance member in members)
                            {
                                string memberId = member.InstanceId;
                                if (checkForDuplicates)
                                {
                                    if (!relatedInstanceIds.Contains(memberId))
                                    {
                                        relatedInstanceIds.Add(memberId);
                                    }
                                }
                                else
                                {
                                    relatedInstanceIds.Add(memberId);
                                }
                            }
                        }
                    }
                }
            }

            // The query is disposed only if it implements IDisposable. If an exception escapes the
            // loop, this line is not reached.
            IDisposable disposableQuery = query as IDisposable;
            if (null != disposableQuery)
            {
                disposableQuery.Dispose();
            }

            return relatedInstanceIds;

        } // FindRelatedInstances()

    } // DgnQueryHelper
}
