namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IStatusControl
    {
        /// <summary>
        /// The message displayed in the StatusControl.
        /// </summary>
        string StatusControlMessage { get; set; }

        /// <summary>
        /// Hide or show the MessageControl.
        /// </summary>
        /// <remarks>The control will be hidden automatically when
        /// StatusControlMessage is set to null or is otherwise empty.</remarks>
        bool StatusControlVisible { get; set; }
    }
}
