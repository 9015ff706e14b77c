using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A scribe (marking) line on a face, built from a profile read from a cam file.
    /// </summary>
    [Serializable]
    public partial class ScribeContour : Contour
    {
        public ScribeContour(Profile profile)
            : base(ContourType.Scribe, profile)
        {
        }

        public ScribeType ScribeProfileType { get; set; }
    }
}
