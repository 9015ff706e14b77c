// Stands in for the CAD host's property system and reference events as far as the structures publish extension
// (161) uses them: enabler interfaces, removal of a registered enabler, the evaluation status, and the arguments of
// a reference being detached.
using System;

namespace Bentley.Properties
    {
    public partial interface IPropertyEnabler { }

    public partial interface IElementPropertyEnabler : IPropertyEnabler { }

    public enum PropertyStatus { Success = 0, PropertyUnknown = 1, Error = 2 }

    public abstract partial class BaseElementPropertyEnabler : IElementPropertyEnabler, IDisposable
        {
        public virtual void Dispose () { }
        }

    public partial class PropertyManager
        {
        /// <summary>Unregisters an enabler; one not registered is ignored.</summary>
        public void RemoveElementPropertyEnabler (IElementPropertyEnabler enabler)
            {
            m_elementPropertyEnablers.Remove (enabler as BaseElementPropertyEnabler);
            }
        }
    }

namespace Bentley.MicroStation
    {
    public abstract partial class AddIn
        {
        public partial class ReferenceDetachedEventArgs : EventArgs
            {
            public Bentley.Internal.MicroStation.ModelReference ReferenceAttachment { get; set; }
            }
        }
    }
