/*
 * Holds a private list of SpcSection objects that starts empty; the constructor adds nothing to
 * it.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client.Members
{
    public class SpcTaperedMember
    {
        List<SpcSection> _crossSections = new List<SpcSection>();
	    
        public SpcTaperedMember()
        { }
    }
}
