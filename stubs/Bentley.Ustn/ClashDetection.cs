// Stands in for the CAD host's model refs, display paths and display handlers as the clash-detection assembly (164) calls them.
namespace Bentley.Ustn
    {
    public unsafe partial struct DgnModelRef
        {
        /// <summary>The model ref itself (the native smart pointer's get).</summary>
        public DgnModelRef* SS () { fixed (DgnModelRef* p = &this) return p; }
        }
    }

namespace Bentley
    {
    using Bentley.DgnPlatform.Store;
    using Bentley.Ustn;

    /// <summary>A path from a root model to an element: here the element itself (the stand-in has no references or cells).</summary>
    public unsafe partial struct DisplayPath
        {
        /// <summary>The display path of an element of the stand-in file (one block an element, shared with its element ref).</summary>
        public static DisplayPath* FromElement (ElementData element) { return (DisplayPath*)NativeObjects.Ptr<IElementRef> (element); }

        public ElementData Element { get { fixed (DisplayPath* p = &this) return (ElementData)NativeObjects.Target (p); } }

        public DgnModelRef* GetPathRoot () { return DgnModelRef.FromModel (Element.Model); }

        /// <summary>The element at the index of the path; -1 (or any index) is the path's one element.</summary>
        public IElementRef* GetElem (int index) { return NativeObjects.Ptr<IElementRef> (Element); }

        public int GetCount () { return 1; }
        }
    }

namespace Bentley.Ustn.Element
    {
    /// <summary>The handler that draws an element (the stand-in draws nothing).</summary>
    public partial struct DisplayHandler { internal int handle; }
    }

namespace Bentley.Ustn
    {
    public partial struct DgnModelRef
        {
        /// <summary>The stand-in file's models are design models: no sheet, transient or working models, no mode flags set.</summary>
        public int isSheet () { return 0; }
        public int isTransient () { return 0; }
        public int isWorking () { return 0; }
        public int getModelFlag (int flag) { return 0; }
        }
    }
