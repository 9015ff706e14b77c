using System;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Managed interface to undo/redo transactions
    /// </summary>
    public partial class TransactionManager
        {
		/// <summary>
		/// These public static fields hold the whole invocation list; assigning to them directly
		/// replaces every subscriber and skips the native monitor registration done in the event
		/// accessors.
		/// </summary>
		public static OnModelChangeEventHandler		   s_psOnModelChange = null;
		public static OnUndoRedoFinishedEventHandler   s_psOnUndoRedo = null;

		/// <summary>
		/// This pointer is static, so one native monitor serves all subscribers for the life of the
		/// process.
		/// </summary>
		private unsafe static NativeTxnMonitor*	s_txnMonitor;

		internal static void RaiseOnModelChange (DgnModel model, ModelInfo modelInfo, bool isPreChange, ChangeTrackAction action, bool isUndo, bool isRedo)
			{
			// The affected model doubles as the sender, so handlers receive the same object
			// through both the sender and the Model property.
			OnModelChangeEventArgs	eArgs = new OnModelChangeEventArgs (model, modelInfo, isPreChange, action, isUndo, isRedo);
			raise_OnModelChange (model, eArgs);
			}

		internal static void RaiseOnUndoRedoFinished (bool isUndo)
			{
			OnUndoRedoFinishedEventArgs eArgs = new OnUndoRedoFinishedEventArgs (isUndo);
			// No object owns an undo or redo step, so the sender is null.
			raise_OnUndoRedoFinished (null, eArgs);
			}

		/// <summary>
		/// Returns whether transaction processing is active or not
		/// </summary>
		public static unsafe bool IsActive { get { return Module1.hwv (Module1.dhz ()); } }

		/// <summary>
		/// Returns whether the TransactionManager has something stored in it, either undo or redo transactions.
		/// </summary>
		public static unsafe bool HasEntries { get { return Module1.hwu (Module1.dhz ()); } }

		/// <summary>
		/// Returns whether undo is in progress.
		/// </summary>
		public static unsafe bool IsUndoInProgress { get { return Module1.hwt (Module1.dhz ()); } }

		/// <summary>
		/// Closes the current transaction and validates the DgnProject if desired.
		/// </summary>
		/// <param name="doValidate">Whether to validate the database.</param>
		public static unsafe void CloseCurrentTransaction (bool doValidate) { Module1.hws (Module1.dhz (), doValidate); }

		/// <summary>
		/// This is a VERY RISKY method that will turn on/off the TransactionManager without validating
		/// the Database.  Don't do this unless you have to (i.e. RF translator)
		/// </summary>
		public static unsafe void Activate () { Module1.hwr (Module1.dhz ()); }
		/// <summary>
		/// Deactivate turns off transaction processing without validating the database, with the
		/// same risk as Activate.
		/// </summary>
		public static unsafe void Deactivate () { Module1.hwq (Module1.dhz ()); }
		public static unsafe bool RedoIsPossible () { return Module1.hwp (Module1.dhz ()); }

		/// <summary>
		/// Reverses transactions
		/// </summary>
		/// <param name="numberActions">Transaction depth to reverse (as computed by GetReverseDepth).</param>
		/// <param name="warnIfNotActiveModel">Whether or not to display a message if it detects that the model is not active. A possibility here is that you are in a transaction and not in the model you just created. This should never be used in undo. It should simply be used to prevent a crash.</param>
		public static unsafe void ReverseTransactions (int numberActions, bool warnIfNotActiveModel) { Module1.hwo (Module1.dhz (), numberActions, warnIfNotActiveModel); }

		/// <summary>
		/// Reverses the last transaction.
		/// </summary>
		/// <param name="callRestartHandler">Whether to call the Handler::_WantRestartCommand function.</param>
		public static unsafe void ReverseSingleTransaction (bool callRestartHandler) { Module1.hwn (Module1.dhz (), callRestartHandler); }
		/// <summary>
		/// ReverseToMark undoes transactions back to the last mark.
		/// </summary>
		public static unsafe void ReverseToMark () { Module1.hwm (Module1.dhz ()); }
		/// <summary>
		/// ReverseAll undoes every stored transaction; prompt is passed straight to the native
		/// call.
		/// </summary>
		public static unsafe void ReverseAll (bool prompt) { Module1.hwl (Module1.dhz (), prompt); }

		/// <summary>
		/// Clears all transactions that have been undone and are stored in the redo stack.
		/// </summary>
		public static unsafe void ClearReversedTransactions () { Module1.hwh (Module1.dhz ()); }

		/// <summary>
		/// Re-plays a transaction that has been undone. 
		/// </summary>
		/// <returns>Operation status.</returns>
		public static unsafe StatusInt ReinstateTransaction () { StatusInt ret; ret.m_status = Module1.hwg (Module1.dhz ()); return ret; }

		/// <summary>
		/// Registers to receive an event whenever an item is added or modified in any Model.
		/// </summary>
        public static event OnModelChangeEventHandler OnModelChange
            {
            add
                {
                // Registration must happen before the handler is combined, so that changes
                // occurring right after subscribing already reach the managed side; repeated
                // subscribing calls this again, which the name implies has no further effect.
                EnsureNativeTxnMonitorRegistered();
                TransactionManager.s_psOnModelChange = (OnModelChangeEventHandler)Delegate.Combine (TransactionManager.s_psOnModelChange, value);
                }
            remove
                {
                // Removing does not unregister the native monitor, even when the last handler is
                // removed.
                TransactionManager.s_psOnModelChange = (OnModelChangeEventHandler)Delegate.Remove (TransactionManager.s_psOnModelChange, value);
                }
            }
        protected static void raise_OnModelChange (object sender, OnModelChangeEventArgs args)
            {
            // The null check avoids a NullReferenceException when no handler is subscribed; the
            // field is read twice, so a removal on another thread between the check and the call
            // can still leave it null.
            if (null != TransactionManager.s_psOnModelChange)
                TransactionManager.s_psOnModelChange (sender, args);
            }

		/// <summary>
		/// Registers to receive an event whenever an undo or redo transaction is completed.
		/// </summary>
        public static event OnUndoRedoFinishedEventHandler OnUndoRedoFinished
            {
            add
                {
                // Both events share one native monitor, so subscribing to either one registers it.
                EnsureNativeTxnMonitorRegistered();
                TransactionManager.s_psOnUndoRedo = (OnUndoRedoFinishedEventHandler)Delegate.Combine (TransactionManager.s_psOnUndoRedo, value);
                }
            remove
                {
                // Removing a handler that was never added leaves the list unchanged, because
                // Delegate.Remove ignores a missing delegate.
                TransactionManager.s_psOnUndoRedo = (OnUndoRedoFinishedEventHandler)Delegate.Remove (TransactionManager.s_psOnUndoRedo, value);
                }
            }

        protected static void raise_OnUndoRedoFinished (object sender, OnUndoRedoFinishedEventArgs args)
            {
            // Handlers are invoked in the order they were added; an exception in one stops the
            // rest from running.
            if (null != TransactionManager.s_psOnUndoRedo)
                TransactionManager.s_psOnUndoRedo (sender, args);
            }
		} // class TransactionManager

	} // namespace Bentley.DgnPlatformNET
