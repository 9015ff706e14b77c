using System.Collections.Generic;
using System.Reflection;

namespace WixInstallBA
{
    /// <summary>
    /// The setup's extensions (*.beext.dll beside the bootstrapper application), loaded into the setup's process
    /// so that the pages and types they hold can be found.
    /// </summary>
    public class BeBoostrapperExtensions
    {
        private readonly List<Assembly> _extensions = new List<Assembly>();

        public IEnumerable<Assembly> Extensions { get { return _extensions; } }

        public void LoadExtension(string extensionFile)
        {
            _extensions.Add(Assembly.LoadFrom(extensionFile));
        }
    }
}
