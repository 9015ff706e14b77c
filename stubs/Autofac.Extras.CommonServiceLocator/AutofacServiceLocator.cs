// Stand-in for Autofac.Extras.CommonServiceLocator's AutofacServiceLocator: the Common Service Locator
// (Microsoft.Practices.ServiceLocation) over an Autofac container.
using System;
using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;

namespace Autofac.Extras.CommonServiceLocator
{
    public class AutofacServiceLocator : ServiceLocatorImplBase
    {
        readonly IComponentContext m_container;

        public AutofacServiceLocator(IComponentContext container)
        {
            m_container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return key == null ? m_container.Resolve(serviceType) : m_container.ResolveNamed(key, serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            var all = (System.Collections.IEnumerable)m_container.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType));
            foreach (object o in all)
                yield return o;
        }
    }
}
