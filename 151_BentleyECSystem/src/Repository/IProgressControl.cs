using Bentley.ECSystem.Repository;
using System;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Progress Control interface.
    /// </summary>
    public interface IProgressControl
        {
        /// <summary>
        /// Start progress.
        /// </summary>
        /// <param name="showCompletionSteps">if set to <c>true</c> if previous progress should not be shown</param>
        void StartProgress(bool showCompletionSteps);
        /// <summary>
        /// Stop progress.
        /// </summary>
        void StopProgress();
        /// <summary>
        /// Sets progress as a percentage.
        /// </summary>
        /// <param name="fractionComplete">The fraction complete.</param>
        void SetProgress(double fractionComplete);
        /// <summary>
        /// Sets the label.
        /// </summary>
        /// <param name="comment">The comment.</param>
        void SetLabel(string comment);
        }
    }
