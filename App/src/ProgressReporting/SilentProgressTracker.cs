/*
 * Implements IProgressReporter with methods that do nothing, so code that reports progress can run
 * without showing any progress bar.
 */
using System;
using System.Windows.Forms;

namespace ProgressReporting
{
    public partial class SilentProgressTracker : App.Progress.IProgressReporter
    {

        #region Et1 ProgressBar

        /// <summary>
        /// Title and maximum are ignored, and no state is kept, so these methods may be called in
        /// any order or not at all.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start(string title, long maximum)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateValue(long value)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateDescription(string description)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Stop()
        {
        }
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SilentProgressTracker()
        {
        }
    }
}
