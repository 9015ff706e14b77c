namespace Bentley.UI.Controls.WinForms
{
    public enum DropHints
    {
        /// <summary>
        /// No member is zero, so a default-initialized value matches none of these.
        /// </summary>
        Above = 1,
        Below = 2,
        Into = 3,
        // The names the template manager's (112) trees use for the same hints, and the paste flags they combine with them.
        Before = Above, INSERT_BEFORE = Above, InsertAbove = Above, InsertBefore = Above, DROP_HINT_PASTE_ABOVE = Above,
        After = Below, AfterTarget = Below, TargetAfter = Below, INSERT_AFTER = Below, InsertAfter = Below, InsertBelow = Below,
        DROP_HINT_PASTE_BELOW = Below, InsertAsSibling = Below, Append = Below,
        INSERT = Into, In = Into, Inside = Into, Children = Into, InsertAsChild = Into, DROP_HINT_PASTE_INSIDE = Into,
        Copy = 16, DROP_COPY = Copy, Move = 32, Link = 64, LinkTo = Link, Menu = 128, Auto = 256
    }
}
