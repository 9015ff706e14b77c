// The client's settings are the licensing client API's ApplicationSettings, the store whose look-up and save
// 182's Manager.InitializeApplicationSettingsStorage joins to the registry overrides and the client database.
global using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
global using DelegateCommand = Bentley.UI.Mvvm.DelegateCommand;
