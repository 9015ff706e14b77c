using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// An object that the ISM has no type for: its ProxyType names what it stands for (the UI shows it as
    /// "ProxyType (Proxy)"), and its Geometry is whatever 3D geometry the application gives it.
    /// </summary>
    public class IsmProxy : IsmObject, Api_3_0.IIsmProxy, Api_4_0.IIsmProxy, Api_5_0.IIsmProxy
    {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmProxy()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.Proxy, "IsmProxy");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass()
        {
        }

        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmObject.InitializePropertyHolderInfo(info);

            info.AddEcStringProperty("ProxyType", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcGeometryListProperty("Geometry", Api.V1, Api.V5, PropertyGeometryType.General3D,
                PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L", typeof(IsmGeometric3D));
        }

        public IsmProxy(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public string ProxyType
        {
            get { return (string)GetProperty("ProxyType"); }
            set { SetProperty("ProxyType", value); }
        }

        public List<IsmGeometric3D> Geometry
        {
            get { return (List<IsmGeometric3D>)GetProperty("Geometry"); }
            set { SetProperty("Geometry", value); }
        }

        /// <summary>
        /// Replaces the proxy's geometry with the one given; null clears it.
        /// </summary>
        public void SetGeometry(IsmGeometric3D geometry)
        {
            Geometry = geometry == null ? null : new List<IsmGeometric3D> { geometry };
        }

        private static List<IsmGeometric3D> FromApi<T>(IList<T> list)
        {
            return list == null ? null : list.Cast<IsmGeometric3D>().ToList();
        }

        private static IList<T> ToApi<T>(List<IsmGeometric3D> list)
        {
            return list == null ? null : list.Cast<T>().ToList();
        }

        string Api_3_0.IIsmProxy.ProxyType { get { return ProxyType; } set { ProxyType = value; } }
        IList<Api_3_0.IIsmGeometric3D> Api_3_0.IIsmProxy.Geometry { get { return ToApi<Api_3_0.IIsmGeometric3D>(Geometry); } set { Geometry = FromApi(value); } }
        void Api_3_0.IIsmProxy.SetGeometry(Api_3_0.IIsmGeometric3D geometry) { SetGeometry((IsmGeometric3D)geometry); }

        string Api_4_0.IIsmProxy.ProxyType { get { return ProxyType; } set { ProxyType = value; } }
        IList<Api_4_0.IIsmGeometric3D> Api_4_0.IIsmProxy.Geometry { get { return ToApi<Api_4_0.IIsmGeometric3D>(Geometry); } set { Geometry = FromApi(value); } }
        void Api_4_0.IIsmProxy.SetGeometry(Api_4_0.IIsmGeometric3D geometry) { SetGeometry((IsmGeometric3D)geometry); }

        string Api_5_0.IIsmProxy.ProxyType { get { return ProxyType; } set { ProxyType = value; } }
        IList<Api_5_0.IIsmGeometric3D> Api_5_0.IIsmProxy.Geometry { get { return ToApi<Api_5_0.IIsmGeometric3D>(Geometry); } set { Geometry = FromApi(value); } }
        void Api_5_0.IIsmProxy.SetGeometry(Api_5_0.IIsmGeometric3D geometry) { SetGeometry((IsmGeometric3D)geometry); }
    }
}
