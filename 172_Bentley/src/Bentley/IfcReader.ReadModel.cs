namespace Bentley
{
	using System;
	using System.Collections.Generic;
	using Bentley.EC.Persistence;
	using Bentley.ECObjects;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECSystem.Repository;
	using Bentley.Ustn;

	public sealed partial class IfcReader
	{
		/// <summary>
		/// The key under which ReadModel hands the caller the change set of the instances and relationships it read.
		/// </summary>
		public const string ChangeSetParameter = "ChangeSet";

		/// <summary>
		/// Reads every instance of the model that the transform maps to an EC class (objectified relationships as
		/// relationships), then the relationships of each read instance, then stores the relationships once all
		/// instances are on elements. The instances and relationships are collected in a change set, handed back
		/// through extendedParameters[ChangeSetParameter] when parameters are given.
		/// </summary>
		unsafe int ReadModel(DgnModelRef* pModelRef, IfcModel ifcModel, Bentley.Collections.IExtendedParameters extendedParameters, IfcProgress progress)
		{
			ChangeSet changeSet = new ChangeSet();
			List<IfcInstance> readInstances = new List<IfcInstance>();
			List<IfcInstance> relationshipObjects = new List<IfcInstance>();

			Sdai_Id_aggr* instances = Module1.sdaiGetModelInstances(ifcModel.GetSdaiModel());
			int count = Module1.sdaiGetMemberCount(instances);
			int done = 0;
			progress.SetStage(5, 60);
			Sdai_ItrId* itr = Module1.sdaiCreateIterator(instances);
			Module1.sdaiBeginning(itr);
			while (Module1.sdaiNext(itr) != 0)
			{
				Sdai_Id* pInstance = null;
				Module1.sdaiGetAggrByIterator(itr, SdaiPrimitiveType.INSTANCE, &pInstance);
				IfcInstance ifcInstance = ifcModel.GetInstanceUnRegistered(pInstance);
				if (null != m_transform.RelObjMapValue(ifcInstance.GetClassName()))
				{
					relationshipObjects.Add(ifcInstance);
				}
				else if (null == m_swizzler.GetECInstance(ifcInstance))
				{
					IECInstance ecInstance = ReadInstance(ifcModel, ifcInstance, null, false, null);
					if (null != ecInstance)
					{
						changeSet.Add(ecInstance, ChangeSetElementState.New);
						readInstances.Add(ifcInstance);
					}
				}
				progress.ReportProgressStage(++done / (double)count);
			}
			Module1.sdaiDeleteIterator(itr);

			progress.SetStage(60, 95);
			foreach (IfcInstance relationshipObject in relationshipObjects)
			{
				ReadObjectifiedRelationship(ifcModel, relationshipObject, null, changeSet);
			}
			done = 0;
			foreach (IfcInstance ifcInstance in readInstances)
			{
				ReadRelation(ifcModel, ifcInstance, null, changeSet);
				progress.ReportProgressStage(++done / (double)readInstances.Count);
			}
			int status = Module1.ProcessBackwardTargets(m_swizzler, pModelRef);

			if (null != extendedParameters)
			{
				extendedParameters[ChangeSetParameter] = changeSet;
			}
			progress.ReportProgress("Done", 100.0);
			return status;
		}

		/// <summary>
		/// Reads one EC property from the IFC attribute(s) the transform maps it to (the attribute of the same name
		/// when none is mapped): the first mapped attribute that holds a value gives it. A where clause selects the
		/// related instance the attribute is read from; a real value is converted by the property's unit.
		/// </summary>
		unsafe void ReadInstanceProperty(IfcModel ifcModel, IfcInstance ifcInstance, IECInstance ecInstance, IECProperty ecProperty, ref Bentley.Internal.MicroStation.Elements.Element element)
		{
			if (!(ecProperty.Type is IECPrimitiveType))
			{
				// An array reads the attribute's list: points from the entities it refers to, numbers from its REALs.
				IECArrayValue array = ecInstance[ecProperty.Name] as IECArrayValue;
				if (null != array && ((IECArrayType)ecProperty.Type).ElementType == ECObjects.ECObjects.PointType)
				{
					foreach (IfcInstance member in ifcInstance.GetRefsBN(ecProperty.Name) ?? new List<IfcInstance>())
						array.Add().NativeValue = ReadPoint(member);
				}
				else if (null != array)
				{
					foreach (double d in ifcInstance.GetAggrRealsBN(ecProperty.Name))
						array.Add().DoubleValue = d;
				}
				return;
			}
			List<string[]> maps = m_transform.PropMapValue(ecInstance, ecProperty.Name);
			if (null == maps)
			{
				maps = new List<string[]>();
				maps.Add(new string[] { ecProperty.Name, null, null });
			}
			IECPropertyValue value = ecInstance[ecProperty.Name];
			IECType type = ecProperty.Type;
			foreach (string[] map in maps)
			{
				IfcWhereClauseList where = m_transform.ParseWhereClause(map[2]);
				if (type == ECObjects.ECObjects.PointType)
				{
					IfcInstance point = ifcInstance.GetRefBN(map[0]);
					if (null != point)
					{
						value.NativeValue = ReadPoint(point);
						return;
					}
				}
				else if (type == ECObjects.ECObjects.DoubleType)
				{
					double d;
					if (0 == ifcInstance.GetAttrBNWhere(map[0], &d, where))
					{
						value.DoubleValue = d * ifcModel.GetUnitConversion(ecProperty);
						return;
					}
				}
				else if (type == ECObjects.ECObjects.IntegerType || type == ECObjects.ECObjects.LongType)
				{
					double d;
					if (0 == ifcInstance.GetAttrBNWhere(map[0], &d, where))
					{
						value.NativeValue = type == ECObjects.ECObjects.IntegerType ? (object)(int)d : (object)(long)d;
						return;
					}
				}
				else if (type == ECObjects.ECObjects.BooleanType)
				{
					bool b;
					if (0 == ifcInstance.GetAttrBNWhere(map[0], &b, where))
					{
						value.NativeValue = b;
						return;
					}
				}
				else if (type == ECObjects.ECObjects.StringType)
				{
					string s = ifcInstance.GetAttrBNWhere(map[0], where);
					if (null != s)
					{
						value.StringValue = s;
						return;
					}
				}
			}
		}

		/// <summary>
		/// A new instance gets a unique id until its IFC identity (InitializeECInstance) replaces it.
		/// </summary>
		/// <summary>The point an IfcCartesianPoint's Coordinates or an IfcDirection's DirectionRatios give (missing ones 0).</summary>
		static Bentley.Geometry.DPoint3d ReadPoint(IfcInstance point)
		{
			List<double> c = point.GetAggrRealsBN(point.IsKindOfBN("ifcdirection") ? "DirectionRatios" : "Coordinates");
			return new Bentley.Geometry.DPoint3d(c.Count > 0 ? c[0] : 0, c.Count > 1 ? c[1] : 0, c.Count > 2 ? c[2] : 0);
		}

		void SetInstanceDefaults(IECInstance ecInstance)
		{
			ecInstance.InstanceId = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// The EC class an IFC instance is read into: the named class of the transform's schemas.
		/// </summary>
		unsafe IECClass GetECClassApplication(string ecClassName, IfcInstance ifcInstance)
		{
			IECClass ecClass = GetECClass(ecClassName);
			if (null == ecClass)
			{
				IfcLogger.Warning("No EC class found for : ", ecClassName);
			}
			return ecClass;
		}

		/// <summary>
		/// A class of the application schema for one named IFC property: derived from the schema's class of the IFC
		/// entity when there is one, labelled with the property's name.
		/// </summary>
		unsafe IECClass MakeECClassApplication(string className, string name, IfcInstance ifcInstance, sbyte* pIfcClassName)
		{
			IECClass baseClass = null == pIfcClassName ? null : m_schema.GetClass(new string(pIfcClassName));
			ECClass ecClass = null == baseClass ? new ECClass(className) : new ECClass(className, baseClass);
			ecClass.DisplayLabel = name;
			return ecClass;
		}

		/// <summary>
		/// Relates the source to each instance of the reference list attribute, as ReadRelationRef does for one
		/// reference; returns the last relationship made.
		/// </summary>
		unsafe IECRelationshipInstance ReadRelationRefList(IfcModel ifcModel, IfcInstance ifcInstance, IECRelationshipClass relClass, string refName, ChangeSet changeSet, RepositoryConnection connection, string[] mapOptions)
		{
			IECRelationshipInstance rel = null;
			IECInstance ecSource = m_swizzler.GetECInstance(ifcInstance);
			List<IfcInstance> targets = ifcInstance.GetRefsBN(refName);
			if (null != ecSource && null != targets)
			{
				foreach (IfcInstance target in targets)
				{
					IECRelationshipInstance made = AddRelationRef(ifcModel, ecSource, ifcInstance, target, null, relClass, changeSet, connection, mapOptions);
					if (null != made)
					{
						rel = made;
						if (0 != Module1.WriteRelationship(made, m_swizzler, (DgnModelRef*)ifcModel.ModelRef))
						{
							IfcLogger.Info("WriteRelationship Failed in ", ifcInstance);
						}
					}
				}
			}
			return rel;
		}
	}
}
