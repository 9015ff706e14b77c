/*
 * Presents the shared weights in Relevance.relevanceDict as an editable list of RelevanceWeight
 * rows and writes edits back. The constructor takes one snapshot of the dictionary. Each row gets
 * a display label from GetWeightName and a default from Relevance.relevanceDefaultDict.
 * UpdateClicked copies row values into relevanceDict. RestoreDefaultsClicked puts the default
 * values back into both relevanceDict and the rows. Rows are built only once, so keys added to
 * relevanceDict after construction never appear, and rows are matched back to dictionary entries
 * through their Key alone.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Bentley.Connect.Advisor.Business.RelevanceCalculation;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public class RelevanceManagerViewModel : ViewModelBase
    {
        #region Public properties

        /// <summary>
        /// Property to hold Relevance Weights
        /// </summary>
        private ObservableCollection<RelevanceWeight> m_RelevanceWeights;

        /// <summary>
        /// Gets or sets Relevance Weights.
        /// </summary>
        public ObservableCollection<RelevanceWeight> RelevanceWeights
        {
            get
            {
                return m_RelevanceWeights;
            }
            set
            {
                // The setter raises the change notification even when the same collection is
                // assigned again. That lets a binding pick up a replaced collection.
                m_RelevanceWeights = value;
                RaisePropertyChanged("RelevanceWeights");
            }
        }
        #endregion Public properties

        /// <summary>
        /// Initializes class instance.
        /// </summary>
        public RelevanceManagerViewModel()
        {
            // Assigning through the property, not the field, raises the change notification before
            // any rows exist. Rows added afterwards are reported through the collection's own
            // change events.
            RelevanceWeights = new ObservableCollection<RelevanceWeight>();
            // Rows follow the dictionary's enumeration order, and each value is copied when the
            // row is built. Later changes to relevanceDict made elsewhere are not reflected in the
            // rows.
            foreach (KeyValuePair<string, double> pair in Relevance.relevanceDict)
            {
                // A key missing from relevanceDefaultDict gets a DefaultValue of 0. A key that
                // GetWeightName does not recognise gets an empty Name.
                RelevanceWeights.Add(new RelevanceWeight
                {
                    Name = GetWeightName(pair.Key),
                    Key = pair.Key,
                    Value = pair.Value,
                    DefaultValue = Relevance.relevanceDefaultDict.ContainsKey(pair.Key) ? Relevance.relevanceDefaultDict[pair.Key] : 0
                });
            }
        }
        #region Commands

        /// <summary>
        /// Gets command for Update.
        /// </summary>
        public ICommand UpdateClickedCommand
        {
            // Each read of the property builds a new RelayCommand. The command parameter is
            // ignored.
            get { return new RelayCommand<object>(obj => UpdateClicked()); }
        }

        /// <summary>
        /// Gets command for Restore Defaults.
        /// </summary>
        public ICommand RestoreDefaultsClickedCommand
        {
            // Like UpdateClickedCommand, a new command is built on every read and its parameter is
            // discarded.
            get { return new RelayCommand<object>(obj => RestoreDefaultsClicked()); }
        }

        #endregion Commands

        #region Functions
        /// <summary>
        /// Update In-Memory Relevance.
        /// </summary>
        public void UpdateClicked()
        {
            try
            {
                foreach (RelevanceWeight weight in RelevanceWeights)
                {
                    // A row is written back only if its key still exists in relevanceDict and its
                    // value differs. For example, a Chm_Title row edited to 2.0 against a stored
                    // 1.5 sets the entry to 2.0, while a row still at 1.5 is left alone. Keys
                    // absent from the dictionary are skipped and never added.
                    if (Relevance.relevanceDict.ContainsKey(weight.Key) && Relevance.relevanceDict[weight.Key] != weight.Value)
                    {
                        Relevance.relevanceDict[weight.Key] = weight.Value;
                    }
                }

                // The confirmation appears after the loop whether or not any value actually
                // changed.
                MessageBox.Show(Resources.RelevanceUpdated);
            }
            catch (Exception ex)
            {
                // On an exception no confirmation is shown. Entries written before the failure
                // stay changed, so the dictionary can end up partly updated.
                Logger.Error("Error to Update Relevance button clicked in Relevance Manager.", ex);
            }
        }

        /// <summary>
        ///  Restore Default Relevance.
        /// </summary>
        public void RestoreDefaultsClicked()
        {
            try
            {
                foreach (RelevanceWeight weight in RelevanceWeights)
                {
                    // Rows whose key is no longer in relevanceDict are left untouched. Their row
                    // value and the dictionary both stay as they are.
                    if (Relevance.relevanceDict.ContainsKey(weight.Key))
                    {
                        // The dictionary entry is reset first. For example, a stored 3.0 with a
                        // default of 1.0 becomes 1.0.
                        if (Relevance.relevanceDict[weight.Key] != Relevance.relevanceDefaultDict[weight.Key])
                        {
                            Relevance.relevanceDict[weight.Key] = Relevance.relevanceDefaultDict[weight.Key];
                        }
                        // The row is reset as well so the bound view shows the default. In the
                        // same example, a row showing 2.5 becomes 1.0 and raises a Value change
                        // notification. Rows already at the default raise no notification.
                        if (weight.Value != Relevance.relevanceDefaultDict[weight.Key])
                        {
                            weight.Value = Relevance.relevanceDefaultDict[weight.Key];
                        }
                    }
                }
                // As in UpdateClicked, the confirmation is shown even if every entry was already
                // at its default.
                MessageBox.Show(Resources.RelevanceUpdated);
            }
            catch (Exception ex)
            {
                Logger.Error("Error to Restore Default Relevance button clicked in Relevance Manager.", ex);
            }
        }

        /// <summary>
        /// Get Name of Relevance.
        /// </summary>
        private string GetWeightName(string key)
        {
            try
            {
                // Each test is an ordinal, case-insensitive comparison. So "CHM_TITLE" and
                // "chm_title" both return "CHM Title". The keys in the chain are distinct, so
                // their order does not change the result. A null key throws inside the try, is
                // logged, and yields an empty label.
                if (key.Equals("Chm_title_exact_match_multiply_factor", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Title Exact Match Multiply Factor";
                }
                else if (key.Equals("Chm_title_exact_match_increment_factor", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Title Exact Match Increment Factor";
                }
                else if (key.Equals("Chm_Title", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Title";
                }
                else if (key.Equals("Chm_mutli1_Title", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Title Mutliple times";
                }
                else if (key.Equals("Chm_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Description";
                }
                else if (key.Equals("Chm_muti2_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Description Mutliple times";
                }
                else if (key.Equals("Chm_Weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "CHM Weight";
                }
                else if (key.Equals("Comm_Title", StringComparison.OrdinalIgnoreCase))
                {
                    return "Communities Title";
                }
                else if (key.Equals("Comm_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "Communities Description";
                }
                else if (key.Equals("Comm_Link", StringComparison.OrdinalIgnoreCase))
                {
                    return "Communities Link";
                }
                else if (key.Equals("Comm_Date", StringComparison.OrdinalIgnoreCase))
                {
                    return "Communities Date";
                }
                else if (key.Equals("Comm_Multiplier", StringComparison.OrdinalIgnoreCase))
                {
                    return "Communities Multiplier";
                }
                else if (key.Equals("Comm_Weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "Communities Weight";
                }
                else if (key.Equals("Learn_Generation", StringComparison.OrdinalIgnoreCase))
                {
                    return "Learn Generation";
                }
                else if (key.Equals("Learn_Language", StringComparison.OrdinalIgnoreCase))
                {
                    return "Learn Language";
                }
                else if (key.Equals("Learn_ProductId", StringComparison.OrdinalIgnoreCase))
                {
                    return "Learn ProductId";
                }
                else if (key.Equals("Learn_ReleseLabel", StringComparison.OrdinalIgnoreCase))
                {
                    return "Learn ReleaseLabel";
                }
                else if (key.Equals("Learn_Weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "Learn Weight";
                }
                else if (key.Equals("Pdf_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "Pdf Description";
                }
                else if (key.Equals("Pdf_muti2_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "Pdf Description Mutliple times";
                }
                else if (key.Equals("Pdf_weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "Pdf Weight";
                }
                else if (key.Equals("Youtube_Title", StringComparison.OrdinalIgnoreCase))
                {
                    return "YouTube Title";
                }
                else if (key.Equals("YouTube_multi1_Title", StringComparison.OrdinalIgnoreCase))
                {
                    return "YouTube Title Mutliple times";
                }
                else if (key.Equals("YouTube_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "YouTube Description";
                }
                else if (key.Equals("YouTube_multi2_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "YouTube Description Mutliple times";
                }
                else if (key.Equals("YouTube_weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "YouTube Weight";
                }
                else if (key.Equals("Version_no", StringComparison.OrdinalIgnoreCase))
                {
                    return "Version No";
                }
                else if (key.Equals("SharePoint_weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "SharePoint Weight";
                }
                else if (key.Equals("Yammer_weight", StringComparison.OrdinalIgnoreCase))
                {
                    return "Yammer Weight";
                }
                else if (key.Equals("Yammer_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "Yammer Description";
                }
                else if (key.Equals("Yammer_multi2_Description", StringComparison.OrdinalIgnoreCase))
                {
                    return "Yammer Description Mutliple times";
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error to Restore Default Relevance button clicked in Relevance Manager.", ex);
            }

            // This is reached for any unrecognised key and after any logged exception. Such rows
            // get an empty Name but keep their Key and values.
            return string.Empty;
        }
        #endregion Functions
    }

    /// <summary>
    /// Class to hold Relevance Weights.
    /// </summary>
    public class RelevanceWeight : ViewModelBase
    {
        #region Public properties

        /// <summary>
        /// Property to hold Weight Name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Property to hold Weight Key
        /// </summary>
        private string m_Key;

        /// <summary>
        /// Property to hold Weight value.
        /// </summary>
        private double m_Value;

        /// <summary>
        /// Property to hold Weight Default value.
        /// </summary>
        private double m_DefaultValue;

        /// <summary>
        /// Gets or sets Weight Name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // Like every setter in this class, this one assigns and notifies without checking
                // whether the value changed.
                m_Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets Weight Key.
        /// </summary>
        public string Key
        {
            get
            {
                return m_Key;
            }
            set
            {
                // UpdateClicked and RestoreDefaultsClicked use Key to find the dictionary entry
                // for this row. Changing it redirects which entry those methods read and write.
                m_Key = value;
                RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// Gets or sets Weight value.
        /// </summary>
        public double Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // This is the value the user edits. It reaches relevanceDict only when
                // UpdateClicked runs. RestoreDefaultsClicked sets it through this setter so the
                // change notification refreshes the view.
                m_Value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets Weight Default value.
        /// </summary>
        public double DefaultValue
        {
            get
            {
                return m_DefaultValue;
            }
            set
            {
                // This is filled once at construction from relevanceDefaultDict, or 0 if the key
                // is missing there. RestoreDefaultsClicked reads the defaults from
                // relevanceDefaultDict rather than from this property.
                m_DefaultValue = value;
                RaisePropertyChanged("DefaultValue");
            }
        }

        #endregion Public properties

        /// <summary>
        /// Initializes class instance.
        /// </summary>
        public RelevanceWeight()
        {
        }
    }

}
