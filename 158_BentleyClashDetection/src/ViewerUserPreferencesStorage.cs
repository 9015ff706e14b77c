/*
 * Mirrors viewer settings into ConfigHelper: the constructor subscribes a handler to the OnChanged
 * event of each listed ViewerState setting, and each handler copies that setting's current value
 * into the matching ConfigHelper property. The handlers ignore their sender and arguments and
 * re-read the value from the shared state, so what is copied is whatever the state holds when the
 * event fires. Colors are taken through GetIntValue, other values by unboxing GetValue to int or
 * bool, and the two hide settings through a GetSettings snapshot.
 */
namespace Bentley.ClashDetection
	{
	/// <summary>
	/// Saves preferences set by users related to the viewer settings.
	/// </summary>
	internal class ViewerUserPreferencesStorage
		{
		/// <summary>
		/// The state whose settings are watched; it must be non-null, since SetupState dereferences
		/// it for every subscription.
		/// </summary>
		private ViewerState m_viewerState;

		internal ViewerUserPreferencesStorage(ViewerState state)
			{
			m_viewerState = state;
			// Must follow the assignment above; with a null state the first subscription throws
			// NullReferenceException. Each new instance adds its own handlers, so two instances
			// over one state would both write every change.
			SetupState();
			}

		private void SetupState()
			{
			// Settings not subscribed here are never copied to ConfigHelper by this class.
			m_viewerState.AnimateTransitions.OnChanged += new ViewerSettingChangedEventHandler(AnimateTransitions_OnChanged);

			// The A and B colors for hard and clearance clashes map to the HardClashColor and
			// ClearanceClashColor properties of the same letter.
			m_viewerState.HardColorA.OnChanged      += new ViewerSettingChangedEventHandler(HardColorA_OnChanged);
			m_viewerState.HardColorB.OnChanged      += new ViewerSettingChangedEventHandler(HardColorB_OnChanged);
			m_viewerState.ClearanceColorA.OnChanged += new ViewerSettingChangedEventHandler(ClearanceColorA_OnChanged);
			m_viewerState.ClearanceColorB.OnChanged += new ViewerSettingChangedEventHandler(ClearanceColorB_OnChanged);

			m_viewerState.HardTransparencyA.OnChanged      += new ViewerSettingChangedEventHandler(HardTransparencyA_OnChanged);
			m_viewerState.HardTransparencyB.OnChanged      += new ViewerSettingChangedEventHandler(HardTransparencyB_OnChanged);
			m_viewerState.ClearanceTransparencyA.OnChanged += new ViewerSettingChangedEventHandler(ClearanceTransparencyA_OnChanged);
			m_viewerState.ClearanceTransparencyB.OnChanged += new ViewerSettingChangedEventHandler(ClearanceTransparencyB_OnChanged);

			m_viewerState.ZoomExtent.OnChanged                  += new ViewerSettingChangedEventHandler(ZoomExtent_OnChanged);
			m_viewerState.NeighborhoodExtent.OnChanged          += new ViewerSettingChangedEventHandler(NeighborhoodExtent_OnChanged);
			m_viewerState.ExcludeOccludingElements.OnChanged    += new ViewerSettingChangedEventHandler(ExcludeOccludingElements_OnChanged);
            m_viewerState.ZoomOnlySelectedView.OnChanged        += new ViewerSettingChangedEventHandler(ZoomOnlySelectedView_OnChanged);
            m_viewerState.HideBackground.OnChanged              += new ViewerSettingChangedEventHandler(HideBackground_OnChanged);
            m_viewerState.HideSurroundings.OnChanged            += new ViewerSettingChangedEventHandler(HideSurroundings_OnChanged);

            // The point cloud handlers map to differently ordered names, for example
            // PointCloudClashWeight to ClashPointCloudWeight and PointCloudNoClashColorEnabled to
            // ColorNoClashPointCloud.
            m_viewerState.PointCloudClashWeight.OnChanged          += new ViewerSettingChangedEventHandler(PointCloudClashWeight_OnChanged);
			m_viewerState.PointCloudNoClashColorEnabled.OnChanged  += new ViewerSettingChangedEventHandler(PointCloudNoClashColorEnabled_OnChanged);
			m_viewerState.PointCloudNoClashColor.OnChanged         += new ViewerSettingChangedEventHandler(PointCloudNoClashColor_OnChanged);
			m_viewerState.PointCloudNoClashTransparency.OnChanged  += new ViewerSettingChangedEventHandler(PointCloudNoClashTransparency_OnChanged);
			}

		private void PointCloudClashWeight_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// The unboxing cast needs exactly a boxed int; a value stored as another numeric type,
			// such as a boxed long, throws InvalidCastException here.
			ConfigHelper.ClashPointCloudWeight = (int)m_viewerState.PointCloudClashWeight.GetValue();
			}

		private void PointCloudNoClashColorEnabled_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.ColorNoClashPointCloud = (bool)m_viewerState.PointCloudNoClashColorEnabled.GetValue();
			}

		private void PointCloudNoClashColor_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
            // Colors go through GetIntValue rather than a cast, giving ConfigHelper an integer
            // form of the stored color.
            ConfigHelper.NoClashPointCloudColor = m_viewerState.PointCloudNoClashColor.GetIntValue();		
			}

		private void PointCloudNoClashTransparency_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.NoClashPointCloudTransparency = (int)m_viewerState.PointCloudNoClashTransparency.GetValue();
			}

		private void HideSurroundings_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// Reads the flag from the full settings snapshot returned by GetSettings rather than
			// from the changed accessor.
			InterferenceViewerSettings settings = m_viewerState.GetSettings();
			ConfigHelper.HideSurroundings = settings.HideSurroundings;
			}

		private void HideBackground_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			InterferenceViewerSettings settings = m_viewerState.GetSettings();
			ConfigHelper.HideBackground = settings.HideBackground;
			}

		private void ZoomOnlySelectedView_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// A bool cast, like the int casts, throws InvalidCastException if the stored object is
			// not a boxed bool, and NullReferenceException if it is null.
			ConfigHelper.ZoomOnlySelectedView = (bool)m_viewerState.ZoomOnlySelectedView.GetValue();
			}

		private void ExcludeOccludingElements_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.ExcludeOccludingElements = (bool)m_viewerState.ExcludeOccludingElements.GetValue();	
			}

		private void NeighborhoodExtent_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// Extents are copied as plain integers with no range check here.
			ConfigHelper.NeighborhoodExtent = (int)m_viewerState.NeighborhoodExtent.GetValue();
			}

		private void ZoomExtent_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.ZoomExtent = (int)m_viewerState.ZoomExtent.GetValue();
			}

		private void ClearanceTransparencyA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// Clearance transparencies land in the ClearanceClash-prefixed ConfigHelper
			// properties.
			ConfigHelper.ClearanceClashTransparencyA = (int)m_viewerState.ClearanceTransparencyA.GetValue();
			}

		private void ClearanceTransparencyB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.ClearanceClashTransparencyB = (int)m_viewerState.ClearanceTransparencyB.GetValue();
			}

		private void HardTransparencyA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// Hard transparencies follow the same int unboxing as above and land in the
			// HardClash-prefixed properties.
			ConfigHelper.HardClashTransparencyA = (int)m_viewerState.HardTransparencyA.GetValue();
			}

		private void HardTransparencyB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.HardClashTransparencyB = (int)m_viewerState.HardTransparencyB.GetValue();
			}

		private void ClearanceColorA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.ClearanceClashColorA = m_viewerState.ClearanceColorA.GetIntValue();
			}

		private void ClearanceColorB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.ClearanceClashColorB = m_viewerState.ClearanceColorB.GetIntValue();
			}
				
		private void HardColorA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.HardClashColorA = m_viewerState.HardColorA.GetIntValue();
			}

		private void HardColorB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			// The ColorB handlers differ from their A counterparts only in the accessor read and
			// the property written.
			ConfigHelper.HardClashColorB = m_viewerState.HardColorB.GetIntValue();
			}

		private void AnimateTransitions_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
			{
			ConfigHelper.AnimateTransitions = (bool)m_viewerState.AnimateTransitions.GetValue();
            }
        }
    }
