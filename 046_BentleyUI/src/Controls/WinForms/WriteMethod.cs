namespace Bentley.UI.Controls.WinForms
{
	/// <summary>How HtmlListBox writes the new content of an element: as escaped text or as raw HTML.</summary>
	internal enum WriteMethod
	{
		WriteString,
		WriteHtml
	}
}
