/*
 * Holds an off-load code with start and end values, and decides from include and exclude lists
 * whether it applies to a shape or a profile. The setters split comma-separated names, skip empty
 * entries and replace their list on each call. For shapes, setting an include list removes those
 * names from the exclude list, and setting an exclude list skips names already included. This
 * keeps the two shape lists from sharing a name whichever order the setters are called in.
 */
using System.Collections.Generic;
using System.Linq;
using static AC.DSTV.DstvUtility;

namespace ObteVel.EntityClasses
{
    public class OffLoadCode
    {
        public string Code { get; set; }

        public double StartValue { get; set; }

        public double EndVale { get; set; }

        private List<string> IncludeShapes = new List<string>();

        private List<string> ExcludeShapes = new List<string>();

        private List<string> IncludeProfiles = new List<string>();

        private List<string> ExcludeProfiles = new List<string>();

        public void SetIncludeShapes(string shapes)
        {
            IncludeShapes = new List<string>();
            if (string.IsNullOrEmpty(shapes))
            {
                return;
            }

            var shapesSplit = shapes.Split(',');

            foreach (var s in shapesSplit)
            {
                var newS = s.Trim();

                if (string.IsNullOrEmpty(newS))
                {
                    continue;
                }

                if (!IncludeShapes.Contains(newS))
                {
                    IncludeShapes.Add(newS);
                }
                if (ExcludeShapes.Contains(newS))
                {
                    ExcludeShapes.Remove(newS);
                }
            }
        }

        public void SetExcludeShapes(string shapes)
        {
            ExcludeShapes = new List<string>();
            if (string.IsNullOrEmpty(shapes))
            {
                return;
            }

            var shapesSplit = shapes.Split(',');
            foreach (var s in shapesSplit)
            {
                var newS = s.Trim();

                if (string.IsNullOrEmpty(newS))
                {
                    continue;
                }

                // Names already in the include list are never added, so an exclude only matters
                // for names that are not included.
                if (!IncludeShapes.Contains(newS) && !ExcludeShapes.Contains(newS))
                {
                    ExcludeShapes.Add(newS);
                }
            }
        }

        public bool ApplyToShape(Shape shape)
        {
            var shapeStr = shape.ToString();
            // With both lists empty, every shape matches.
            if (IncludeShapes.Count() == 0 && ExcludeShapes.Count() == 0)
            {
                return true;
            }

            // A non-empty include list decides alone: the exclude list is not consulted, and any
            // shape not listed is rejected. With only an exclude list, every shape not listed
            // matches. Matching compares the whole ToString text of the shape.
            if (IncludeShapes.Count() > 0)
            {
                if (IncludeShapes.Contains(shapeStr))
                {
                    return true;
                }
            }
            else if (ExcludeShapes.Count() > 0)
            {
                if (!ExcludeShapes.Contains(shapeStr))
                {
                    return true;
                }
            }

            return false;
        }

        public void SetIncludeProfiles(string profiles)
        {
            IncludeProfiles = new List<string>();
            if (string.IsNullOrEmpty(profiles))
            {
                return;
            }

            // Profile names are split and trimmed the same way as shape names.
            var profilesSplit = profiles.Split(',');

            foreach (var p in profilesSplit)
            {
                var newP = p.Trim();

                if (string.IsNullOrEmpty(newP))
                {
                    continue;
                }

                if (!IncludeProfiles.Contains(p))
                {
                    IncludeProfiles.Add(newP);
                }
                if (ExcludeProfiles.Contains(newP))
                {
                    ExcludeProfiles.Remove(newP);
                }
            }
        }

        public void SetExcludeProfiles(string profiles)
        {
            ExcludeProfiles = new List<string>();
            if (string.IsNullOrEmpty(profiles))
            {
                return;
            }

            var profilesSplit = profiles.Split(',');
            foreach (var p in profilesSplit)
            {
                var newP = p.Trim();

                if (string.IsNullOrEmpty(newP))
                {
                    continue;
                }

                if (!IncludeProfiles.Contains(p) && !ExcludeProfiles.Contains(newP))
                {
                    ExcludeProfiles.Add(newP);
                }
            }
        }

        /// <summary>
        /// Follows the same rules as ApplyToShape, except that a profile matches a listed name when
        /// it contains that name anywhere. So include "HEA" matches both "HEA200" and "XHEA".
        /// </summary>
        public bool ApplyToProfile(string profile)
        {
            if (IncludeProfiles.Count() == 0 && ExcludeProfiles.Count() == 0)
            {
                return true;
            }

            if (IncludeProfiles.Count() > 0)
            {
                if (IncludeProfiles.Any(ip => profile.IndexOf(ip) > -1))
                {
                    return true;
                }
            }
            else if (ExcludeProfiles.Count() > 0)
            {
                if (!ExcludeProfiles.Any(ip => profile.IndexOf(ip) > -1))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
