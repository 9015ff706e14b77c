using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dynamic = System.Dynamic;
using StringComparison = System.StringComparison;
using Color = System.Drawing.Color;

using Bentley.GeometryNET.Common;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Schema = Bentley.IModel.Core.MetaData.Schema;
using BusinessData = Bentley.IModel.Core.BusinessData;

namespace Bentley.IModel.Core
    {
    /// <summary>The delegate for <see cref="IModelElement.ElementModified"/>.</summary>
    /// <param name="sender">@SUPPRESS_UHT@</param>
    /// <param name="eventInfo">@SUPPRESS_UHT@</param>
    public delegate void ElementModifiedHandler(IModelElement sender, Bentley.IModel.Core.BusinessData.Dynamics eventInfo);

    /// <summary>Represents a wrapper around a MicroStation Element.  Element-related property links are displayed as properties with lowercase names for ease of identification.</summary>
    public partial class IModelElement : Dynamic.DynamicObject, BusinessData.IContainer
        {
         
        /// <summary>
        /// Set once in the constructor; every dynamic member, class list and GetObject lookup reads
        /// this instance's cached business data.
        /// </summary>
        private IModel model;
        private Element element;
        private List<Core.BusinessData.Dynamics> m_objects = new List<Core.BusinessData.Dynamics>();

		/// <summary>
		/// Business data is read once here, so instances attached later by other wrappers of the
		/// same element are not seen until a new wrapper is made.
		/// </summary>
		internal IModelElement(IModel imodel, Element element)
			{
			this.element = element;
			model = imodel;
			SetElementProperties(element);
			SetSchemas();
			}

		private void SetElementProperties(Element element)
			{
			Description = element.Description;
			}

        /// <summary>The model this element belongs to.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public IModel IModel { get { return model; } }

        /// <summary>The underlying MicroStation element for this i-element.</summary>
        /// <value>MicroStation element object</value>
        public Element Element { get { return element; } }

       
        /// <summary>The geometry for this element.  Set to null to delete geometry.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public IGeometry Geometry
            {
            get
                {
                IGeometry geometry = null;

                try
                    {
                    // Elements with no convertible graphics, such as text or unsupported types,
                    // throw here; the getter turns that into null instead of failing.
                    geometry = DgnCommonGeometry.ElementGraphicsToIGeometry(element);
                    }
                catch
                    {
                    ;
                    // ignore, geometry remains null
                    }

                return geometry;
                }
            set
                {
                Element replacednewElement;
                if (null == value)
                    {
                    element.DeleteFromModel();
                    return;
                    }
                // A new element is built from the geometry and swapped in for the old one, so the
                // stored reference must follow it or later edits would target the replaced
                // element.
                replacednewElement = DgnCommonGeometry.IGeometryToElement(this.IModel.DgnConnection.DgnModel, value);
                replacednewElement.ReplaceInModel(element);
                // After this the wrapper points to the replacement; other wrappers of the same
                // element keep the old reference.
                element = replacednewElement;
                }
            }

        /// <summary>This <see cref="IModelElement"/>'s <see cref="Color"/></summary>
        /// <value>@SUPPRESS_UHT@</value>
        public Color Color
            {
            get
                {
                ElementPropertiesGetter props = new ElementPropertiesGetter(Element);
                uint msElementColor = props.Color;

                // This sentinel colour value is reported as black rather than looked up in the
                // colour table.
                if (0xFFFFFFFEu == msElementColor)
                    return Color.Black;

                // This sentinel means the colour comes from the level, so it is resolved through
                // the level definition.
                if (0xFFFFFFFFu == msElementColor)
                    return LevelColor;
                             
                ElementColor eColor = new ElementColor(Element);
                return Color.FromArgb(eColor.Red, eColor.Green, eColor.Blue);

                }
            }
        /// <summary>Human readable explanation of the <see cref="IModelElement"/>'s contents and spatial characteristics.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public string Description { get; internal set; }

		/// <summary>This <see cref="IModelElement"/>'s fill <see cref="System.Drawing.Color"/>.</summary>
		/// <value>@SUPPRESS_UHT@</value>
		public Color FillColor
            {
            get
                {
                // A false result means the element has no fill; callers get Color.Empty, which
                // differs from black.
                if (false == GetFillColor (out uint elementColor, out bool outsideVisibleDGNs)) // This happens when the element supports symbologyInfo but has no fill color.   
                    return Color.Empty;

                if (0xFFFFFFFEu == elementColor)
                    return Color.Black; 

                // Both sentinels map to black here; unlike Color, the level-colour sentinel is not
                // resolved through the level.
                if (0xFFFFFFFFu == elementColor)
                    return Color.Black;
                 
                // Unlike Color, this resolves the fill value against the file's colour map, so
                // non-indexed colours need the file context.
                ElementColor eColor = DgnColorMap.ExtractElementColorInfo(elementColor, IModel.DgnConnection.DgnFile);
                RgbColorDef msRgb = eColor.ColorDefinition;
                return Color.FromArgb(Convert.ToInt32(msRgb.R), Convert.ToInt32(msRgb.G), Convert.ToInt32(msRgb.B));
                }
            }

        /// <summary>
        /// Falls back to black when the level cannot be resolved or has no colour definition.
        /// </summary>
        private Color LevelColor
            {
            get
                {
                Color levelColor = Color.Black;

                FileLevelCache fileLevelCache = element.DgnModelRef.GetFileLevelCache();
                    LevelId levelId = element.LevelId;

                // Level id zero is treated as "no level", for example on complex headers, so the
                // first child's level is used instead.
                if (0 == element.LevelId)
                    {
                    ChildElementCollection children = element.GetChildren();

                    if (children.Count() > 0)
                        levelId = children.ElementAt(0).LevelId;
                    }

                var lh = fileLevelCache.GetLevel(levelId);

                if (lh.IsValid)
                    {
                    LevelDefinitionColor ldc;
                    // When the level override is on, the override colour is used instead of the
                    // by-level colour.
                    if (!lh.OverrideColorOn)
                        {
                        ldc = lh.GetByLevelColor();
                        }
                    else
                        {
                        ldc = lh.GetOverrideColor();
                        }

                    if (ldc != null)
                        {
                        RgbColorDef rgb = ldc.GetDefinitionFile().GetColorMap().GetColor(ldc.Color);
                        levelColor = Color.FromArgb(rgb.R, rgb.G, rgb.B);
                        }
                    }

                return levelColor;
                }
            }

        /// <summary>This <see cref="IModelElement"/>'s <see cref="LevelName"/>.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public string LevelName
            {
            get
                {
                FileLevelCache fileLevelCache = element.DgnModelRef.GetFileLevelCache();  
                    LevelId levelId = element.LevelId;

                // Same first-child fallback as LevelColor; an element with no level and no
                // children yields an empty name.
                if (0 == element.LevelId)
                    {
                    ChildElementCollection children = element.GetChildren();

                    if (children.Count() > 0)
                        levelId = children.ElementAt(0).LevelId;
                    }

                var levelHandle = fileLevelCache.GetLevel(levelId);

                if (levelHandle.IsValid)
                    return levelHandle.Name;
                else
                    return "";
                }
            set
                {
                // An existing level with this name is reused; a new level is created only when the
                // lookup fails.
                LevelHandle levelHandle = element.DgnModelRef.GetFileLevelCache().GetLevelByName(value);
                if (levelHandle.IsValid)
                    {
                    SetLevel(levelHandle.LevelId);
                    return;
                    }

                FileLevelCache LevelCache = element.DgnModel.GetDgnFile().GetLevelCache();
                EditLevelHandle newLevel = LevelCache.CreateLevel(value);
                // The level cache is written before the handle is checked, so a failed creation
                // still triggers a write.
                LevelCache.Write();
                if (newLevel.IsValid)
                    {
                    SetLevel(newLevel.LevelId);
                    return;
                    }
                
                // Reached only when creation returned an invalid handle; the status is carried in
                // the exception.
                throw new LevelCreationException(value, newLevel.Status);
                }
            }

        /// <summary>The line width of the <see cref="IModelElement"/> in pixels.</summary>
        /// <value>Number of pixels wide.</value>
        public int LineWeight
            {
            get
                {
                ElementPropertiesGetter props = new ElementPropertiesGetter(Element);
                return (int)props.Weight;
                }
            }

        /// <summary>Returns the text string of the element without calling <see cref="ElementModified"/>.  Throws <see cref="InvalidMicroStationElementTypeException"/> on elements other than text and text nodes.</summary>
        /// <value>Content of @PARAM@ text</value>
        public string TextString
            {
            get
                {
                String returned = string.Empty;

                // Both getter and setter accept only text elements and text nodes; anything else
                // throws rather than returning empty.
                if (MSElementType.Text != Element.ElementType && MSElementType.TextNode != Element.ElementType)
                    throw new InvalidMicroStationElementTypeException (String.Format ("{0} does not use TextString.", Element.TypeName));

                TextHandlerBase textHandlerBase = Element as TextHandlerBase;

                TextPartIdCollection textPartIds = textHandlerBase.GetTextPartIds(new TextQueryOptions());

                // Only single-part text is read; multi-part text nodes or no parts return an empty
                // string.
                if (1 == textPartIds.Count)
                    {
                    TextPartId textPartId = textPartIds[0];
                    TextBlock textBlock = textHandlerBase.GetTextPart(textPartId);
                    if (null != textBlock)
                        returned = textBlock.ToString();
                    }
            
                return returned;
                }
            set
                {
                if (MSElementType.Text != Element.ElementType && MSElementType.TextNode != Element.ElementType)
                    throw new InvalidMicroStationElementTypeException (String.Format ("{0} does not use TextString.", Element.TypeName));

                TextEdit textEdit = TextEdit.GetAsTextEdit (Element);
                TextPartIdCollection textPartIds = textEdit.GetTextPartIds(new TextQueryOptions());

                // As with the getter, only single-part text is replaced; in any other case the
                // assignment is ignored without an error.
                if (1 == textPartIds.Count)
                    {
                    TextPartId textPartId = textPartIds[0];
                    TextBlock textBlock = textEdit.GetTextPart(textPartId);
                    if (null != textBlock)
                        {
                        // The whole block content is cleared before the new value is appended, so
                        // the result is exactly value and not an insertion.
                        textBlock.Remove(textBlock.CreateStartCaret(), textBlock.CreateEndCaret());
                        textBlock.AppendText(value);
                        textEdit.ReplaceTextPart(textPartId, textBlock);
                        // The edit takes effect only when the element is replaced in the model;
                        // the stored element reference is then re-read by id.
                        textEdit.ReplaceInModel(Element);
                        element = model.DgnConnection.DgnModel.FindElementById(element.ElementId);
                        }
                    }
                }
            }

        /// <summary>The transparency of the <see cref="IModelElement"/>.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public int Transparency
            {
            get
                {
                ElementPropertiesGetter props = new ElementPropertiesGetter(Element);
                // The platform transparency is a 0 to 1 fraction, scaled to a 0 to 100 integer and
                // truncated; for example 0.456 gives 45.
                return (int)(props.Transparency * 100);
                }
            }

        /// <summary>Human readable description of this <see cref="IModelElement"/>'s type.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public string TypeName { get { return element.TypeName; } }


        /// <summary>Occurs when any <see cref="Core.BusinessData.Dynamics"/> that belongs to this IModelElement is modified.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        public event ElementModifiedHandler ElementModified;

		private void SetSchemas()
			{
			// SearchAllClasses gathers every business-data instance on the element, one Dynamics
			// per instance.
			DgnECInstanceCollection collection = DgnECManager.Manager.GetElementProperties(element, ECQueryProcessFlags.SearchAllClasses);
			foreach (IECInstance instance in collection)
				m_objects.Add(new Core.BusinessData.Dynamics(IModel, instance));

			// The collection is disposed only after every instance is wrapped; an exception during
			// wrapping skips the disposal.
			collection.Dispose();
			}

		/// <summary>Returns the <see cref="IModelElement"/>'s children.</summary>
		/// <value>@SUPPRESS_UHT@</value>
		public IEnumerable<IModelElement> Children
            {
            get
                {
                ChildElementCollection elements = element.GetChildren();
                foreach (var child in elements)
                    {
                    // Each enumeration creates new wrappers, and each one reads its own business
                    // data, so enumerating is not cheap.
                    yield return new IModelElement (IModel, child);
                    }
                }
            }

		/// <summary>
		/// Collection of <see cref="Core.BusinessData.Dynamics"/> objects that belong to this <see cref="IModelElement"/>.
		/// </summary>
		/// <value>@SUPPRESS_UHT@</value>
		public List<Core.BusinessData.Dynamics> Objects
			{
			get
				{
				if (m_objects == null)
					m_objects = new List<Core.BusinessData.Dynamics>();

				return m_objects;
				}
			}
  /// <summary>Returns a list of classes this <see cref="IModelElement"/> supports.</summary>
  /// <value>@SUPPRESS_UHT@</value>
  /// <returns>List of class names.</returns>
  public List<MetaData.Class> Classes
            {
            get
                {
                List<MetaData.Class> classes = new List<MetaData.Class>();
                foreach (BusinessData.Dynamics d in m_objects)
                    {
                    classes.Add(d.Class);
                    }

                return classes;
                }
            }

        /// <summary>Returns the <see cref="BusinessData.Dynamics"/> object for a given C# class defintion.</summary>
        /// <typeparam name="T">@SUPPRESS_UHT@</typeparam>
        /// <returns>@SUPPRESS_UHT@</returns>
        public T GetObject<T>() where T : BusinessData.BaseClass, new()
            {
            // The class name comes from the type's IModel class attribute; the first matching
            // instance wins and default(T) means none.
            String name = MetaData.Class.GetIModelClassAttribute(typeof(T)).Name;
            foreach (BusinessData.Dynamics d in m_objects)
                {
                if (d.Class.Name == name)
                    {
                    return d.Cast<T>();
                    }
                }

            return default(T);
            }

        /// <summary>Returns the BusinessData.Dynamics object for a given schema.class.</summary>
        /// <param name="o">Object that was either an <see cref="IModel.Core.MetaData.Class"/> or the BusinessData C# class that facilitates communication with the selected schema.class.</param>
        /// <returns>@SUPPRESS_UHT@</returns>
        public BusinessData.Dynamics GetObject(object o)
            {
            String name;
            // Class objects are recognised only by the runtime type name "Class", and their Name
            // is read by reflection.
            if (o.GetType().Name == "Class")
                name = o.GetType().GetProperty("Name").GetValue(o, null).ToString();
            else
                name = MetaData.Class.GetIModelClassAttribute(o.GetType()).Name;

            foreach (BusinessData.Dynamics d in m_objects)
                {
                if (d.Class.Name == name)
                    {
                    return d;
                    }
                }

            return null;
            }

        /// <summary>
        /// Gives a fresh wrapper re-read from the model by id, or null when the element is no
        /// longer found.
        /// </summary>
        internal IModelElement UpdateProxy
            {
            get
                {
                if (model != null)
                    {
				if (null != model.DgnConnection.DgnModel.FindElementById (element.ElementId))
					return new IModelElement (model, model.DgnConnection.DgnModel.FindElementById (element.ElementId));
                    }

                return null;
                }
            }

        /// <summary>Provides the names of the class properties that belong to this object.</summary>
        /// <value>@SUPPRESS_UHT@</value>
        /// <returns>@SUPPRESS_UHT@</returns>
        public override IEnumerable<string> GetDynamicMemberNames()
            {
            List<string> returned = new List<string>();
            foreach (BusinessData.Dynamics d in m_objects)
                {
                returned.Add(d.Class.Name);
                }

            return returned;
            }

        /// <summary>Provides the mechanism for dynamically getting object properties.</summary>
        /// <param name="binder">Namespace wrapped object that provides information about the call site of the dynamic getter.  Provides the property name.</param>
        /// <param name="result">Business data object whose class name matches the property name.</param>
        /// <returns>TRUE if a matching object was found.</returns>
        public override bool TryGetMember(Dynamic.GetMemberBinder binder, out object result)
            {
            bool found = false;
            result = null;

            foreach (BusinessData.Dynamics d in m_objects)
                {
                // The name match is case-sensitive; if several instances share a class, the last
                // one is returned.
                if (d.Class.Name.Equals(binder.Name))
                    {
                    result = d;
                    found = true;
                    }
                }

            return found;
            }

        /// <summary>Does not link anything; always returns TRUE.</summary>
        /// <param name="name">Name of document object.</param>
        /// <param name="path">Path to OLE compound document file.</param>
        /// <returns>@SUPPRESS_UHT@</returns>
        public bool LinkEmbededDocument(string name, string path)
            {
            return true;
            }

        /// <summary>Deletes this <see cref="IModelElement"/> from its IModel.</summary>
        /// <returns>TRUE on success.</returns>
        public bool Remove()
            {
            // Read-only models report failure instead of throwing; the element is deleted and then
            // invalidated, in that order.
            if (this.IModel.m_openOption == FileOpenOption.READONLY)
                return false;

            element.DeleteFromModel();
            element.Invalidate();

            return true;
            }

        /// <summary>Notifies belonging <see cref="IModelElement"/> objects when a Business data Dynamic property is modified.</summary>
        /// <param name="component">@SUPPRESS_UHT@</param>
        public void NotifyChange(BusinessData.Dynamics component)
            {
            if (ElementModified != null)
                ElementModified(this, component);
            }

        /// <summary>Part of the C#-level implementation of <see cref="IContainer"/>.  You probably want to use the <see cref="Add(object)"/> overload.</summary>
        /// <typeparam name="T">Type of the object being added.</typeparam>
        /// <param name="instances">Object being added.</param>
        public void Add<T>(IEnumerable<T> instances)
            {
            foreach (T instance in instances)
                {
                Add(instance);
                }
            }

        /// <summary>
        /// Adds a dynamic object to this <see cref="IModelElement"/>.  The IModel this modelElement is in must be a writable object for this method to work.
        /// </summary>
        /// <param name="anyObject">Object with business class name as property name.  Must be created using BusinessData.Dynamics.Create.</param>
        public void Add(object anyObject)
            {
            if (this.IModel.m_openOption == FileOpenOption.READONLY)
                throw new ReadOnlyDGNException("Cannot add element to an i-model that is opened read-only.");
            if (anyObject == null)
                throw new NullReferenceException("anyObject parameter of IModelElement.Add(anyObject) was null");

			// Reading Relationships only makes sure the cache is built before anything is added.
			Object dummyvar = IModel.Cache.Relationships;

            //Because of the way a dynamic object's parent is set, the object must know about the modelElement it belongs to before calling this.
            //Normally, this is not the case.  In this case, we need to call this proxy
            if (UpdateProxy.IModel == IModel)
                {
                DgnFile file = element.DgnModel.GetDgnFile();

                // Loaded schemas are imported into the file first, so the instance's class exists
                // when the enabler is created.
                Schema.ImportSchemas (file, IModel.LoadedSchemas.Values);

                if (anyObject is BusinessData.Dynamics)
                    {
                    BusinessData.Dynamics businessdata = anyObject as BusinessData.Dynamics;
                    if (businessdata != null)
                        {
                        IDgnECInstance instance;

                        // The instance is created on the element, and the Dynamics is pointed at
                        // the persisted instance before being cached.
                        instance = DgnECManager.Manager.ObtainInstanceEnabler(this.IModel.DgnConnection.DgnFile, ((IECNamedValueContainer)businessdata.ECInstance).ClassDefinition).CreateInstanceOnElement(Element, businessdata.ECInstance, false);
                        businessdata.ECInstance = instance;
                        m_objects.Add(businessdata);
                        // The model's class list is kept free of duplicates as classes first
                        // appear.
                        if (!this.IModel.Classes.Contains(businessdata.Class))
                            this.IModel.Classes.Add(businessdata.Class);

                        if (IModel.m_openOption == FileOpenOption.AUGMENT)
                            {
                            // Changes are committed right away in augment mode only.
                            file.ProcessChanges(DgnSaveReason.ApplInitiated);
                            }
                        }
                    }
                else
                    {
                    BusinessData.Dynamics newdynamics = BusinessData.Dynamics.Create(this, anyObject);

                    IDgnECInstance instance = newdynamics.ECInstance as IDgnECInstance;
                    // Objects with a key are registered as relationship targets so later
                    // relationship lookups can find them by key.
                    object keyValue = BusinessData.Dynamics.GetKeyValue(anyObject);
                    if (keyValue != null)
                        IModel.Cache.AddTargetInstance(keyValue, instance);
                    }
                }
            else
                {
                //This is so the behavior is the same for all IElements, regardless of whether they were read as proxies or not.  See the community help for differences between Proxies and TrueElements.
                UpdateProxy.Add(anyObject);
                }
            }
        }
    }
