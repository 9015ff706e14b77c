namespace Bentley.RCM.TDS
{
    public partial class ecTrenchSupportPlacementWrapper
    {
        /// <summary>A dialog command goes to the native placement tool.</summary>
        private void _CallUICommandDlg(string pi_cCommand)
        {
            Module1.CallUICommand(pi_cCommand);
        }
    }

    public partial class ecRacewayHangerPlacementWrapper
    {
        private void _CallUICommandDlg(string pi_cCommand)
        {
            Module1.CallUICommand(pi_cCommand);
        }

        private unsafe void _OnRefreshHangerPreView()
        {
            Module1.RefreshHangerPreview(_opHangerTree);
        }

        private unsafe void _OnModifyHanger()
        {
            Module1.ModifyHanger(_opHangerTree);
        }
    }
}
