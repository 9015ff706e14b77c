/*
 * Groups a list of EC instances with an optional RGB colour and transparency percentage. The copy
 * constructor clones one set so the copy can be changed without touching the original.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnNavigator
    {
    public class InstanceViewOverrides : IInstanceViewOverrides
        {
        private List<IECInstance> m_instances;
        private int? m_rgbColor;
        private int? m_transparencyPercentage;
        #region constructor
        public InstanceViewOverrides()
            {
            m_instances = new List<IECInstance>();
            }

        public InstanceViewOverrides(InstanceViewOverrides overrides)
            {
            // Copies the list, not the instances: adding or removing in the copy leaves the source
            // list alone, but both lists refer to the same IECInstance objects.
            m_instances = new List<IECInstance>(overrides.Instances);
            m_rgbColor = overrides.RGBColor;
            m_transparencyPercentage = overrides.TransparencyPercentage;
            }

        #endregion
        #region properties
        public IList<IECInstance> Instances 
            {
            // Returns the live list, so callers add and remove instances through it.
            get { return m_instances;}
            }

        public int? RGBColor
            {
            get { return m_rgbColor; }
            set { m_rgbColor = value; }
            }


        public int? TransparencyPercentage
            {
            get { return m_transparencyPercentage; }
            set { m_transparencyPercentage = value; }
            }
        #endregion
        }
    }
