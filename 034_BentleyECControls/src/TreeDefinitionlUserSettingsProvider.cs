namespace Bentley.EC.Controls
{
	using System.Collections.Generic;
	using Bentley.ECSystem.Session;
	using Bentley.ECObjects;
	using Bentley.ECObjects.Schema;
	using Bentley.ECObjects.Instance;

	using Bentley.Collections;

	/// <summary>
	/// ECBrowser provider for user settings
	/// </summary>
	internal class TreeDefinitionlUserSettingsProvider : IECBUserSettingsProvider
	{
		#region General Members
		/// <summary>
		/// ECBrowser context for which we are managing user settings.
		/// </summary>
		public static ECBrowserControl ActiveECBrowserControl { get; set; }
		#endregion

		#region Overrides

		/// <summary>
		/// Requests the settings to be edited by the tree definition editor.
		/// </summary>
		/// <param name="session">An open ECSession.</param>
		/// <param name="extendedParameters">Extended parameters passed to the provider.</param>
		/// <returns>The user settings instances of the trees.</returns>
		public override ICollection<IECInstance> GetSettings(ECSession session, IExtendedParameters extendedParameters)
		{
			List<IECInstance> settingsCollection = new List<IECInstance>();

			// Retrieve the TreeDefinition instances from the supplier. They are editable here.
			if (ActiveECBrowserControl == null)
			{
				// Open an editor for all instances for which we may have settings UI
				LoadSettings(settingsCollection, TreeSupplierManager.GetDefaultTrees(session, extendedParameters), disposeTrees:true);
				LoadSettings(settingsCollection, TreeDefinitionPersistence.LoadDefinedTreeDefinitions(session, extendedParameters), disposeTrees:true);
			}
			else
			{
				// Load the instances from the currently active ECBrowserControl; Don't Dispose the controls that came from
				// existing ECBrowserControl TreeDefinition instances. The ECBrowserControl handles itself.
				LoadSettings(settingsCollection, ActiveECBrowserControl.TreeDefinitions, disposeTrees:false);
			}
			return settingsCollection;
		}

		/// <summary>
		/// Each settings instance carries its tree and a dispose flag in extended data, so save and
		/// cancel can find the owner. Trees with no settings are skipped and are not disposed.
		/// </summary>
		private static void LoadSettings(IList<IECInstance> settingsCollection, IEnumerable<TreeDefinition> trees, bool disposeTrees)
		{
			if (trees != null)
			{
				foreach (TreeDefinition td in trees)
				{
					IECInstance settings = td.UserSettings;
					if (settings != null)
					{
						NamedValueAccessor<TreeDefinition, TreeDefinition>.SetIn(settings.ExtendedDataValueSetter, td);
						NamedValueAccessor<bool, bool>.SetIn(settings.ExtendedDataValueSetter, disposeTrees);
						settingsCollection.Add(settings);
					}
				}
			}
		}

		/// <summary>
		/// Called when the user is done with the tree definition editor and would like to save their changes.
		/// </summary>
		/// <param name="session">An open ECSession. Not used.</param>
		/// <param name="settings">A collection of tree definition instances that the user provided.</param>
		/// <param name="extendedParameters">Extended parameters passed to the provider. Not used here.</param>
		public override void SaveSettings(ECSession session, ICollection<IECInstance> settings, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			if (null == settings)
				return;

			TreeDefinition owningTree;
			foreach (IECInstance instance in settings)
			{
				// Instances without a stored tree are ignored and their changes are dropped.
				if (NamedValueAccessor<TreeDefinition, TreeDefinition>.TryGetFrom(instance.ExtendedData, out owningTree))
				{
					// The settings may have been modified. Get them back.
					owningTree.ApplyUserSettings(instance);
					
					// Now dispose of trees that were created as copies of ones that were already
					// loaded into the control
					bool dispose = false;
					if (NamedValueAccessor<bool, bool>.TryGetFrom(instance.ExtendedData, out dispose))
					{
						if (dispose)
						    owningTree.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Called when the user is done with the tree definition editor and does not want their changes saved.
		/// </summary>
		/// <param name="session">An open ECSession</param>
		/// <param name="settings">A collection of tree definition instances that the user provided.</param>
		/// <param name="extendedParameters">Extended parameters passed to the provider. Not used here.</param>
		public override void CancelSettings(ECSession session, ICollection<IECInstance> settings, IExtendedParameters extendedParameters)
		{
			if (null == settings)
				return;

			TreeDefinition owningTree;
			foreach (IECInstance instance in settings)
			{
				if (NamedValueAccessor<TreeDefinition, TreeDefinition>.TryGetFrom(instance.ExtendedData, out owningTree))
				{
					// Now dispose of trees that were created as copies of ones that were already
					// loaded into the control
					bool dispose = false;
					// On cancel, settings are not applied, but copied trees are still released as
					// they are on save.
					if (NamedValueAccessor<bool, bool>.TryGetFrom(instance.ExtendedData, out dispose))
					{
						if (dispose)
						    owningTree.Dispose();
					}
				}
			}
		}
		#endregion
	}
}
