// Stands in for the CAD platform's native core: the parse-result details and parameter definitions that 088's
// parameter expression parser reads. Plain: the stand-in has no parametric solver, so a parameter
// definition's type is read from its property bag (0 when unset).
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ParseParameterExpressionResult
        {
        public unsafe partial struct Detail { public int status; public uint inputPos; }
        public unsafe partial struct IncompatibleTypeDetail { public Detail detail; public int expected; public bool numeric; }
        public unsafe partial struct MismatchedDelimitersDetail { public Detail detail; public fixed char open[8]; public fixed char close[8]; }
        public unsafe partial struct UnknownSymbolDetail { public Detail detail; public fixed char symbol[256]; }
        }

    public unsafe partial struct ParameterDefinition
        {
        public new int GetType () { fixed (ParameterDefinition* p = &this) return NativeBag.Get<int> (p, "Type"); }
        }
    }
