using System;

namespace Ixtador.Impl
{
    /// <summary>
    /// Identifies a result by the pair of Type and ID. What ID means depends on Type, as listed on
    /// the fields, so both must match for two contexts to be equal.
    /// </summary>
    public struct ResultContext
    {

        public int   Type;  // [0]:Controller [1]:Influence [2]:Deformation [3]:Damage

        public UInt32 ID;   // [0]:Unused [1]:Influence [2]:Particle [3]:DamagedBarID

        public bool Equals(ResultContext other)
        {
            return Type == other.Type && ID == other.ID;
        }

        /// <summary>
        /// Value equality, not reference equality: two separately built contexts with the same Type
        /// and ID compare equal.
        /// </summary>
        public static bool operator == (ResultContext first, ResultContext second)
        {
            return first.Equals(second);
        }

        public static bool operator != (ResultContext first, ResultContext second)
        {
            // Defined through == so the two operators can never disagree.
            return !(first == second);
        }

        public override bool Equals(Object obj)
        {
            // Null or a boxed value of any other type yields false instead of throwing, because
            // the cast runs only after the type test.
            return obj is ResultContext && Equals((ResultContext) obj);
        }

        public override int GetHashCode()
        {
            // Uses the default value-type hash over the fields, so contexts that are equal by Type
            // and ID get the same hash.
            return base.GetHashCode();
        }
    }

    public interface IDataTable
    {
        // id == ParticleID / InfluenceID
        // param == TABLEVARIABLE_X, ,.., TABLEVARIABLE_INVALID
        double Get(UInt32 id, UInt32 param);

        IntPtr RawAddress();
    }

    public interface IShallowContext
    {
        // input
        // param == TABLEVARIABLE_X, ,.., TABLEVARIABLE_MAX
        double GetParam(UInt32 param);

        double GetPrevStepParam(UInt32 param);

        void SetParam(UInt32 param, double value);
    }

    public interface IDeepContext
    {
        UInt32 ID { get; } // particle id or influence id

        // Same as IShallowContext,
        //   but the value set by SetParam() will be visible in the all of following calculations.
        //   IShallwContext can access the value when the particle (or influence) will be calculated, but
        //   IDeepContext can access the value immediately to reflect the value to the rest of calculations which is dependent to the particle
        //   ex) SetParam("Strength", 11.0) in particle1's strength equation
        //       GetParam("Strength") in particle1's temperature equation. This will return 11.0.
        //       GetParam("Strength") in particle2's strength equation. This will return 11.0
        //       GetParam("Strength") in particle3's strength equation. This will return 11.0
        //       ..
        double GetParam(UInt32 param);

        double GetPrevStepParam(UInt32 param);

        void SetParam(UInt32 param, double value);

        void SetID(UInt32 tableId, UInt32 instanceId);
    }

    public interface ILineForce
    {
        void CalculateForce(IMatrix force, IMatrix ptIntersectBeginEnd, double baseAngle);

        void CalculateShearForce(IMatrix shearForce, IMatrix ptIntersectBeginEnd, double baseAngle);
    }

    public interface IMatrix
    {
        IMatrix Clone();

        double this [int row, int column]
        {
            get;
            set;
        }

        int Rows { get; }
        int Columns { get; }

        IntPtr Data();

        double[,] As2DArray();

        bool Equals(IMatrix matrix);
        bool Equals(double[,] array2D);
        bool Equals(object matrix);

        int GetHashCode();

        // column vector or scalar matrix(1x1) can be assigned.
        void Assign(IMatrix matrix);
        void Assign(double[,] matrix);

        void AssignTranspose(IMatrix matrix);

        void Wrap(IntPtr data);

        void Multiply(IMatrix lhs, IMatrix rhs);
        void Multiply(double scalar);

        void Divide(double scalar);
            
        void Add(IMatrix lhs, IMatrix rhs);
        void Add(IMatrix rhs);
        void Add(double scalar);

        void Subtract(IMatrix lhs, IMatrix rhs);
        void Subtract(IMatrix rhs);
        void Subtract(double scalar);

        void TensorCross(IMatrix lhs, IMatrix rhs);

        void Transpose();

        void Zero();

        double Dot(IMatrix matrix);
    }
}
