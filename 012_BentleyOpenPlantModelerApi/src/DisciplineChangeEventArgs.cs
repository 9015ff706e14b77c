/*
 * Carries an old and a new discipline code plus an AllowChange flag that starts true; the flag is
 * the only writable member, so it is what a receiver can change.
 */
using Bentley.Building.Mechanical.Components;
using System.Runtime.InteropServices;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class DisciplineChangeEventArgs
    {
        private ushort _oldDiscipline;
        private ushort _newDiscipline;
        private bool _allowChange;

        public DisciplineChangeEventArgs(ushort oldDiscipline, ushort newDiscipline)
        {
            _oldDiscipline = oldDiscipline;
            _newDiscipline = newDiscipline;
            _allowChange = true;
        }

        public ushort OldDiscipline { get { return _oldDiscipline; } }

        public ushort NewDiscipline { get { return _newDiscipline; } }

        /// <summary>
        /// MarshalAs U1 keeps the flag one byte wide across native interop.
        /// </summary>
        public bool AllowChange { [return: MarshalAs(UnmanagedType.U1)] get { return _allowChange; } [param: MarshalAs(UnmanagedType.U1)] set { _allowChange = value; } }
    }
}
