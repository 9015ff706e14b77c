using Bentley.Markup;
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnNavigator
{
    /// <summary>
    ///  This class is used to receive and raise events fired by MarkupLib.
    ///  It does so by registering a delegate with MarkupLib at construction time.
    ///  MarkupLib calls this delegates when a event occurs.
    ///  The main purpose of this class is to abtract the registeration and
    ///  raising of events.
    /// </summary>
    /// <remarks>
    ///
    /// How to use this class:
    ///  Below is the public interface that can be used by the main (client) program.  This class
    ///  is a singleton and can only be accessed via the public function Instance.  Only one instance
    ///  of this class should ever be created for the process.
    /// 
    ///      event EventHandler MarkupCreating; - MarkupLib fires this event when a markup is being created via CreateMarkup method.
    ///      event EventHandler MarkupCreated;  - MarkupLib fires this event when a markup is finished being created.
    ///      event EventHandler MarkupOpened;   - MarkupLib fires this event when a markup is being opened e.g. call to OpenUrl. However the overlay may still be created.
    ///      event EventHandler OverlayCreating; - MarkupLib fires this event when an overlay is being created, this allows client to modify the overlay before it is displayed.
    ///      event EventHandler<OpenOverlayEventArgs> OverlayCreated; - MarkupLib fires this event when an overlay is created.
    ///
    ///  Usage of this class:
    ///      MarkupLibEventManager.Instance().MarkupCreated += new EventHandler(MarkupLibraryEventHandler);
    /// 
    /// </remarks>
	internal partial class MarkupLibEventManager
    {
        /// <summary>
        /// Holds the single instance handed out by Instance(); it is created lazily on first call
        /// and never cleared.
        /// </summary>
        private static MarkupLibEventManager s_instance;

        /// <summary>
        /// Keeps the callback delegate referenced from managed code so the garbage collector cannot
        /// collect it while the markup library may still call through its function pointer.
        /// </summary>
        private MarkupEventCallback m_markupEventCallbackDelegate;
        /// <summary>
        /// Same lifetime rule as the markup callback: the delegate must stay reachable for as long
        /// as the library can invoke it.
        /// </summary>
        private OpenOverlayCallback m_openOverlayCallbackDelegate; 
        

        #region Public: Constructor, Methods, Events

        /// <summary>
        /// This method is used to access the singleton instance of this object.
        /// </summary>
        public static MarkupLibEventManager Instance()
        {
            // The check and assignment are not locked, so two threads calling this at the same
            // time could each create an instance; callers are expected to reach it from one
            // thread.
            if ( null == s_instance ) // If the instance doesn't yet exist, create it.
            {
                s_instance = new MarkupLibEventManager();
            }
            return s_instance;
        }


        /// <summary>
        ///  Event is fired when markup creation is started via CreateMarkup method.
        /// </summary>
        public event EventHandler MarkupCreating; 

        /// <summary>
        ///  Event is fired when markup created is finished.
        /// </summary>
        public event EventHandler MarkupCreated;

        /// <summary>
        ///  Event is fired when a markup is opened.  Not the event doesn't mean an overlay was opened, i.e. for the case where the file already exists.
        /// </summary>
        public event EventHandler MarkupOpened;

        /// <summary>
        ///  Event is fired when an open overlay call is started.
        /// </summary>
        public event EventHandler OverlayCreating;

        /// <summary>
        ///  Event is fired when an open overlay call is finished.
        /// </summary>
        public event EventHandler<OpenOverlayEventArgs> OverlayCreated; 
        
        #endregion


        #region Private: EventHandler, Marshal Helper Classes
        
        /// <summary>
        ///  Private callback function provided to markup library.
        ///  This function is called when markup library fires an event.
        /// </summary>
        /// <param name="markupEvent">An enumerated value indicating what event was fired.</param>
        private void EventHandler( MarkupEvent markupEvent )
        {
            // Each case copies the event field into a local before the null test, so a handler
            // removed on another thread between the test and the call cannot cause a null
            // invocation.
            switch ( markupEvent )
            {
                case MarkupEvent.MarkupCreating:
                    // All three Markup events and OverlayCreating are raised with EventArgs.Empty
                    // and this manager as sender; no data from the library is passed on.
                    EventHandler handler = MarkupCreating;
                    EventArgs e = EventArgs.Empty;
                    if ( null != handler ) handler( this, e );
                    break;

                case MarkupEvent.MarkupCreated:
                    EventArgs e1 = EventArgs.Empty;
                    EventHandler handler1 = MarkupCreated;
                    if ( handler1 != null )
                    {
                        handler1( this, e1 );
                    }
                    break;

                case MarkupEvent.MarkupOpened:
                    EventArgs e2 = EventArgs.Empty;
                    EventHandler handler2 = MarkupOpened;
                    if ( handler2 != null )
                    {
                        handler2( this, e2 );
                    }
                    break;

                case MarkupEvent.OverlayCreating:
                    EventHandler handler3 = OverlayCreating;
                    if ( handler3 != null )
                    {
                        handler3( this, EventArgs.Empty );
                    }
                    break;

                // OverlayCreated carries OpenOverlayEventArgs, which this callback cannot build
                // from the enum value alone, so it falls through with unknown values and raises
                // nothing here.
                case MarkupEvent.OverlayCreated:
                default:
                    break;
            };
        }


        // This struct is used to marshal the delegate internally in MarkupLib to a function pointer.
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        internal struct MarkupEventDelegateMarshalHelper
        {
            /// <summary>This is the callback function pointer.  Anytime you add a member to this class, you MUST make sure it is the exact same as the unmanaged class as it mirrors.</summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public MarkupEventCallback m_delegate;
        };


        // This struct is used to marshal the delegate internally in MarkupLib to a function pointer.
        internal struct OpenOverlayDelegateMarshalHelper
        {
            /// <summary>
            /// The delegate is marshalled as a plain function pointer, so the field layout of this
            /// struct must stay identical to the unmanaged struct it mirrors.
            /// </summary>
            [MarshalAs(UnmanagedType.FunctionPtr)]
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public OpenOverlayCallback m_delegate;
        };

        #endregion
    }
}
