namespace Bentley.RCM.TDS
{
    public partial class ecCPEditToolWrapper
    {
        /// <summary>Builds the support tool dialog; the part name the user types reaches the wrapper.</summary>
        private void _initForm()
        {
            _oCPEditTool = new Bentley.RCM.UI.DConcreteTrenchSupportTool();
            _oCPEditTool.CallbackOnPropertyItemValueChanging += _OnPropertyItemValueChanging;
        }
    }
}
