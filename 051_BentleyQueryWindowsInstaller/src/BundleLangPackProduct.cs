/*
 * Presents a language pack installed as a bundle through ILangPack by combining two bundles: name,
 * version and language come from a BundleProduct built from the pack's provider key, while upgrade
 * code, bitness and the core product come from the parent bundle passed in.
 */
namespace Bentley.QueryWindowsInstaller
    {
    // Language pack represented as bundle product
    internal class BundleLangPackProduct : ILangPack
        {
        BundleProduct m_langPackBundle;
        BundleProduct m_coreBundle;

        public BundleLangPackProduct (string langPackProviderKey, BundleProduct parentBundleProduct)
            {
            // Built here from the key, whereas the core bundle is the caller's own instance.
            m_langPackBundle = new BundleProduct (langPackProviderKey, true);
            m_coreBundle = parentBundleProduct;
            }

        public string GetUpgradeCode()
            {
            return m_coreBundle.GetUpgradeCode();
            }

        public string GetName ()
            {
            return m_langPackBundle.GetName();
            }

        public bool GetVersion (out System.Version version)
            {
            return m_langPackBundle.GetVersion (out version);
            }

        public bool IsWinx64 ()
            {
            return m_coreBundle.IsWin64();
            }

        public uint GetLanguage ()
            {
            return m_langPackBundle.GetLanguage();
            }

        public IProduct GetCoreProduct()
            {
            return m_coreBundle;
            }
        }
    }
