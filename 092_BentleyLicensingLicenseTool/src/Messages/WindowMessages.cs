using System;

namespace Bentley.Licensing.LicenseTool.Messages
{
    /// <summary>Asks the application to show a view in a window of its own (App handles it).</summary>
    public class OpenWindowMessage
    {
        public object Content { get; set; }
        public bool IsModal { get; set; }
        public string WindowTitle { get; set; }
        /// <summary>The view model whose window owns the new one, if any.</summary>
        public Type Parent { get; set; }
    }

    /// <summary>Asks the application to close the window that shows Content.</summary>
    public class CloseWindowMessage
    {
        public object Content { get; set; }
    }

    /// <summary>Reload the reserved licences (checkouts).</summary>
    public class RefreshCheckoutsMessage { }

    /// <summary>Reload every view's data (the product status among them).</summary>
    public class RefreshAllMessage { }
}
