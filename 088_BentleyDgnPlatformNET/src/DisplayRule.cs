/*
 * Wraps native display rule sets and supports announcing and saving their changes. DisplayRuleSet
 * holds the native pointer and compares sets through a native equality check.
 * DisplayRuleSetChangedEventArgs carries a changed set together with its state.
 * DisplayRulesManager keeps a static event, invoked by raise_DisplayRuleSetChanged, and writes a
 * rule set into a file through the native manager.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;

using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET
    {
    public partial class DisplayRuleSet : IDisposable
        {
        #region Memory management
        private unsafe DgnPlatform.DisplayRuleSet* m_displayRuleSetNative;
        private unsafe ReleaseMarshaller* m_marshaller;
        private DisposableList<DisplayRule> m_displayRules;

        internal unsafe DgnPlatform.DisplayRuleSet* Native
            {
            get { return m_displayRuleSetNative; }
            }

        /// <summary>
        /// This overloads object.Equals rather than overriding it. The argument must not be null,
        /// because its native pointer is read directly.
        /// </summary>
        public unsafe Boolean Equals (DisplayRuleSet displayRuleSet)
            {
            return NativeDgnDisplayRuleSet.Equals(m_displayRuleSetNative, displayRuleSet.m_displayRuleSetNative);
            }
        #endregion

        #region IDisposable Members

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
                Disposing(true);
                }
            else
                {
                Disposing(false);
                }    
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        #endregion
        }


    public class DisplayRuleSetChangedEventArgs : EventArgs
        {
        DisplayRuleSetChangedState m_state;
        DisplayRuleSet m_displayRuleSet;

        public DisplayRuleSetChangedEventArgs(DisplayRuleSetChangedState state, DisplayRuleSet displayRuleSet)
            {
            m_state = state;
            m_displayRuleSet = displayRuleSet;
            }

        public DisplayRuleSetChangedState State
            {
            get { return m_state; }
            }
        public DisplayRuleSet RuleSet
            {
            get { return m_displayRuleSet; }
            }
        }

    public partial class DisplayRulesManager
        {
        /// <summary>
        /// The event's add and remove accessors combine handlers onto this public field, so
        /// assigning to the field directly replaces every subscriber at once.
        /// </summary>
        public static DisplayRuleSetChangedHandler s_psDisplayRuleSetChanged = null;
        private static unsafe DisplayRuleSetEventHandler* s_nativeHandlerP = null;

        public static event DisplayRuleSetChangedHandler DisplayRuleSetChanged
            {
            add
                {
                s_psDisplayRuleSetChanged += (value);
                }

            remove
                {
                s_psDisplayRuleSetChanged -= (value);
                }
            }

        /// <summary>
        /// Fires an event notifying that a display rule set has been modified.
        /// </summary>
        public static void raise_DisplayRuleSetChanged(object sender, DisplayRuleSetChangedEventArgs args)
            {
            // With no subscribers the field is null and nothing is called.
            if (null != s_psDisplayRuleSetChanged)
                s_psDisplayRuleSetChanged(sender, args);
            }

        /// <summary>
        /// Returns silently when the rule set or file is null. Otherwise the notifyListeners flag
        /// is passed unchanged to the native writer.
        /// </summary>
        public unsafe static void WriteDisplayRuleSetToFile (DisplayRuleSet displayRuleSet, DgnFile file, Boolean notifyListeners)
            {
            if (null == displayRuleSet || null == file)
                return;

            NativeDgnECManagedDisplayRulesManager.WriteDisplayRuleSetToFile (displayRuleSet.Native, file.GetDgnFileP(), notifyListeners);
            }
        }
    }
