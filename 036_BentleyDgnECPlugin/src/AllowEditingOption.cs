/*
 * Three editing choices: yes, no, or allowed for markup files only.
 */
namespace Bentley.DgnECPlugin
{
    public enum AllowEditingOption
    {
        Yes,

        No,

        MarkupFilesOnly
    }
}
