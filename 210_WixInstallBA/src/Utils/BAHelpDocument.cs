namespace WixInstallBA.Utils
{
    /// <summary>The view's name of the setup's help document (BaHelpDocument).</summary>
    public static class BAHelpDocument
    {
        public static void Launch()
        {
            BaHelpDocument.Launch();
        }
    }
}
