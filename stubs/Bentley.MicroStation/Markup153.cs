// Stands in for the CAD host's named expressions (Bentley.MicroStation.Configuration) that the markup add-in (153)
// offers as markup name expressions: the stand-in host defines none, so the lists it loads are empty.
using System;
using System.Collections.Specialized;

namespace Bentley.MicroStation.Configuration
    {
    public partial class NamedExpression
        {
        public string Name { get; set; }
        public string Label { get; set; }
        }

    public static partial class NamedExpressionManager
        {
        /// <summary>The names of the named expressions of a category (with "-" separators between groups); none here.</summary>
        public static StringCollection LoadNamedExpressionsForListBox (bool includeSystem, bool includeUser, string category)
            {
            return new StringCollection ();
            }

        /// <summary>The named expression of that name, or null.</summary>
        public static NamedExpression GetExpressionByName (string name)
            {
            return null;
            }
        }
    }

namespace Bentley.MicroStation
    {
    // What the markup add-in (153) reads of the host's model and element undo/redo events.
    public abstract partial class AddIn
        {
        public partial class ModelChangedEventArgs
            {
            /// <summary>The model that changed.</summary>
            public Bentley.Internal.MicroStation.ModelReference ModelReference { get; set; }
            }

        public partial class ElementUndoRedoEventArgs
            {
            /// <summary>The model of the element before the undo or redo.</summary>
            public IntPtr OldModelRef { get; set; }
            /// <summary>The element's descriptor before the undo or redo.</summary>
            public IntPtr OldElemDescr { get; set; }
            /// <summary>The element after the undo or redo.</summary>
            public Bentley.Internal.MicroStation.Elements.Element NewElement { get; set; }
            }
        }
    }
