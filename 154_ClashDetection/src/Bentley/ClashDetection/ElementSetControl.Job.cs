namespace Bentley.ClashDetection
    {
    internal sealed partial class ElementSetControl
        {
        /// <summary>Shows this set's self check, clearance and criteria again when the active job changed them.</summary>
        internal unsafe void NotifyActiveJobPropertyChanged(InterferenceJobProperty props)
            {
            InterferenceJob job = m_Parent.Dialog.GetActiveJob();
            if (null == job)
                return;
            bool a = SetEnum.A == m_Id;
            if (0 != (props & (a ? InterferenceJobProperty.SelfCheckA : InterferenceJobProperty.SelfCheckB)))
                m_SelfCheck.Checked = a ? job.SelfCheckA : job.SelfCheckB;
            if (0 != (props & (a ? InterferenceJobProperty.ClearanceA : InterferenceJobProperty.ClearanceB)))
                m_Clearance.CoordinateValue = a ? job.GetClearanceA(Module1.fw()) : job.GetClearanceB(Module1.fw());
            if (0 != (props & (a ? InterferenceJobProperty.ElementSetA : InterferenceJobProperty.ElementSetB)))
                m_ListBox.LoadFrom(m_Parent.Dialog.GetActiveElementSet(m_Id).Criteria, m_Parent.Dialog.CriteriaCache);
            }
        }
    }
