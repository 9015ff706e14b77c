/*
 * Declares an empty partial class with only a parameterless constructor.
 */
namespace Bentley.OIDC.Login.Embedded.WPF.OIDCLoginControl.Themes {
    public partial class ResourceDictionary {

        public ResourceDictionary() {
        }
    }

}
