// Members of Bentley.DgnPlatformNET that Bentley.IModel.Core (169) calls, over the
// CAD platform stand-in (stubs/DgnPlatform): its design files hold no text, fill, colour tables or complex children,
// so those members answer as for an element without them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>The calls that 169 makes on an element-held instance through IDgnECInstance.</summary>
    public static class DgnECInstanceCalls
        {
        /// <summary>Writes the instance's values to the element it lives on.</summary>
        public static StatusInt WriteChanges (this IDgnECInstance instance)
            {
            DgnECDInstance held = instance as DgnECDInstance;
            return null == held ? StatusInt.Error : held.WriteChanges ();
            }

        /// <summary>Deletes the instance from the element that holds it.</summary>
        public static void Delete (this IDgnECInstance instance)
            {
            DgnECManager.DeleteInstance (instance, instance.Model, false);
            }
        }

    public unsafe partial class DgnECManager
        {
        /// <summary>The schema of that name that the connection's file keeps, or null.</summary>
        public IECSchema LocateSchema (DgnRepositoryConnection connection, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            return null == connection || null == connection.DgnFile ? null : LocateSchemaInFile (connection.DgnFile, schemaName);
            }

        /// <summary>The instances on the elements of the connection's file whose class the query searches.</summary>
        public DgnECInstanceCollection FindDgnECInstances (DgnRepositoryConnection connection, Bentley.EC.Persistence.Query.ECQuery query)
            {
            List<IDgnECInstance> found = new List<IDgnECInstance> ();
            foreach (DgnModel model in connection.DgnFile.GetLoadedModelsCollection ())
                foreach (Element element in model.GetGraphicElements ())
                    foreach (IDgnECInstance instance in GetElementProperties (element, ECQueryProcessFlags.SearchAllClasses))
                        foreach (Bentley.EC.Persistence.Query.SearchClass searchClass in query.SearchClasses)
                            if (instance.ClassDefinition.Name == searchClass.Class.Name)
                                {
                                found.Add (instance);
                                break;
                                }
            return new DgnECInstanceCollection (found);
            }
        }

    public unsafe partial class DgnECInstanceEnabler
        {
        /// <summary>An instance held by the file itself: the stand-in's design file holds instances on elements only.</summary>
        public IDgnECInstance CreateInstanceOnFile (DgnFile dgnFile, IECInstance wipInstance)
            {
            throw new NotSupportedException ("The design file keeps EC instances on elements only");
            }
        }

    public partial class ImportSchemaOptions
        {
        public ImportSchemaOptions (bool isExternal) : this (0, isExternal, true) { }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>The calls that 169 makes on files, models and levels.</summary>
    public static class DgnFileCalls
        {
        /// <summary>The models of the file.</summary>
        public static unsafe ReadOnlyCollection<DgnModel> GetLoadedModelsCollection (this DgnFile dgnFile)
            {
            List<DgnModel> models = new List<DgnModel> ();
            for (int i = 0, n = Module1.DgnFile_GetModelCount (dgnFile.GetDgnFileP ()); i < n; i++)
                {
                Bentley.DgnPlatform.DgnModel* native = Module1.DgnFile_GetModelAt (dgnFile.GetDgnFileP (), i);
                if (null != native)
                    models.Add (DgnModel.GetManagedDgnModel (native));
                }
            return models.AsReadOnly ();
            }

        /// <summary>The level table of the file that holds the model.</summary>
        public static FileLevelCache GetFileLevelCache (this DgnModelRef modelRef)
            {
            return modelRef.GetDgnFile ().GetLevelCache ();
            }

        /// <summary>The level's colour: the stand-in's levels carry none.</summary>
        public static LevelDefinitionColor GetByLevelColor (this LevelHandle level) { return null; }

        /// <summary>The level's override colour: the stand-in's levels carry none.</summary>
        public static LevelDefinitionColor GetOverrideColor (this LevelHandle level) { return null; }
        }

    public partial class LevelCache
        {
        /// <summary>The level of that id; when the table has none, a handle whose IsValid is false.</summary>
        public LevelHandle GetLevel (LevelId levelId)
            {
            foreach (LevelHandle handle in GetHandles ())
                if (handle.LevelId == levelId)
                    return handle;
            return InvalidLevel ();
            }

        /// <summary>The level of that name; when the table has none, a handle whose IsValid is false.</summary>
        public LevelHandle GetLevelByName (string name)
            {
            foreach (LevelHandle handle in GetHandles ())
                if (handle.Name == name)
                    return handle;
            return InvalidLevel ();
            }

        unsafe LevelHandle InvalidLevel ()
            {
            Bentley.DgnPlatform.LevelHandle none = default (Bentley.DgnPlatform.LevelHandle);
            return new LevelHandle (&none, this);
            }
        }

    public partial struct LevelId
        {
        public static bool operator == (int id, LevelId levelId) { return (uint)id == levelId.m_levelId; }
        public static bool operator != (int id, LevelId levelId) { return (uint)id != levelId.m_levelId; }
        }

    /// <summary>An element's colour as red, green and blue, from its colour index in the file's colour map.</summary>
    public class ElementColor
        {
        public ElementColor (Element element) : this (new ElementPropertiesGetter (element).Color, element.DgnModel.GetDgnFile ()) { }

        internal ElementColor (uint color, DgnFile dgnFile)
            {
            ColorDefinition = new RgbColorDef { R = (byte)(color & 0xff), G = (byte)((color >> 8) & 0xff), B = (byte)((color >> 16) & 0xff) };
            }

        public RgbColorDef ColorDefinition { get; private set; }
        public int Red { get { return ColorDefinition.R; } }
        public int Green { get { return ColorDefinition.G; } }
        public int Blue { get { return ColorDefinition.B; } }
        }

    public partial class LevelDefinitionColor
        {
        /// <summary>The file whose colour map the colour indexes: the stand-in's levels carry no colour, so none.</summary>
        public DgnFile GetDefinitionFile () { return null; }
        /// <summary>The colour index.</summary>
        public uint Color { get { return null == m_native || m_native.Length < 4 ? 0u : BitConverter.ToUInt32 (m_native, 0); } }
        }

    public unsafe partial class DgnColorMap
        {
        /// <summary>The red, green and blue of a colour value.</summary>
        public RgbColorDef GetColor (uint color) { return new ElementColor (color, null).ColorDefinition; }
        public static ElementColor ExtractElementColorInfo (uint elementColor, DgnFile dgnFile) { return new ElementColor (elementColor, dgnFile); }
        }

    public partial class TextPartIdCollection
        {
        internal TextPartIdCollection () { }
        public TextPartId this[int index] { get { return GetMember (index); } }
        }

    public partial class TextBlock
        {
        /// <summary>A caret at the start of the text: the stand-in's text blocks hold no text runs.</summary>
        public Caret CreateStartCaret () { return null; }
        /// <summary>A caret at the end of the text: the stand-in's text blocks hold no text runs.</summary>
        public Caret CreateEndCaret () { return null; }
        /// <summary>Removes the text between the carets: the stand-in's text blocks hold no text runs.</summary>
        public void Remove (Caret from, Caret to) { }
        /// <summary>Appends text: the stand-in's text blocks hold no text runs.</summary>
        public void AppendText (string text) { }
        }

    public partial class ElementPropertiesGetter
        {
        /// <summary>The getter of the element's colour, weight, level and the rest.</summary>
        public ElementPropertiesGetter (Element element) { m_element = element; }
        }
    }

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>The child elements of a complex element: the stand-in's design file holds no complex elements.</summary>
    public class ChildElementCollection : IEnumerable<Element>
        {
        readonly List<Element> m_children = new List<Element> ();
        public IEnumerator<Element> GetEnumerator () { return m_children.GetEnumerator (); }
        IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator (); }
        }

    /// <summary>The text elements' handler: the stand-in's design file holds no text elements.</summary>
    public class TextHandlerBase : DisplayableElement
        {
        public TextPartIdCollection GetTextPartIds (TextQueryOptions options) { return new TextPartIdCollection (); }
        public TextBlock GetTextPart (TextPartId id) { return null; }
        }

    public partial class TextEdit
        {
        /// <summary>The element as a text element to edit, or null when it is not one.</summary>
        public static TextEdit GetAsTextEdit (Element element) { return element as TextEdit; }
        /// <summary>The text block of that part: the stand-in's design file holds no text.</summary>
        public TextBlock GetTextPart (TextPartId id) { return null; }
        /// <summary>Replaces the text of that part: the stand-in's design file holds no text.</summary>
        public void ReplaceTextPart (TextPartId id, TextBlock textBlock) { }
        }

    public abstract partial class Element
        {
        /// <summary>The element's type, as a name.</summary>
        public string TypeName { get { return ElementType.ToString (); } }
        /// <summary>What the element is.</summary>
        public string Description { get { return TypeName; } }
        /// <summary>The stand-in's design file holds no complex elements, so none.</summary>
        public ChildElementCollection GetChildren () { return new ChildElementCollection (); }
        /// <summary>Puts this element in the place of the old one: the old one goes from the model.</summary>
        public StatusInt ReplaceInModel (Element oldElement) { return oldElement.DeleteFromModel (); }
        /// <summary>Puts the element on the level.</summary>
        public unsafe void SetLevel (LevelId level) { Bentley.DgnPlatform.NativeStore.Element (NativeElementRef).Level = level.m_levelId; }
        /// <summary>Lets go of the element's native handle.</summary>
        public void Invalidate () { Dispose (); }
        }
    }
