using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Internal
    {
    /// <summary>
    /// Delegate class to handle mapping a source ECClass to a target class.
    /// </summary>
    /// <param name="sourceClass">The source class.</param>
    /// <param name="context">The context.</param>
    /// <returns>Null if the class is not selected for mapping</returns>
    public delegate IECClass InSituClassMappingDelegate (IECClass sourceClass, InSituMappingContext context);

    /// <summary>
    /// Delegate class to handle mapping a source property to a target property.
    /// </summary>
    /// <param name="sourceProperty">The source property.</param>
    /// <param name="targetClass">The target class.</param>
    /// <param name="context">The context.</param>
    /// <returns>Null if the property is not selected for mapping</returns>
    public delegate IECProperty InSituPropertyMappingDelegate (IECProperty sourceProperty, IECClass targetClass, InSituMappingContext context);
    }
