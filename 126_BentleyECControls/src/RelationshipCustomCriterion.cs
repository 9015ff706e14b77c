using System;
using Bentley.EC;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
    {
    internal class RelationshipCustomCriterion : ICustomCriterion
        {
        private IECClass m_ecClass;
        private RelatedCriterion m_relatedCriterion;

        #region ICustomCriterion Members

        /// <summary>
        /// Property that returns the query criterion in natural language.
        /// </summary>
        /// <value>A string that specifies the query in natural language.</value>
        public string NaturalLanguage
            {
            get
                {
                string naturalLanguageText = string.Empty;
                if (m_relatedCriterion != null)
                    {
                    string label = ECRelationshipClass.GetRoleLabel(m_relatedCriterion.RelatedClassSpecifier.RelationshipClass, m_relatedCriterion.RelatedClassSpecifier.RelatedDirection);
                    string format = LocalizedStrings.CustomRelationshipPanelSummaryFormat;
                    naturalLanguageText += string.Format(format, label, m_relatedCriterion.RelatedClassSpecifier.RelatedClass.DisplayLabel);
                    // The summary is the role label with the related class, and the conditions
                    // text is added only when there is at least one related condition.
                    if (m_relatedCriterion.RelatedWhereCriteria.Count > 0)
                        {
                        naturalLanguageText += AUIQueryBuilder.GetNaturalLanguageEx(m_relatedCriterion.RelatedClassSpecifier.RelatedClass, m_relatedCriterion.RelatedWhereCriteria);
                        }
                    }

                return naturalLanguageText;
                }
            }

        /// <summary>
        /// Gets or sets the ECClass for the relationship.
        /// </summary>
        /// <value>The ECClass.</value>
        public IECClass Class
            {
            get { return m_ecClass; }
            set { m_ecClass = value; }
            }

        /// <summary>
        /// Gets or sets the WhereCriterion.
        /// </summary>
        /// <value>The WhereCriterion.</value>
        public WhereCriterion WhereCriterion
            {
            get
                {
                return m_relatedCriterion;
                }
            set
                {
                // The setter stores a new RelatedCriterion built from the value's parts rather
                // than the caller's object, so later changes to the original are not picked up
                // through this field.
                RelatedCriterion relCrit = value as RelatedCriterion;
                if (relCrit == null)
                    throw new Exception("Invalid args passed to Custom Criterion constructor.");

                if (relCrit.RelatedWhereCriteria == null)
                    {
                    m_relatedCriterion = new RelatedCriterion(relCrit.RelatedClassSpecifier);
                    }
                else
                    {
                    m_relatedCriterion = new RelatedCriterion(relCrit.RelatedClassSpecifier, relCrit.RelatedWhereCriteria);
                    }
                }
            }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
            {
            get { return CustomRelationshipPanel.CRITERIONNAME; }
            }

        /// <summary>
        /// Called when the SearchForm is running its Query
        /// </summary>
        /// <param name="whereCriteria">the set of WhereCriteria that will be passed back to the calling application</param>
        /// <param name="whereCriterion">the CustomCriterion that should be modified</param>
        // Our instance of _relatedCriterion could contain 1 direct-WhereCriterion
        // that contains RelatedWhereCriteria, or a list of WhereCriterion that could
        // contain 1+ criteria that also contain RelatedWhereCriteria.
        // We assume that our instance of _relatedCriterion has a set of
        // WhereCriterion ALREADY.
        public void OnUpdateQuery(WhereCriteria whereCriteria, WhereCriterion whereCriterion)
            {
            RelatedCriterion finalRelatedCriteria;
            // A new criterion is added on every query run; the extended data tags it with this
            // criterion's name so it can be linked back to this custom criterion.
            if (m_relatedCriterion.RelatedWhereCriteria == null)
                {
                finalRelatedCriteria = new RelatedCriterion(m_relatedCriterion.RelatedClassSpecifier);
                }
            else
                {
                finalRelatedCriteria = new RelatedCriterion(m_relatedCriterion.RelatedClassSpecifier, m_relatedCriterion.RelatedWhereCriteria);
                }

            // The "criterion" key carries the renderer name, the same value as
            // CustomRelationshipPanel.CRITERIONNAME.
            finalRelatedCriteria.ExtendedDataValueSetter["criterion"] = this.Name;
            whereCriteria.Add(finalRelatedCriteria);
            }
        #endregion
        }
    }
