/*
 * Pairs one outer closed region with an optional list of inner regions. OpeningCount reports the
 * size of that list, and treats a null list as zero openings.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSPipeSupportBoundary
    {
        private SpcClosedRegion _outerBoundary;
        /// <summary>
        /// Stays null until a list is assigned, which happens for a part that has openings.
        /// </summary>
        private List<SpcClosedRegion> _innerBoundaries;

        public SpcClosedRegion OuterBoundary
        {
            get { return _outerBoundary; }
            internal set { _outerBoundary = value; }
        }

        public List<SpcClosedRegion> InnerBoundaries
        {
            get
            {
                return _innerBoundaries;
            }
            internal set
            {
                _innerBoundaries = value;
            }
        }

        public int OpeningCount
        {
            get
            {
                if (_innerBoundaries == null)
                {
                    return 0;
                }
                return _innerBoundaries.Count;
            }
        }
    }

}
