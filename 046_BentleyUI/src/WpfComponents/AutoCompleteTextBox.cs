using System;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Effects;
using System.Windows.Markup;

namespace Bentley.UI.WpfComponents
{
    /// <summary>
    /// Card actions are raised through this named delegate instead of EventHandler&lt;T&gt;, so the
    /// analysis rule asking for the generic form is suppressed here.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void CardUICallEventHandler(object sender, EventArgs e);

    /// <summary>
    /// An interface that provides behaviors for Expression cards
    /// </summary>
    public interface IExpressionBuilderCard
    {
        /// <summary>
        /// Return the UI
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        UserControl GetUI();

        /// <summary>
        /// Fired when the data is changed
        /// </summary>
        /// <remarks>
        /// This does not take any event arguments on purpose, so that the sender can decide if there's
        /// changes 
        /// </remarks>
        Action<Object> DataChanged { get; set; }

        /// <summary>
        /// Return the expression the card represents 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        string GetExpression();
    }

    //The enumerations list all the icons available for the property, function and class
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum AutoCompleteTextIcons
    {
        /// <summary>
        /// The member order fixes the underlying values 0, 1 and 2, so reordering changes any value
        /// that was stored or compared as a number.
        /// </summary>
        Property, Function, Class
    }

    /// <summary>
    /// Plural name kept although this is not a flags enum; each value names a single icon.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum ValidationMessageIcons
    {
        TickMark, Error, Warning
    };

    /// <summary>
    /// Same signature as CardUICallEventHandler, kept as a separate type for list selections.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void ListItemSelectedEventHandler(object sender, EventArgs e);
}
