using System.Collections.Generic;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A connected set of faces closing off a volume.
    /// </summary>
    public class Shell
    {
        public Shell(Face[] faces)
        {
            FaceList = new List<Face>(faces);
        }

        public List<Face> FaceList { get; private set; }
    }
}
