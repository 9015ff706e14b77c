/*
 * Keeps a lazily built collection of the active model's DgnLevel objects. The DgnLevels getter
 * rebuilds it through PopulateLevels when IsDirty is set or nothing has been loaded yet;
 * RefreshLevelDisplay and RemoveNonFilterLevels both go through that getter, so they work on a
 * current list.
 */
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.WPF;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Bentley.RibbonView
{
    public class LevelPickerData
    {
        ObservableCollection<DgnLevel> m_DgnLevels = null;

        public bool IsDirty{ get; set; }

        public ObservableCollection<DgnLevel> DgnLevels
        {
            get
            {
                if (IsDirty || m_DgnLevels == null)
                {
                    PopulateLevels();
                }
                return m_DgnLevels;
            }
        }

        public void RefreshLevelDisplay()
        {
            // Reads through DgnLevels, so the list is loaded or refreshed before syncing.
            foreach(var dgnLevel in DgnLevels)
            {
                dgnLevel.SyncLevelDisplaySetting();
            }
        }

        public void PopulateLevels()
        {
            // Reset first, so an early return below leaves an empty collection instead of stale
            // levels; IsDirty stays as it was then, so a set flag makes the next read retry.
            m_DgnLevels = new ObservableCollection<DgnLevel>();

            DgnModelRef currentModelRef = Session.Instance.GetActiveDgnModelRef();
            if (currentModelRef == null)
            {
                return;
            }

            List<DgnLevel> levels = DgnLevelsViewModelHelper.GetDgnLevelsCollection(currentModelRef);
            if (levels == null)
            {
                return;
            }

            m_DgnLevels = new ObservableCollection<DgnLevel>(levels);
            // Only a successful load clears the flag.
            IsDirty = false;
        }

        public void RemoveNonFilterLevels()
        {
            DgnLevelsViewModelHelper.RemoveNonFilterLevels(DgnLevels);
        }
    }
}
