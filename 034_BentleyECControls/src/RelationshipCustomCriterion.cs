/*
 * Holds one relationship filter, made of a class and a RelatedCriterion, and turns it into a
 * readable summary and into query criteria. The WhereCriterion setter accepts only a
 * RelatedCriterion and stores a newly constructed one built from its class specifier and related
 * where criteria. NaturalLanguage builds the role label and related class label, then appends the
 * related conditions. OnUpdateQuery builds another new RelatedCriterion, tags it with Name and
 * adds it to the collection it is given. OnUpdateQuery reads the stored criterion without a null
 * check, so WhereCriterion must be set before it is called.
 */
namespace Bentley.EC.Controls
{
    using System;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Controls;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECObjects.Schema;

    /// <summary>
    /// Custom criterion class for criterion.
    /// </summary>
    internal class RelationshipCustomCriterion : ICustomCriterion
        {
        /// <summary>
        /// CustomRelationshipPanel.CreateCriterion sets this to the first class returned by its
        /// query builder's GetClasses.
        /// </summary>
        private IECClass m_ecClass;
        private RelatedCriterion m_relatedCriterion;

        /// <summary>
        /// Gets the criterion expressed as Natural Language.
        /// </summary>
        public string NaturalLanguage
            {
            get
                {
                // Stays empty until WhereCriterion has been set, so an unset criterion yields an
                // empty summary.
                string lang = string.Empty;
                if (null != m_relatedCriterion)
                    {
                    string roleLabel = ECRelationshipClass.GetRoleLabel(m_relatedCriterion.RelatedClassSpecifier.RelationshipClass, m_relatedCriterion.RelatedClassSpecifier.RelatedDirection);
                    string format = LocalizedStrings.CustomRelationshipPanelSummaryFormat;
                    lang += string.Format(format, roleLabel, m_relatedCriterion.RelatedClassSpecifier.RelatedClass.DisplayLabel);

                    // Related conditions are added to the text only when there is at least one;
                    // otherwise the summary is just the formatted relationship line.
                    if (m_relatedCriterion.RelatedWhereCriteria.Count > 0)
                        {
                        lang += AUIQueryBuilder.GetNaturalLanguageEx(m_relatedCriterion.RelatedClassSpecifier.RelatedClass, m_relatedCriterion.RelatedWhereCriteria);
                        }
                    }

                return lang;
                }
            }

        /// <summary>
        /// Gets or sets class associated with this criterion.
        /// </summary>
        public IECClass Class
            {
            get { return m_ecClass; }
            set { m_ecClass = value; }
            }

        /// <summary>
        /// Gets or sets the WhereCriterion.
        /// </summary>
        public WhereCriterion WhereCriterion
            {
            get { return m_relatedCriterion; }
            set
                {
                RelatedCriterion relatedCriterion = value as RelatedCriterion;
                if (relatedCriterion == null)
                    {
                    // Null and any non-related criterion both land here, and the previously stored
                    // criterion is kept.
                    throw new Exception("Invalid args passed to Custom Criterion constructor.");
                    }

                // Picks the constructor by whether related where criteria exist; the same choice
                // is made again in OnUpdateQuery.
                if (relatedCriterion.RelatedWhereCriteria == null)
                    {
                    m_relatedCriterion = new RelatedCriterion(relatedCriterion.RelatedClassSpecifier);
                    }
                else
                    {
                    m_relatedCriterion = new RelatedCriterion(relatedCriterion.RelatedClassSpecifier, relatedCriterion.RelatedWhereCriteria);
                    }
                }
            }

        /// <summary>
        /// Gets the name associated with this criterion.
        /// </summary>
        public string Name
            {
            get { return CustomRelationshipPanel.CRITERIONNAME; }
            }

        /// <summary>
        /// Method called when the query is being updated.
        /// </summary>
        /// <param name="whereCriteria">Collection being added to.</param>
        /// <param name="whereCriterion">Where criterion being updated.</param>
        public void OnUpdateQuery(WhereCriteria whereCriteria, WhereCriterion whereCriterion)
            {
            RelatedCriterion newRelatedCriterion;
            if (m_relatedCriterion.RelatedWhereCriteria == null)
                {
                newRelatedCriterion = new RelatedCriterion(m_relatedCriterion.RelatedClassSpecifier);
                }
            else
                {
                newRelatedCriterion = new RelatedCriterion(m_relatedCriterion.RelatedClassSpecifier, m_relatedCriterion.RelatedWhereCriteria);
                }

            // The tag is CRITERIONNAME, the same value the panel returns for both its renderer
            // Name and CriterionName.
            newRelatedCriterion.ExtendedDataValueSetter["criterion"] = Name;
            whereCriteria.Add(newRelatedCriterion);
            }
        }
}
