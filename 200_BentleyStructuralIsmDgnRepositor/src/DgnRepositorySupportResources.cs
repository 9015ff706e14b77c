/*
 * Looks up localized strings in a resource set embedded in the executing assembly. The resource
 * manager is created on first use, and a missing key is marked in the returned text rather than
 * failing.
 */
using System.Text;
using System.Resources;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  class DgnRepositorySupportResources
    {
    private static ResourceManager s_stringResourceManager;

    public static string GetLocalizedString (string key)
      {
      if (null == s_stringResourceManager)
        {
        System.Reflection.Assembly m = System.Reflection.Assembly.GetExecutingAssembly();
        s_stringResourceManager = new ResourceManager ("Bentley.Structural.Ism.DgnRepositorySupport.LocalizableStrings", m);
        }

      string localString = s_stringResourceManager.GetString (key);
      if (null == localString)
        {
        // For a key "Title" with no entry this returns "XX-Title-XX", so the missing entry stays
        // visible instead of coming back as null.
        return string.Format ("XX-{0}-XX", key);
        }

      return localString;
      }
    }
  }
