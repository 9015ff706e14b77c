/*
 * Treats two ProjectData objects as equal when their ID values match, whatever their other fields,
 * so hash-based lookups with this comparer see projects sharing an ID as duplicates.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Project.UI
{
    class ProjectDataComparer : IEqualityComparer<ProjectData>
    {
        public bool Equals(ProjectData x, ProjectData y)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            // Two nulls already returned true above, so here exactly one argument is null.
            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
            {
                return false;
            }

            return x.ID == y.ID;
        }

        public int GetHashCode(ProjectData p)
        {
            if (object.ReferenceEquals(p, null))
            {
                return 0;
            }

            int hashProductID = p.ID.GetHashCode();
            return hashProductID;
        }
    }
}
