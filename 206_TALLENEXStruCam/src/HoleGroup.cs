using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A group of holes on a piece. The piece only keeps the list of groups.
    /// </summary>
    [Serializable]
    public partial class HoleGroup
    {
    }
}
