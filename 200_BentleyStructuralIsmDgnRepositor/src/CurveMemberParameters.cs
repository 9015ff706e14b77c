/*
 * Reads a structural curve member's location, section, mirroring, placement point and orientation
 * from its EC instance once, in the constructor, and exposes them through read-only properties.
 * The location is kept twice: the curve as read, and a clone moved by the model's ISM-to-DGN
 * transform. The section is sorted into one of four kinds. For a varying section, each segment's
 * start and end sections are flattened into one list that GetSegmentStartSection and
 * GetSegmentEndSection index. A segment cursor and a stored vector are also carried, for callers
 * to update while they walk the segments.
 */
using System;
using System.Collections.Generic;
using GeometryNET = Bentley.GeometryNET;
using DgnPlatformNET = Bentley.DgnPlatformNET;
using IsmSupport = Bentley.Structural.Ism.DgnRepository.Support;
using ECObjectsValue = Bentley.ECObjects.Instance;
using ECObjects = Bentley.ECObjects;


namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Being a struct, every copy carries its own cursor and CurrentOV value, so a change made
    /// through a copy, such as one returned by a property, is lost.
    /// </summary>
    internal struct CurveMemberParameters
    {
        /// <summary>
        /// Decides which of m_constantSection or m_varyingSection is meaningful; every Is...
        /// property and section accessor reads it.
        /// </summary>
        private enum SectionType
        {
            NoSection,
            ConstantSection,
            VaryingSection,
            SteelJoist
        }

        SectionType m_type;
        /// <summary>
        /// Curve exactly as read from the Location property; null when the property yields none.
        /// </summary>
        GeometryNET::CurveVector m_locationM;
        /// <summary>
        /// Clone of m_locationM after the ISM-to-DGN transform; null when m_locationM is null.
        /// </summary>
        GeometryNET::CurveVector m_location;
        /// <summary>
        /// Set for both ConstantSection and SteelJoist; the public accessors decide by m_type which
        /// one exposes it.
        /// </summary>
        ECObjectsValue::IECInstance m_constantSection;
        /// <summary>
        /// Allocated only for VaryingSection. Slot 2*i holds segment i's start section and slot
        /// 2*i+1 its end section, and any unset slot stays null.
        /// </summary>
        IList<ECObjectsValue::IECInstance> m_varyingSection;
        bool m_mirrorAboutY; // on Y axis
        /// <summary>
        /// Defaults to 10 when the property is missing or not an integer.
        /// </summary>
        int m_placementPoint;
        /// <summary>
        /// Value from GetUnitVector, held as ValueType and returned unchanged by Orientation.
        /// </summary>
        ValueType m_orientation;
        /// <summary>
        /// Segment cursor; starts at 0 through the constructor's this() call and is never
        /// bounds-checked.
        /// </summary>
        int m_currentSegment;
        GeometryNET::DVector3d m_currentOV;

        /// <summary>
        /// Fills m_varyingSection from the related segment instances and returns false only when
        /// the relationship lookup yields null. Segments are placed by their Index property, not by
        /// the order in which they are returned.
        /// </summary>
        private bool ExpandVaryingSection(ECObjectsValue::IECInstance varyingSection)
        {
            IList<ECObjectsValue::IECInstance> segments = RelationshipHelper.FindRelatedInstances(varyingSection,
                IsmSchemaConstants.VaryingSectionSegment_VaryingSection);

            if (null == segments)
            {
                return false;
            }
            int nSegments = segments.Count;
            // Two slots per segment; for example, 3 segments give 6 slots, and Index 1 maps to
            // slots 2 and 3.
            int total = nSegments * 2;

            //Null init
            m_varyingSection = new List<ECObjectsValue::IECInstance>(total);
            // Pre-filling with null lets segments be stored by index in any order and leaves the
            // slots of skipped segments null.
            for (int i = 0; i < total; i++)
            {
                m_varyingSection.Add(null);
            }
            foreach (ECObjectsValue::IECInstance segment in segments)
            {
                int iSegment;
                ECObjectsValue::IECPropertyValue index = segment.GetPropertyValue(IsmSchemaConstants.Index);

                // A segment without an integer Index is skipped, leaving its slots null.
                if (null == index)
                {
                    continue;
                }
                if (!(index.TryGetIntValue(out iSegment)))
                {
                    continue;
                }
                // An out-of-range index is ignored, since it would fall outside the pre-sized
                // list.
                if (0 <= iSegment && iSegment < nSegments)
                {
                    int i = iSegment * 2;

                    // With duplicate indices, the first segment writes the pair; a later one
                    // replaces it only if both earlier lookups returned null.
                    if (null == m_varyingSection[i])
                    {
                        int ii = i + 1;
                        if (null == m_varyingSection[ii])
                        {
                            m_varyingSection[i] = RelationshipHelper.FindRelatedInstance(segment,
                                IsmSchemaConstants.VaryingSectionSegment_StartSection);

                            m_varyingSection[ii] = RelationshipHelper.FindRelatedInstance(segment,
                                IsmSchemaConstants.VaryingSectionSegment_EndSection);
                        }
                    }
                }
            }

            // Returns true even when every segment was skipped, so a varying section can end up
            // with all-null slots.
            return true;
        }

        /// <summary>
        /// this() zero-initialises every field first, so the cursor starts at 0, CurrentOV is the
        /// default vector, and m_varyingSection stays null unless a varying section is expanded.
        /// </summary>
        public CurveMemberParameters(DgnPlatformNET.DgnModel dgnModel, ECObjectsValue::IECInstance curveMember)
            : this()
        {
            GeometryNET::CurveVector locationM = GeometryPropertyHelper.GetCurveVector(curveMember, IsmSchemaConstants.Location);

            m_locationM = locationM;

            if (null != locationM)
            {
                // The transform below is applied to this clone rather than to locationM, which is
                // the curve stored in m_locationM.
                GeometryNET.CurveVector location = locationM.Clone();

                m_location = location;

                if (null != location) 
                {
                    GeometryNET::DTransform3d transform = 
                                MSElementHelper.GetIsmToDgnTransform(dgnModel, true);
                    m_location.Transform(ref transform);
                }
            }
            ECObjectsValue::IECInstance section = 
                RelationshipHelper.FindRelatedInstance(curveMember, IsmSchemaConstants.CurveMember_Section);

            // Steel joist class names are checked first. Any other class counts as a varying
            // section only if its class name is VaryingSection, and otherwise as a constant
            // section.
            if (null == section)
            {
                m_type = SectionType.NoSection;
            }
            else if (!section.ClassDefinition.Name.Equals(IsmSchemaConstants.TableSteelJoist) &&
                     !section.ClassDefinition.Name.Equals(IsmSchemaConstants.ParallelChordSteelJoist) &&
                     !section.ClassDefinition.Name.Equals(IsmSchemaConstants.SjiParallelChordJoistGirder))
            {
                if (section.ClassDefinition.Name.Equals(IsmSchemaConstants.VaryingSection))
                {
                    m_type = SectionType.VaryingSection;

                    // If the segment lookup fails, the member is treated as having no section, so
                    // m_varyingSection is never read while null.
                    if (!ExpandVaryingSection(section))
                    {
                        m_type = SectionType.NoSection;
                    }
                }
                else
                {
                    m_type = SectionType.ConstantSection;
                    m_constantSection = section;
                }
            }
            else
            {
                m_type = SectionType.SteelJoist;
                m_constantSection = section;
            }

            ECObjectsValue::IECPropertyValue mirrorY = curveMember.GetPropertyValue(IsmSchemaConstants.MirrorShapeAboutYAxis);
            int mirror;

            // Any nonzero integer means mirrored; a missing or non-integer value means not
            // mirrored.
            if (null != mirrorY && mirrorY.TryGetIntValue(out mirror))
            {
                m_mirrorAboutY = 0 != mirror;
            }
            else
            {
                m_mirrorAboutY = false;
            }
            ECObjectsValue::IECPropertyValue placementPointVal = curveMember.GetPropertyValue(IsmSchemaConstants.PlacementPoint);
            int placementPoint;
            
            if (null != placementPointVal && placementPointVal.TryGetIntValue(out placementPoint))
            {
                m_placementPoint = placementPoint;
            }
            else
            {
                m_placementPoint = 10;
            }
            m_orientation = GeometryPropertyHelper.GetUnitVector(curveMember, IsmSchemaConstants.Orientation);
        }

        public GeometryNET::CurveVector LocationInMeters
        {
            get
            {
                return m_locationM;
            }
        }

        public GeometryNET::CurveVector Location
        {
            get
            {
                return m_location;
            }
        }

        public bool IsSectionDefined
        {
            get
            {
                return SectionType.NoSection != m_type;
            }
        }

        public bool IsConstantSection
        {
            get
            {
                return SectionType.ConstantSection == m_type;
            }
        }

        public bool IsVaryingSection
        {
            get
            {
                return SectionType.VaryingSection == m_type;
            }
        }

        public bool IsSteelJoist
        {
            get
            {
                return SectionType.SteelJoist == m_type;
            }
        }

        /// <summary>
        /// Returns null for a steel joist even though m_constantSection is set; SteelJoistSection
        /// covers that case.
        /// </summary>
        public ECObjectsValue::IECInstance ConstantSection
        {
            get
            {
                return (SectionType.ConstantSection == m_type) ? m_constantSection : null;
            }
        }

        public ECObjectsValue::IECInstance SteelJoistSection
        {
            get
            {
                return (SectionType.SteelJoist == m_type) ? m_constantSection : null;
            }
        }
            
        /// <summary>
        /// A constant section is returned for any segmentIndex, and a steel joist or no section
        /// gives null. For a varying section, segment 2 reads slot 4, and an index outside the list
        /// gives null.
        /// </summary>
        public ECObjectsValue::IECInstance GetSegmentStartSection(int segmentIndex)
        {
            switch (m_type)
            {
            case SectionType.NoSection:
                break;

            case SectionType.ConstantSection:
                return m_constantSection;

            case SectionType.VaryingSection:
                int iHole = segmentIndex * 2;
                if (0 <= iHole && iHole < m_varyingSection.Count)
                {
                    return m_varyingSection[iHole];
                }
                break;
            }
            return null;
        }

        /// <summary>
        /// Same rules as GetSegmentStartSection but reads the odd slot; for example, segment 2
        /// reads slot 5.
        /// </summary>
        public ECObjectsValue::IECInstance GetSegmentEndSection(int segmentIndex)
        {
            switch (m_type)
            {
            case SectionType.NoSection:
                break;

            case SectionType.ConstantSection:
                return m_constantSection;

            case SectionType.VaryingSection:
                int iHole = segmentIndex * 2 + 1;
                if (0 <= iHole && iHole < m_varyingSection.Count)
                {
                    return m_varyingSection[iHole];
                }
                break;
            }
            return null;
        }

        public bool MirrorAboutY
        {
            get
            {
                return m_mirrorAboutY;
            }
        }

        public int PlacementPoint
        {
            get
            {
                return m_placementPoint;
            }
        }

        public ValueType Orientation
        {
            get
            {
                return m_orientation;
            }
        }

        public int CurrentSegment
        {
            get
            {
                return m_currentSegment;
            }
        }

        /// <summary>
        /// Resets the cursor. IncrementCurrentSegment has no upper limit, so any stop condition is
        /// left to the caller.
        /// </summary>
        public void SetFirstSegment()
        {
            m_currentSegment = 0;
        }

        public void IncrementCurrentSegment()
        {
            m_currentSegment += 1;
        }

        public GeometryNET::DVector3d CurrentOV
        {
            get
            {
                return m_currentOV;
            }
            set
            {
                m_currentOV = value;
            }
        }
    } // end struct CurveMemberParameters
}
