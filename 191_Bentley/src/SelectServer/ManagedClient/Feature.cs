/*
 * Plain record of one feature use: a Guid id, attached FeatureUserData and an optional UTC
 * execution time; the full constructor stores all three without checks.
 */
using System;

namespace Bentley.SelectServer.ManagedClient
	{
    public class Feature
        {
        private Guid m_id;
        private FeatureUserData m_userData;
        private DateTime? m_reportedExecutionTimeUtc;

        public Guid Id
            {
            get { return m_id; }
            set { m_id = value; }
            }

        public FeatureUserData UserData
            {
            get { return m_userData; }
            set { m_userData = value; }
            }

        public DateTime? ReportedExecutionTimeUtc
            {
            get { return m_reportedExecutionTimeUtc; }
            set { m_reportedExecutionTimeUtc = value; }
            }

        public Feature(Guid id, FeatureUserData userData, DateTime? reportedExecutionTimeUtc)
            {
            m_id = id;
            m_userData = userData;
            m_reportedExecutionTimeUtc = reportedExecutionTimeUtc;
            }

        /// <summary>
        /// The time starts at DateTime.MinValue rather than null, so HasValue is true on a default
        /// instance while the id is Guid.Empty.
        /// </summary>
        public Feature()
            {
            m_id = Guid.Empty;
            m_userData = null;
            m_reportedExecutionTimeUtc = DateTime.MinValue;
            }
        }
    }
