using Bentley.ECObjects.Instance;

using Bentley.Structural.Ism.Api_5_0;
using IApi = Bentley.Structural.Ism.Api_5_0.IIsmSubObject;

namespace Bentley.Structural.Ism.ApiImp {
    /// <summary>
    /// Base class for subobjects. Adds initializeReferences method.
    /// </summary>
    public abstract class IsmSubObject : IsmObject, Bentley.Structural.Ism.Api_3_0.IIsmSubObject, Bentley.Structural.Ism.Api_4_0.IIsmSubObject, IIsmSubObject {

        /// <inheritdoc />
        public override bool IsSubObject { get { return true; } }

        /// <summary>
        /// InitializeReferences should be called in constructors for all subobjects. References are initialized
        /// after the object is added to the model. This may change after regular IsmObjects are automatically 
        /// added to a model on construction.
        /// </summary>
        /// <param name="references"></param>
        public abstract void InitializeReferences(object[] references);

        /// <summary>
        /// Initialize Ism property holder info
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
            // Subobjects add no properties of their own. Subclasses register theirs after the
            // IsmObject properties set here.
            IsmObject.InitializePropertyHolderInfo(info);
        }

        /// <summary>
        /// Create a new IsmSubObject
        /// </summary>
        /// <param name="instance">underlying ECInstance</param>
        /// <param name="ismModel">Ism Model</param>
        public IsmSubObject(IECInstance instance, IsmModel ismModel)
            : base(instance, ismModel) {

        }
    }
    
}
