using System;
using System.ComponentModel;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Lets a designer show an abstract control: it describes and creates the concrete base type in place of
    /// the abstract one.
    /// </summary>
    public class AbstractControlDescriptionProvider<TAbstract, TBase> : TypeDescriptionProvider
        {
        public AbstractControlDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(TBase)))
            {
            }

        public override Type GetReflectionType(Type objectType, object instance)
            {
            return objectType == typeof(TAbstract) ? typeof(TBase) : base.GetReflectionType(objectType, instance);
            }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
            {
            return base.CreateInstance(provider, objectType == typeof(TAbstract) ? typeof(TBase) : objectType, argTypes, args);
            }
        }
    }
