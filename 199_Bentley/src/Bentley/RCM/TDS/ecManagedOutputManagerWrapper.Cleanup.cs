namespace Bentley.RCM.TDS
{
    public unsafe partial class ecManagedOutputManagerWrapper
    {
        private void _releaseResources()
        {
            if (_oManager != null)
                _oManager.Dispose();
            _oManager = null;
        }
    }
}
