// Stands in for the CAD host's managed element access (Bentley.Internal.MicroStation and .Elements): an element of
// a model and the model's reference, over the stand-in design file of Bentley.DgnPlatform.Store. The stand-in file
// has no locks, references or non-model sections: the answers are those of a file with none of them.
using System;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.Internal.MicroStation.Elements
    {
    public partial class Element
        {
        public Element (ElementData data)
            {
            Data = data;
            }

        public ElementData Data { get; private set; }

        /// <summary>The native model ref of the element's model.</summary>
        public unsafe IntPtr DgnModelRefP { get { return (IntPtr)DgnModelRef.FromModel (Data.Model); } }

        /// <summary>Whether a lock keeps the element from being changed: never, in the stand-in file.</summary>
        public bool IsEffectivelyLocked { get { return false; } }

        public ModelReference GetModelReference ()
            {
            return null == Data.Model ? null : new ModelReference (Data.Model);
            }
        }
    }

namespace Bentley.Internal.MicroStation
    {
    public partial class ModelReference
        {
        public ModelReference (ModelData model)
            {
            Model = model;
            }

        public ModelData Model { get; private set; }

        public bool IsReadOnly { get { return Model.File.ReadOnly; } }

        /// <summary>Whether this is the session's active model.</summary>
        public bool IsActive { get { return ReferenceEquals (Model, Bentley.MicroStation.Session.Instance.ActiveModel); } }

        public bool IsSelfAttachmentToActive { get { return false; } }

        public bool IsNonModel { get { return false; } }
        }
    }
