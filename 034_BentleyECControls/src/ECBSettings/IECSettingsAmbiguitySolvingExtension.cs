/*
 * Contract for extensions given a settings item name and several ambiguous ECSettingsItem
 * candidates; Solve returns a bool with an out finalSettingsItem, and each extension exposes an
 * int Priority.
 */
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Controls.ECBSettings
    {
    internal interface IECSettingsAmbiguitySolvingExtension
        {
        int Priority
            {
            get;
            }

        bool Solve (RepositoryConnection connection, string settingsItemName, IList<ECSettingsItem> ambiguousSettings, out ECSettingsItem finalSettingsItem, IExtendedParameters extendedParameters);
        }
    }
