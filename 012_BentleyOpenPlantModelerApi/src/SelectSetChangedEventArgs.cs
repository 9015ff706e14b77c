/*
 * Carries one selection-set change: the action, the raw element and model pointers, and the EC
 * instance looked up once when the object is built.
 */
using System;

using Bentley.DgnPlatform;
using Bentley.ECObjects.Instance;
using Bentley.OpenPlant.Modeler.Api;
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class SelectSetChangedEventArgs
    {
        public unsafe SelectSetChangedEventArgs(SelectionSetAction action, ElementRefBase* elementRef, DgnModelRef* modelRef)
        {
            _action = action;
            _elementRef = elementRef;
            _modelRef = modelRef;
            // A null element gives a null Instance without calling FindInstance; otherwise
            // BMECApi.Instance.FindInstance resolves it from the element and model, and the result
            // stays fixed for the object's lifetime.
            _instance = null == elementRef ? null : BMECApi.Instance.FindInstance(elementRef, modelRef);
        }

        private SelectionSetAction _action;
        private unsafe ElementRefBase * _elementRef;
        private unsafe DgnModelRef * _modelRef;
        private IECInstance _instance;

        public SelectionSetAction Action
        { get { return _action; } }
        public unsafe ElementRefBase * Element
        { get { return _elementRef; } }
        public unsafe DgnModelRef * ModelRef
        { get { return _modelRef; } }
        public IECInstance Instance
        { get { return _instance; } }

    }
}
