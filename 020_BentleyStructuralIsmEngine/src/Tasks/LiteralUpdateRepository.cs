/*
 * Repository update that compares properties in literal mode rather than the base task's smart
 * mode.
 */
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    public class LiteralUpdateRepository : UpdateRepository
    {
        protected override IsmPropertyComparer.ComparerMode GetComparerMode()
        {
            return IsmPropertyComparer.ComparerMode.Literal;
        }
    }
}
