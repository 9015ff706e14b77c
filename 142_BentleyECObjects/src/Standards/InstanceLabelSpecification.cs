using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;


namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// An ECCustomAttribute that defines an <see cref="IECClass"/> or <see cref="IECInstance"/> has a custom label.
    /// </summary>
    public class InstanceLabelSpecification : Bentley.ECObjects.Standards.SpecificationThatAffectsInstanceLabel<InstanceLabelSpecification>
        {
        /// <summary>
        /// Constructor used to set this class's <see cref="SpecificationThatAffectsInstanceLabel{T}.PropertyName"/> property.
        /// </summary>
        /// <param name="propertyName">Name of an <see cref="IECProperty"/> in implemented <see cref="IECClass"/>.</param>
        public InstanceLabelSpecification (string propertyName) : base(propertyName)
            {
            }

        /// <summary>
        /// Constructor required by <see cref="EncapsulatedECCustomAttribute{TClass, T}"/> in order to construct
        /// this instance so it can set the necessary properties based on the contents of the <see cref="IECInstance"/>
        /// created from this class.
        /// </summary>
        public InstanceLabelSpecification ()
            {
            }
        }
    }
