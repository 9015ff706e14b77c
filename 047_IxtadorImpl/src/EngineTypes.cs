using System;

namespace Ixtador.Impl
{
    /// <summary>
    /// What a result context's Type names; the values are those listed on ResultContext.Type.
    /// </summary>
    public enum ResultType
    {
        Controller = 0,
        Influence = 1,
        Deformation = 2,
        Damage = 3
    }

    /// <summary>
    /// An object container of the engine's document, read as a value of the asked type.
    /// </summary>
    public interface IOC
    {
        T GetValue<T>();
    }

    /// <summary>
    /// A 2D function of the engine, released with Dispose.
    /// </summary>
    public interface IFn2D : IDisposable
    {
    }
}
