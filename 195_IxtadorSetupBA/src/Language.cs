/*
 * Wraps a numeric language id and looks up its display name in the localized strings.
 */
namespace Ixtador.Setup.BA
{
    public class Language
    {
        public Language(int langId)
        {
            this.LangId = langId;
        }

        public string DisplayName
        {
            // For example, id 1033 reads the key LanguageDescription_1033.
            get { return IxtadorBA.GetLocalizedString( string.Format("LanguageDescription_{0}", this.LangId) ); }
        }

        public int LangId { get; private set; }
    }
}
