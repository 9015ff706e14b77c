/*
 * Pairs a line segment location with another analysis member; both are set in the constructor and
 * exposed only through getters.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    internal class IsmAnalysisNodeLine
    {
        private IsmLineSegment3D m_location;
        private IsmAnalysisMember m_otherMember;
        public IsmLineSegment3D Location { get { return m_location; } }
        public IsmAnalysisMember OtherMember { get { return m_otherMember; } }

        public IsmAnalysisNodeLine(IsmLineSegment3D location, IsmAnalysisMember otherMember)
        {
            m_location = location;
            m_otherMember = otherMember;
        }
    }
}
