/*
 * Declares a pluggable model filter: Initialize takes an initializer string, FilterModel receives
 * the API object and the model, and GetPreFilterTypeList returns a list of object types.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("3D6FAC3C-FC4F-4BCD-B766-05ECFAB7F312")]
    public interface IIsmModelFilter
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmModelFilter GetInterface();
        void Initialize(String initializer);
        void FilterModel(IIsmApi ismApi, IIsmModel ismModel);
        IList_IsmObjectType_ GetPreFilterTypeList();
    }
}
