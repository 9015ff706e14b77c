namespace Bentley
 {
	using System;
	using System.Runtime.InteropServices;
	using Bentley.ECObjects.Schema;
	using System.Collections.Generic;
	using Bentley.EC.Persistence;
	using Bentley.ECSystem;
	using Bentley.ECSystem.Repository;
	using Bentley.Ustn;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.XML;
	using Bentley.ECObjects.Standards;
	using Bentley.ECXAttributes;
	using Bentley.Internal.MicroStation;

	/// <summary>
	/// IfcReader class reads IFC data from an IFC file and adds it to a DgnModel using ECInstance API.
	/// </summary>
	public sealed partial class IfcReader
	{
		public IfcReader(IECSchema schema, IfcTransform transform)
		{
			m_schema = schema;
			m_transform = transform;
		}
	
		/// <summary>
		/// Opens the provided ifc file, if any, and reads data from the file
		/// </summary>
		/// <param name="inFileName">full path of input file from which ifc data is to be read</param>
		/// <returns>0 if the reading succeeds, non-zero if it fails</returns>
		public int Read(string inFileName, IfcSession session, Bentley.Collections.IExtendedParameters extendedParameters, IfcProgress progress)
		{
			IfcModel ifcmodel;
			
			// The failure code stays 32768 unless ReadModel returns a model; a null model still
			// closes the session but reports failure.
			int readstatus = 32768;

			//Check that the file exists, if not return error
			if (!System.IO.File.Exists(inFileName))
			{
				IfcLogger.Error("File does not exist : ", inFileName);
				return 32768;
			}
			if (inFileName != null && inFileName.Length > 0)
			{
				string filename = inFileName;
				// An extension is appended only when neither ".ifc" nor ".stp" appears anywhere in
				// the path, case-insensitively. For example "C:\data\wall" becomes
				// "C:\data\wall.ifc", while "C:\my.ifc.files\wall" is left unchanged.
				if ((-1 == inFileName.IndexOf(".ifc",System.StringComparison.CurrentCultureIgnoreCase))&&(-1 == inFileName.IndexOf(".stp",System.StringComparison.CurrentCultureIgnoreCase)))
				{
					filename = inFileName + ".ifc";
				}
				session.Open();
				try
				{
				progress.ReportProgress("FileParsing", 4);

                // Dependency tracking stays off for the whole import and is switched back on after
                // the model is closed, and also when the parse throws.
                Module1.mdlDependency_setTrackingDisabled(1);
				try
				{

				ifcmodel = session.ReadModel(filename);
				m_model = ifcmodel;

				if (null != ifcmodel)
				{
					m_swizzler = ifcmodel.Swizzler;
					unsafe
					{
						System.IntPtr pointerCache = new System.IntPtr((void*)ifcmodel.ModelRef);
						this.ReadModel((Bentley.Ustn.DgnModelRef*)pointerCache.ToPointer(), ifcmodel, extendedParameters, progress);
					}
					// The model is closed as soon as ReadModel returns, and m_model keeps the
					// closed reference for Clear and GetECClass.
					m_model.Close();
					readstatus = 0;	// success
				}

				}
				finally
				{
                Module1.mdlDependency_setTrackingDisabled(0);
				}
				}
				finally
				{
				session.Close();
				}
			}
			return readstatus;
		}

		/// <summary>
		/// Clears the information about instances of a previously opened model from the ec instance cache
		/// </summary>
		/// <returns>void</returns>
		public void Clear()
		{
			m_model.Clear();
			m_swizzler.Clear();
			m_transform.Clear();
		}

		/// <summary>
		/// Writes an instance to a databse and creates a mapping between the ec instance and the database element id
		/// </summary>
		/// <param name="element">Pointer to the DgnElement to which instance property is to be added</param>
		/// <param name="ecInstance">IECInstance whose property is to be added to the element</param>
		/// <param name="connection">connection to EC properties in DGN</param>
		/// <returns>void</returns>
		public void AppendECInstance(Bentley.Internal.MicroStation.Elements.Element element, IECInstance ecInstance, RepositoryConnection connection)
		{
			if (null != element)
			{
                Bentley.ECXAttributes.ECXAttributes.AppendInstance(element, ecInstance);
                // The instance id is overwritten with the class name after the instance is
                // appended, so every instance of a class gets the same id. The element id mapping
                // in the swizzler is what tells instances apart.
                ecInstance.InstanceId = ecInstance.ClassDefinition.Name;
				m_swizzler.AddElementIdEntry(ecInstance, (UInt64)element.ElementID);
			 }

		}
		/// <summary>
		/// Parses an IFC instance and adds its properties to ec instance. A visible DgnElement is bound
		/// if one can be made, otherwise a hidden element is used
		/// </summary>
		/// <returns>the element to which the instance was appended, or null</returns>
		public Bentley.Internal.MicroStation.Elements.Element ReadInstanceProperties(IfcModel ifcModel, IfcInstance ifcInstance, IECInstance ecInstance, RepositoryConnection connection, Bentley.Internal.MicroStation.Elements.Element hiddenElement)
		{
			Bentley.Internal.MicroStation.Elements.Element element = null;
			if (null != ecInstance)
			{
				//read properties
				IEnumerator<IECProperty> propenum = ecInstance.ClassDefinition.GetEnumerator(true);
                unsafe
                {
                    // Initialization runs before any property is read, so property reads see an
                    // initialized instance.
                    Module1.InitializeECInstance(ecInstance, ifcInstance);
                }
				if (propenum.MoveNext())
				{
					do
					{
						// A property read may produce the target element through the ref
						// parameter; when it does, no new visible element is made below.
						ReadInstanceProperty(ifcModel, ifcInstance, ecInstance, propenum.Current, ref element);
					} while (propenum.MoveNext());
				} 

				//create a visible DgnElement to map the instance to if we have not already done so
				if (null == element)
				{
                    unsafe
                    {
                        element = ifcInstance.MakeElementVisible(m_transform, (DgnModelRef*)ifcModel.ModelRef);
                    }
				}
				//if no visible element could be made, fall back to a hidden element
				if (null != element)
				{
					// PostParse may return null, and a null result drops to the hidden-element
					// fallback even though a visible element existed.
					element = ifcInstance.PostParse(element, ecInstance);
				}
				if (null == element)
				{
					// A hidden element supplied by the caller takes priority over making a new
					// one, so several instances can share one hidden element.
					if (null != hiddenElement)
					{
						element = hiddenElement;
					}
					else
					{
                        unsafe
                        {
						    element = ifcInstance.MakeElementHidden(m_transform, (DgnModelRef*)ifcModel.ModelRef);
                        }
					}
				}
				if (null != element)
				{
					AppendECInstance(element, ecInstance, connection);
				}
			}
			return element;
		}

		IECRelationshipInstance ReadObjectifiedRelationship(IfcModel ifcModel, IfcInstance ifcInstance, RepositoryConnection connection, ChangeSet changeSet)
		{
			IECRelationshipInstance rel = null;
			if (null == ifcInstance)
			{
				return rel;
			}
			string ifcClassName = ifcInstance.GetClassName();
			if (null != ifcClassName)
			{
				string[] mapOptions = m_transform.RelObjMapValue(ifcClassName);
				// RelObjMapValue must return at least three entries: the feature class, the source
				// relationship class and the target relationship class.
				string sourceFeatureECClass = mapOptions[0];
				if (null != sourceFeatureECClass)
				{
					IECClass ecFeatureClass = m_schema.GetClass(sourceFeatureECClass);

					if (null != ecFeatureClass)
					{
						IECInstance ecFeatureInstance = ecFeatureClass.CreateInstance();
						m_swizzler.AddInstanceEntry(ifcInstance, ecFeatureInstance);
						// The feature instance is registered in the swizzler before its properties
						// are read, so lookups made during the read can already resolve it.
						ReadInstanceProperties(ifcModel, ifcInstance, ecFeatureInstance, connection, null);
						string sourceConstraintECClass = mapOptions[1];
						string targetConstraintECClass = mapOptions[2];
						if (null != sourceConstraintECClass && null != targetConstraintECClass)
						{
							IECRelationshipClass ecSourceConstraintClass = m_schema.GetClass(sourceConstraintECClass) as IECRelationshipClass;
							IECRelationshipClass ecTargetConstraintClass = m_schema.GetClass(targetConstraintECClass) as IECRelationshipClass;
							if (null != ecSourceConstraintClass && null != ecTargetConstraintClass)
							{
								IECInstance ecSourceConstraintInstance = m_swizzler.GetECInstance(ifcInstance.GetRefBN(ecSourceConstraintClass.Source.RoleLabel));
								IECInstance ecTargetConstraintInstance = m_swizzler.GetECInstance(ifcInstance.GetRefBN(ecTargetConstraintClass.Target.RoleLabel));
								// The target relationship is created first and the source
								// relationship second. When both exist, the source relationship is
								// the one returned, although both are added to the change set.
								if (null != ecTargetConstraintInstance)
								{
									rel = ecTargetConstraintClass.CreateInstance() as IECRelationshipInstance;
									rel.Source = ecFeatureInstance;
									rel.Target = ecTargetConstraintInstance;
									changeSet.Add(rel, ChangeSetElementState.New);
								}
								if (null != ecSourceConstraintInstance)
								{
									rel = ecSourceConstraintClass.CreateInstance() as IECRelationshipInstance;
									rel.Source = ecSourceConstraintInstance;
									rel.Target = ecFeatureInstance;
									changeSet.Add(rel, ChangeSetElementState.New);
								}
							}
						}
					}

				}
			}
			return rel;
		}

		IECInstance ReadInstance(IfcModel ifcModel, IfcInstance ifcInstance, RepositoryConnection connection, bool wantInActive, Bentley.Internal.MicroStation.Elements.Element hiddenElement)
		{
			IECInstance ecInstance = null;
			if (null != ifcInstance)
			{		
				IECClass ecToClass = null;

				//check if a transform exists
				string ifcClassName = ifcInstance.GetECClassName(m_transform, wantInActive);
				// The class is resolved first, and the where-used and where-not-used filters are
				// then applied to that resolved name.
				if (null != ifcClassName && ShouldReadInstance(ifcInstance, m_transform.ClassWhereUsedInValue(ifcClassName), m_transform.ClassWhereNotUsedInValue(ifcClassName)))
				{
					ecToClass = GetECClassApplication(ifcClassName, ifcInstance);
					if (null != ecToClass)
					{
                        // Only domain and custom attribute classes produce instances; struct-only
                        // or relationship classes resolve but yield null.
                        if (ecToClass.IsDomainClass || ecToClass.IsCustomAttribute)
                        {
                            // The instance is registered with the model and the swizzler before
                            // its properties are read, which lets reads that recurse into
                            // references find it.
                            ifcModel.RegisterInstance(ifcInstance);
                            ecInstance = ecToClass.CreateInstance();
                            m_swizzler.AddInstanceEntry(ifcInstance, ecInstance);
                            SetInstanceDefaults(ecInstance);
                            ReadInstanceProperties(ifcModel, ifcInstance, ecInstance, connection, hiddenElement);
                        }
					}
				}
			} 
			return ecInstance;
		}

		IECRelationshipInstance AddRelationRef(IfcModel ifcModel, IECInstance ecSource, IfcInstance ifcRefSource, IfcInstance ifcRefTarget, IECInstance ecTarget, IECRelationshipClass relClass, ChangeSet changeSet, RepositoryConnection connection, string[] mapOptions)
		{
			IECRelationshipInstance rel = null;
			if (null != relClass && null != ifcModel && null != ecSource)
			{
				if (null != ifcRefTarget || null != ecTarget)
				{
					//if relationship class parsing was unsuccessful because target does not exist, read target and reparse
					if (null == ecTarget )
					{
						ecTarget = m_swizzler.GetECInstance(ifcRefTarget);
						//if target refBN is not nil and its ec instance is null, read it again
						if (null == ecTarget && (null != mapOptions) && (null != mapOptions[3]) && (mapOptions[3] == "true"))
						{
							ecTarget = ReadInstance(ifcModel, ifcRefTarget, connection, true, null);
							if (null != ecTarget)
							{
								ReadRelation(ifcModel, ifcRefTarget, connection, changeSet);
							}
						}
					}
					if ((null != mapOptions) && (null != ifcRefTarget) && (null != mapOptions[2]))
					{
						// mapOptions[2] is a where clause. When it parses, the relationship is
						// kept only if the source has the target as a candidate. A null
						// ifcRefSource always fails this test.
						IfcWhereClauseList whereList = m_transform.ParseWhereClause(mapOptions[2]);
						if (null != whereList)
						{
	
							if (null == ifcRefSource || !ifcRefSource.HasCandidate(whereList, ifcRefTarget))
							{
								return null;
							}
						}
					}
					if (null != ecTarget)
					{
						rel = relClass.CreateInstance() as IECRelationshipInstance;
						rel.Source = ecSource;
						rel.Target = ecTarget;
						changeSet.Add(rel, ChangeSetElementState.New);
					}
				}
			}
			return rel;
		}

		IECClass GetECRelationshipClass(IECInstance ecInstance, string ecClassName)
		{
			// The main schema is searched first, then the schema of the instance's own class.
			IECClass ecClass = m_schema.GetClass(ecClassName);
			if (null != ecClass)
			{
				return ecClass;
			}
			if (null != ecInstance)
			{
				ecClass = ecInstance.ClassDefinition.Schema.GetClass(ecClassName);
			}
			return ecClass;
		}

		IECRelationshipInstance ReadRelation(IfcModel ifcModel, IfcInstance ifcInstance, RepositoryConnection connection, ChangeSet changeSet)
		{
			if (null != ifcInstance && null != ifcModel)
			{
				// m_parseComplete guards against repeated work and against endless recursion
				// through AddRelationRef; it is set only after every mapped relationship has been
				// processed.
				if (ifcInstance.m_parseComplete)
				{
					return null;
				}
				IECInstance ecInstance = m_swizzler.GetECInstance(ifcInstance);
				// Returning early here leaves m_parseComplete unset, so an instance that has no EC
				// instance yet can be processed on a later call.
				if (null == ecInstance)
				{
					return null;
				}

				IECRelationshipInstance rel = null;

				List<string> ecClassNames = GetECClassNames(ifcInstance);
				if (null != ecClassNames)
				{
					// The walk runs from the most derived class up the first-base chain, so
					// relationships mapped on base classes apply too.
					foreach (string ecClassName in ecClassNames)	// get the list of model classes of which the current ecInstance is derived
					{

						string ecRelClass = m_transform.RelMapValue(ecClassName);
						// A Rel mapping on a class takes the place of its Ref and RefList mappings
						// for that class; it does not add to them.
						if (null != ecRelClass)
						{
							rel = ReadRelationRel(ifcModel, ifcInstance, GetECRelationshipClass(ecInstance, ecRelClass) as IECRelationshipClass, changeSet);
						}
						else
						{
							List<string> ecRefRelClasses = m_transform.RefIMapValue(ecClassName);
							if (null != ecRefRelClasses)
							{
								foreach (string ecRefRelClass in ecRefRelClasses)
								{								
									string[] mapOptions = m_transform.RefMapValue(ecRefRelClass);	//includes base path and checkForNil
									// mapOptions[0] is the IFC attribute that holds the reference,
									// and RefMapValue must return at least four entries because
									// index 3 is read later.
									rel = ReadRelationRef(ifcModel, ifcInstance, GetECRelationshipClass(ecInstance, ecRefRelClass) as IECRelationshipClass, mapOptions[0], changeSet, connection, mapOptions);
								}
							}
							List<string> ecRefListRelClasses = m_transform.RefListIMapValue(ecClassName);
							if (null != ecRefListRelClasses)
							{
								foreach (string ecRefListRelClass in ecRefListRelClasses)
								{
									string[] mapOptions = m_transform.RefListMapValue(ecRefListRelClass);
									rel = ReadRelationRefList(ifcModel, ifcInstance, GetECRelationshipClass(ecInstance, ecRefListRelClass) as IECRelationshipClass, mapOptions[0], changeSet, connection, mapOptions);
								}
							}
						}
					}
				}
				// Only the last relationship created is returned; the rest are reachable through
				// the change set.
				ifcInstance.m_parseComplete = true;
				return rel;
			}
			return null;
		}
		IECRelationshipInstance ReadRelationRel(IfcModel ifcModel, IfcInstance ifcInstance, IECRelationshipClass relClass, ChangeSet cs )
		{
			IECRelationshipInstance rel = null;
			if (null != relClass && null != ifcModel)
			{
				// The source reference is looked up with the second flag set to true, while the
				// target uses the default, the same way ReadRelationRef passes true when nil is
				// not being checked.
				IECInstance ecSource = m_swizzler.GetECInstance(ifcInstance.GetRefBN(relClass.Source.RoleLabel, true));
				if (null != ecSource)
				{
					IECInstance ecTarget = m_swizzler.GetECInstance(ifcInstance.GetRefBN(relClass.Target.RoleLabel));
					if (null != ecTarget)
					{
						rel = relClass.CreateInstance() as IECRelationshipInstance;
						rel.Source = ecSource;
						rel.Target = ecTarget;
						cs.Add(rel, ChangeSetElementState.New);
					}
					else
					{
						// When the target attribute is not a single reference, it is treated as a
						// list and one relationship is made for each resolved element. Unresolved
						// entries are assumed to be dropped by GetECInstances.
						List<IECInstance> ecTargetInstances = m_swizzler.GetECInstances(ifcInstance.GetRefsBN(relClass.Target.RoleLabel));
						foreach (IECInstance ecTargetInstance in ecTargetInstances)
						{
							rel = relClass.CreateInstance() as IECRelationshipInstance;
							rel.Source = ecSource;
							rel.Target = ecTargetInstance;
							cs.Add(rel, ChangeSetElementState.New);
						}
					}
				}
				return rel;
			}
			return rel;
		}	

		/// <summary>
		/// A relationship can be from a model instance to a model instance, from a model instance to a defined type instance, or from a defined type to a defined type instance.
		/// It is stored in the order (RefBN, RelOptions). ExpresName is either a reference to model class or to a defined type class. RelOptions 
		/// are given as a vector. Create an ECRelationshipInstance from a source model instance to a target model/defined type instance.
		/// </summary>
		/// <param name="ifcModel">Pointer to the ifcModel</param>
		/// <param name="ifcInstance">Pointer to the Ifc Instance in the model when we wish to relate to another instance within the same model</param>
		/// <param name="relClass">relationship class instance</param>
		/// <param name="refName">Name of the property in the ifc instance that contains a reference to the ecInstance that is the target of the relationship</param>
		/// <param name="changeSet">changeset to add the relationship to</param>
		/// <param name="mapOptions">Describes how to map source IFC parameters to target ECProperties</param>
		/// <returns>Whether a new relationship instance was added successfully</returns>
		unsafe IECRelationshipInstance ReadRelationRef(IfcModel ifcModel, IfcInstance ifcInstance, IECRelationshipClass relClass, string refName, ChangeSet changeSet, RepositoryConnection connection, string[] mapOptions)
		{
			IECRelationshipInstance rel = null;
			IECInstance ecSource = m_swizzler.GetECInstance(ifcInstance);
			if (null != ecSource)
			{
				IECInstance ecRefTarget = null;
				bool checkForNil = false;
				if ((null != mapOptions) && (null != mapOptions[3]) && (mapOptions[3] == "true"))
				{
					checkForNil = true;
				}
				// With checkForNil set, the flag is false. Nil references then come back as null
				// and fall through to the select-type path and the on-demand read in
				// AddRelationRef.
				IfcInstance ifcRefTarget = ifcInstance.GetRefBN(refName, !checkForNil);
				if (null == ifcRefTarget)
				{
					//maybe the reference is to some type select
					string ifcTypeClassName = m_transform.TypeMapValue(ifcInstance.GetSelectTypeBN(refName));
					if (null != ifcTypeClassName)
					{
						//We have a reference to a type so we need to either get it from the transform or if it doesn't exist create
						//an instance of that type and return it via the callback provided by the client specifically for that purpose.
						ecRefTarget = ifcInstance.GetAttrTypeSelect(m_schema.GetClass(ifcTypeClassName), refName);
                        unsafe
                        {
							if (null != ecRefTarget)
							{
								Bentley.Internal.MicroStation.Elements.Element hiddenElement = ifcInstance.MakeElementHidden(m_transform, (DgnModelRef*)ifcModel.ModelRef);
								AppendECInstance(hiddenElement, ecRefTarget, connection);
							}
                        }

					}
				}
				rel = AddRelationRef(ifcModel, ecSource, ifcInstance, ifcRefTarget, ecRefTarget, relClass, changeSet, connection, mapOptions);
				//Then write the ECRelationship
				unsafe
				{
					// WriteRelationship is called even when rel is null; a non-zero result is only
					// logged and does not stop the import.
					if (0 != Module1.WriteRelationship(rel, m_swizzler, (DgnModelRef*)ifcModel.ModelRef))
					{
						IfcLogger.Info("WriteRelationship Failed in ", ifcInstance);
					}
				}
			}
			return rel;
		}


		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		private bool ShouldReadInstance(IfcInstance ifcInstance, string whereUsedIn, string whereNotUsedIn)
		{
			//verify that the current instance is being referenced by its parent
			//where used in is a class name/classname-member name pair/"+root" the instance must refer to it.
			if (null != whereUsedIn)
			{
				IfcInstance refInstance = ifcInstance.UsedIn(whereUsedIn);
				if (null == refInstance)
				{
					// have not found the instance, so do not read it in the set
					return false;
				}
				else
				{
					string refClassName = refInstance.GetClassName();
					// A referencing instance counts only when its class has a class mapping.
					// Otherwise this instance would point at a parent that is never created.
					string mapValue = m_transform.GetClassMapIValue(refClassName);
					if (null == mapValue)
					{
						//if the referred instance was not created, do not read this instance either
						return false;
					}
					else
					{
						return true;
					}
				}
			}
			else if (null != whereNotUsedIn && (null != ifcInstance.UsedIn(whereNotUsedIn)))
			{
				//verify that the current instance is not being referenced
				//where not used in is a class name/classname-member name pair/"+root" the instance must refer to it.
				return false;
			}
			return true;
		}

		unsafe void AddRelatedProperties(List<RelatedItemsDisplaySpecification> specs, char* pRootClassName, char* pPrefix)
		{
			if (null != pRootClassName)
			{
				if (null != specs)
				{
					IECClass[] classList = m_schema.GetClasses();
					IECClass rootClass = m_schema.GetClass(new string(pRootClassName));
					if (null != rootClass)
					{
						for (int i = 0; i < classList.Length; i++)
						{
							IECClass ecClass = classList[i];
							// Is matches the root class and every class derived from it, and each
							// match gets its own pair of specifications.
							if (ecClass.Is(rootClass))	// if this class derives from the root class
							{
								// See if we have collected any 'complex' properties we should also display
								List<string> complexClassNames = this.m_applicationComplexClasses;
								if (null != complexClassNames)
								{
									// The 0 in the path selects the first related
									// IfcPropertySet_HasProperties entry that is an
									// IfcComplexProperty.
									RelatedItemsDisplaySpecification spec = new RelatedItemsDisplaySpecification("IFC2x3:" + ecClass.Name, new String(pPrefix) + "IFC2x3:IfcPropertySet.IFC2x3:IfcPropertySet_HasProperties:0:IFC2x3:IfcComplexProperty", complexClassNames);
									specs.Add(spec);
								}

								// See if we have collected any 'pset' properties we should also display
								List<string> psetClassNames = this.m_applicationPSetClasses;
								if (null != psetClassNames)
								{
									RelatedItemsDisplaySpecification spec = new RelatedItemsDisplaySpecification( "IFC2x3:" + ecClass.Name, new String(pPrefix) + "IFC2x3:IfcPropertySet" , psetClassNames );
									specs.Add(spec);
								}
							}
						}
					}
				}
			}
		}
		unsafe void AddRelationItemSpecPSet(Bentley.ECObjects.Schema.IECClass classDefinition, IfcInstance ifcInstance)
		{
			// The class represents an ifcInstance that we collected, and is PropertySet. If building the 
			// application domain, let's add this class to our list of classes, so we subsequently add
			// the relationship items collection to handle its properties.
			if (null != this.m_applicationSchema)
			{
				if (null == this.m_applicationPSetClasses)
				{
					this.m_applicationPSetClasses = new List<string>();
				}
				// Names are stored as "Schema:Class" and duplicates are not filtered, so the same
				// class can appear more than once.
				m_applicationPSetClasses.Add(classDefinition.Schema.Name + ':' + classDefinition.Name);
			}
		}
		unsafe void AddRelationItemSpecComplex(Bentley.ECObjects.Schema.IECClass classDefinition, IfcInstance ifcInstance)
		{
			// The class represents an ifcInstance that we collected, and is ComplexProperty. If building the 
			// application domain, let's add this class to our list of classes, so we subsequently add
			// the relationship items collection to handle its properties.
			if (null != this.m_applicationSchema)
			{
				if (null == this.m_applicationComplexClasses)
				{
					this.m_applicationComplexClasses = new List<string>();
				}
				m_applicationComplexClasses.Add(classDefinition.Schema.Name + ':' + classDefinition.Name);
			}
		}

		unsafe IECClass FindECClassApplication(bool* madeNew, IECClass classDefinition, IfcInstance ifcInstance, sbyte* pIfcClassName, char* pPrefix)
		{
			string name = ifcInstance.GetAttrBN("Name");
			*madeNew = false;
			if (null != name)
			{
				//No hard coded class maps, so treat this as an application level IfcProperty or IfcComplexProperty, 
				//get the instance-specific ECClass for the property
				if (null == this.m_applicationSchema)
				{
					// The application schema is created only once, on the first named property. It
					// is marked with the DynamicSchema custom attribute when that class can be
					// located, registered with the transform and imported into the design file,
					// and classes are added to it later.
					this.m_applicationSchema = new ECSchema("IfcApplicationDomain", 1, 0, "ifcapplicationdomain");
					IECSchema schema = ECObjects.ECObjects.LocateSchema("Bentley_Standard_CustomAttributes", 
						1, 
						0, 
						Bentley.ECObjects.Schema.SchemaMatchType.Latest, 
						null,
						null);
					if (null != schema)
					{
						IECClass dynamicSchemaClass = schema.GetClass("DynamicSchema");
						if (null != dynamicSchemaClass)
						{
							IECInstance dynamicSchemaInstance = dynamicSchemaClass.CreateInstance();
							this.m_applicationSchema.SetCustomAttribute(dynamicSchemaInstance);
						}
					}
					m_transform.AddSchema("IfcApplicationDomain");
					Bentley.ECXAttributes.ECXAttributes.ImportSchema(m_model.DgnCache, m_applicationSchema, true);
				}
				// Two properties whose names give the same identifier share one class; only the
				// first one seen creates it, through MakeECClassApplication.
				string className = new String(pPrefix) + Module1.ToIdentifier(name);
				classDefinition = m_applicationSchema.GetClass(className);
				if (null == classDefinition)
				{
					classDefinition = MakeECClassApplication(className, name, ifcInstance, pIfcClassName);
					if (null != classDefinition)
					{
						classDefinition.DisplayLabel = new String(pPrefix) + Module1.StripPsetPrefix(name);
						this.m_applicationSchema.AddClass(classDefinition);
						*madeNew = true;
						// The caller will add this class to a relationship items collection.
					}
				}
			}
			// If there was no Name attribute, the passed class is returned unchanged and the caller
			// will not add a relationship items record.
			return classDefinition;
		}

		private unsafe IECClass GetECClass(string ecClassName)
		{			
			string fetchedSchemaName = m_transform.GetClassSchema(ecClassName);
			if (null == fetchedSchemaName)
			{
				return m_schema.GetClass(ecClassName);
			}
			else
			{
				IECClass queryClass = null;
				string currentSchemaName = m_schema.FullName;
				// A prefix comparison over the full length of the current schema name; for
				// example, current "IFC2x3.01.00" matches fetched "IFC2x3.01.00".
				if(String.Compare(currentSchemaName,0,fetchedSchemaName,0,currentSchemaName.Length) == 0)
				{
					queryClass = m_schema.GetClass(ecClassName);
				}
				else
				{
					 // The schema name must contain a '.', and the text before it is used as the
					 // name to look up in the design file; for example,
					 // "IfcApplicationDomain.01.00" gives "IfcApplicationDomain".
					 string fetchedSchemaPrefix = fetchedSchemaName.Substring(0, fetchedSchemaName.IndexOf('.'));	
					 DgnCache* dgnInfo;

					IntPtr pointerCache = new IntPtr((void*)m_model.ModelRef);
					dgnInfo = Module1.mdlModelRef_getCache((Bentley.Ustn.DgnModelRef*)pointerCache.ToPointer());
					IntPtr pointerDGN = new IntPtr((void*)dgnInfo);

					IECSchema ecSchema = Bentley.ECXAttributes.ECXAttributes.LocateSchema(pointerDGN, true, fetchedSchemaPrefix, 1,0,SchemaMatchType.Latest);
					if(null != ecSchema)
					 {
					    queryClass = ecSchema.GetClass(ecClassName);
					 }
				}
				return queryClass;
			}

		}

		List<string> GetECClassNames(IfcInstance ifcInstance)
		{
			List<string> ecClassNames = null;
			if (null != ifcInstance)
			{
				string ecClassName = ifcInstance.GetECClassName(m_transform, true);
				if (null != ecClassName)
				{
					IECClass ecClass = GetECClass(ecClassName);
					if (null != ecClass)
					{
						ecClassNames = new List<string>();				
						do
						{
							ecClassNames.Add(ecClass.Name);
							// Only the first base class is followed, so with multiple inheritance
							// the other bases are never listed.
							ecClass = ecClass.BaseClasses != null? ecClass.BaseClasses[0] : null;
						} while (null != ecClass);
					}
				}
			}
			return ecClassNames;
		}

		/// <summary>
		/// A model object is an IFC model based entity.
		/// </summary>
		IfcModel							m_model;

		/// <summary>
		/// The schema object of a schema that we want to read.
		/// </summary>
		IECSchema							m_schema;

		/// <summary>
		/// The swizzler object for swizzling instances into ECInstances.
		/// </summary>
		IfcSwizzler							m_swizzler;

		/// <summary>
		/// The EC transform object.
		/// </summary>
		IfcTransform						m_transform;

		/// <summary>
		/// If we are building/adding to an ECSchema that specific to an IFC application,
		/// we add all extracted IfcProperty classes from IfcPropertySetProperties(Classes) 
		/// (or, custom properties) and all extracted complex properties within IfcPropertySetProperties
		/// into this new schema.
		/// </summary>
		IECSchema							m_applicationSchema;

		/// <summary>
		/// The names of all classes that qualify as IfcPropertySet should be added to this list.
		/// When finished, they will be added as a relationship items collection to the IfcPropertySet class.
		/// </summary>
		List<string>						m_applicationPSetClasses;

		/// <summary>
		/// The names of all classes that qualify as IfcComplexProperty should be added to this list.
		/// When finished, they will be added as a relationship items collection to the IfcComplexProperty class.
		/// </summary>
		List<string>						m_applicationComplexClasses;
  	}
}
