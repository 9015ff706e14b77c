/*
 * Enumerates ReportResults rows through a native iterator taken from the owner when the enumerator
 * is constructed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Bentley.DgnPlatformNET.XDataTree;

internal partial class ReportResultsIter : IEnumerator<ReportResultsRow>
    {
    private ReportResults m_owner;
    private unsafe Bentley.NativeBlock8Part13* m_native;
    private bool m_isBegin;

    public unsafe ReportResultsIter(ReportResults owner)
        {
        m_owner = owner;
        m_native = owner.GetNative()->GetIterator();
        m_isBegin = true;
        }

    object System.Collections.IEnumerator.Current
        {
        get { return Current; }
        }

    public virtual unsafe bool MoveNext()
        {
        if (IsAtEnd)
            return (false);

        // The native iterator already sits on the first row, so the first MoveNext only clears the
        // flag. With two rows: call one returns true on row 0, call two increments and returns
        // true, call three increments, reaches the end and returns false.
        if (m_isBegin)
            {
            m_isBegin = false;
            return (true);
            }
        else
            {
            m_native->Increment();
            return (!IsAtEnd);
            }
        }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
        {
        if (disposing)
            ReleaseNative();
        else
            FinalizeNative();
        }

    public void Dispose()
        {
        Dispose(true);
        GC.SuppressFinalize(this);
        }
    }
