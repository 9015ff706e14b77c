using System;

namespace Bentley.ClashDetection
	{
	/// <summary>
	/// An operation the viewer can perform with the given arguments.
	/// </summary>
	internal interface IViewerOperation<TYPE_ARGS> where TYPE_ARGS : ViewerOperationArgs
		{
		/// <summary>
		/// The bool result reports the outcome to the caller.
		/// </summary>
		bool Do(TYPE_ARGS args);

		bool Enabled
			{
			get;
			}

		string ToolTipText
			{
			get;
			}

		string Label
			{
			get;
			}

		/// <summary>
		/// Listeners can observe the operation before it runs, after it completes, and when it is
		/// cancelled.
		/// </summary>
		event ViewerOperationEventHandler<TYPE_ARGS> OnBeforeDo;
		event ViewerOperationEventHandler<TYPE_ARGS> OnDone;
		event ViewerOperationEventHandler<TYPE_ARGS> OnCancelled;
		/// <summary>
		/// OnEnabled and OnToolTipChanged let the UI refresh its state and text when they change.
		/// </summary>
		event EventHandler OnEnabled;
		event EventHandler OnToolTipChanged;
		}
	}
