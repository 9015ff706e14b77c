using System.Collections.Generic;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// One connected piece of a solid: its outer shell and any shells of voids.
    /// </summary>
    public class Lump
    {
        public Lump(Shell[] shells)
        {
            ShellList = new List<Shell>(shells);
        }

        public List<Shell> ShellList { get; private set; }
    }
}
