namespace Bentley.DgnNavigator
    {
    /// <summary>The application settings the navigator reads (AppConfigManager.GetAppSetting), by their key names.</summary>
    public enum AppConfigValue
        {
        TransparencyPlugin,
        ShowCameraButton,
        MarkupCreateView,
        }
    }
