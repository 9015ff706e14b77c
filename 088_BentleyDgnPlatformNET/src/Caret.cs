using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    //=======================================================================================
    //! A position between two display characters in a TextString.  Carets can be moved to
    //! arbitrary display character boundaries, and to three special boundaries: paragraph, 
    //! run, and whole word.
    //! A valid Caret always points to a position within a TextString, either between two
    //! characters, or at the beginning or end.  There is no invalid state for a caret.  Thus,
    //! returns of various flavors of ERROR are considered fatal to the client program, and should
    //! never occur.  However, the interface provides a defensive circuit-breaker to anticipate
    //! possible data-consistency errors, even though the behavior is not likely to be all
    //! that pleasant.
    //! Results of iterator moves are tested by checking the iterator, not by checking
    //! the return status.  Carets have no way to reach an invalid state, so the returns should
    //! never produce ERROR when the caret's state indicates SUCCESS.
    //=======================================================================================
    public partial class Caret : IDisposable
    {
        /// <summary>
        /// The native caret lives in memory owned by unmanaged code, so this wrapper must never
        /// free it directly; it only passes it to the native dispose calls.
        /// </summary>
        unsafe Bentley.DgnPlatform.Caret* m_native;  //  pointer (memory is managed in unmanaged code). (This object does not own it.)
        unsafe ReleaseMarshaller* m_marshaller;
        object m_container;

        //  Exposes the underlying C++ object.
        public unsafe Bentley.DgnPlatform.Caret* GetNativeP() { return m_native; }
        /// <summary>
        /// A null wrapper yields a null pointer only when allowNull is true; otherwise the member
        /// access throws NullReferenceException rather than returning null.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.Caret* GetNativeCaretP(Caret managed, [MarshalAs(UnmanagedType.U1)] bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }

        //  Wraps an existing peer object.
        //  Only called by C++.
        internal unsafe Caret(Bentley.DgnPlatform.Caret* peer, object container)
        {
            // The peer is adopted as is, with no copy, so its lifetime is bound to whatever native
            // object produced it.
            m_native = peer;
            // Holding the container keeps the owning managed object reachable for as long as this
            // caret is, so the owner cannot be collected while the caret still points into it.
            m_container = container;
        }

        //! Returns true if the caret points to the first character position in the text string.
        public unsafe bool IsAtBeginning
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.fpf(m_native);
            }
        }

        //! Returns true if the caret points to the last character position in the text string.
        public unsafe bool IsAtEnd
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.fpe(m_native);
            }
        }

        //! Returns true if the caret lies at the beginning or ending of a WHOLE_WORD atom.
        public unsafe bool IsAtWholeWordBoundary
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Module1.fpd(m_native);
            }
        }
        //! Return the previous character from the caret position.
        //! @return     A terminating character (such as NULL) at the start of the TextString
        public unsafe char PreviousCharacter
        {
            [return: MarshalAs(UnmanagedType.U2)]
            get
            {
                return Module1.fpc(m_native);
            }
        }

        //! Return the caret text character immediately after to the caret position.
        //! @return     A terminating character (such as Null) at the end of the TextString
        public unsafe char NextCharacter
        {
            [return: MarshalAs(UnmanagedType.U2)]
            get
            {
                return Module1.fpb(m_native);
            }
        }

        /// <summary>
        /// The native offset is narrowed to int by a plain cast, so a value above int.MaxValue
        /// would wrap to a negative number.
        /// </summary>
        public unsafe int GlobalOffset
        {
            get
            {
                return (int)Module1.nef(m_native);
            }
        }


        //! Check if the caret is at the same position as the source.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAt(Caret other)
        {
            bool _result;
            // The other caret must be non-null; its pointer is read before any native call, so a
            // null argument throws NullReferenceException here.
            Bentley.DgnPlatform.Caret* _other = other.m_native;
            _result = Module1.foz(m_native, _other);
            // Keeps the other wrapper reachable until the native comparison has returned, so its
            // native state is still valid while it is read.
            GC.KeepAlive(other);
            return _result;
        }
        //! Check if the specified position is before the caret in the text.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsBefore(Caret other)
        {
            bool _result;
            Bentley.DgnPlatform.Caret* _other = other.m_native;
            _result = Module1.foy(m_native, _other);
            GC.KeepAlive(other);
            return _result;
        }

        //! Check if the specified position is at the caret or before the caret in the text.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsBeforeOrAt(Caret other)
        {
            bool _result;
            Bentley.DgnPlatform.Caret* _other = other.m_native;
            _result = Module1.fox(m_native, _other);
            GC.KeepAlive(other);
            return _result;
        }

        //! Check if the specified position is after the caret in the text.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAfter(Caret other)
        {
            bool _result;
            Bentley.DgnPlatform.Caret* _other = other.m_native;
            _result = Module1.fow(m_native, _other);
            GC.KeepAlive(other);
            return _result;
        }

        //! Check if the specified position is at the caret or after the caret in the text.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsAfterOrAt(Caret other)
        {
            bool _result;
            Bentley.DgnPlatform.Caret* _other = other.m_native;
            _result = Module1.fov(m_native, _other);
            GC.KeepAlive(other);
            return _result;
        }

        //! Advance the caret to the beginning of the next TextBlockAtom (or the end of the TextString, if there is no more paragraph.)
        public unsafe BentleyStatus MoveToNextParagraph()
        {
            // Results of moves are judged by querying the caret (IsAtEnd and the like), not by
            // this status, which is only a fallback for data-consistency errors.
            return (BentleyStatus)Module1.fou(m_native);
        }

        //! Advance the caret to the beginning of the next TextRun (that is, the end of the current run.)
        public unsafe BentleyStatus MoveToNextRun()
        {
            return (BentleyStatus)Module1.fot(m_native);
        }

        //! Advance the caret to the beginning of the next TextRun within the current paragraph (or the end of the paragraph if there is no next run.)
        public unsafe BentleyStatus MoveToNextRunInParagraph()
        {
            return (BentleyStatus)Module1.fos(m_native);
        }

        //! Advance the caret one Text character position (that is the end of the current Text run or at the beginning of the next text run if we are at the end of the current run.)
        public unsafe BentleyStatus MoveToNextCharacter()
        {
            // Moving forward from the end position is expected to leave the caret at the end;
            // check IsAtEnd to stop an iteration loop.
            return (BentleyStatus)Module1.foq(m_native);
        }

        //! Move the caret to the character at paragraph boundary.
        public unsafe BentleyStatus MoveToPreviousParagraph()
        {
            return (BentleyStatus)Module1.fop(m_native);

        }

        //! Move the caret to the previous character position at a run boundary.
        public unsafe BentleyStatus MoveToPreviousRun()
        {
            return (BentleyStatus)Module1.foo(m_native);
        }

        //! Move the caret to the previous character position at paragraph boundary or to the beginning of the previous run in the paragraph, if there is one.
        public unsafe BentleyStatus MoveToPreviousRunInParagraph()
        {
            return (BentleyStatus)Module1.fon(m_native);

        }

        //! Move the caret to the previous character position.
        public unsafe BentleyStatus MoveToPreviousCharacter()
        {
            // Moving back from the start position is expected to leave the caret at the start;
            // check IsAtBeginning to stop a backward loop.
            return (BentleyStatus)Module1.fom(m_native);
        }

        //! Move the caret to the back (final character position) of the WHOLE_WORD atom it is currently on.
        //! If the caret is not on a whole word atom it does not move.
        public unsafe BentleyStatus MoveToBackOfCurrentWholeWord()
        {
            return (BentleyStatus)Module1.fol(m_native);
        }

        //! Move the caret to the front (initial character, or center-point) of the WHOLE_WORD atom it is currently on.
        //! If the caret is not on a whole-word atom, it does not move.
        public unsafe BentleyStatus MoveToFrontOfCurrentWholeWord()
        {
            return (BentleyStatus)Module1.fok(m_native);
        }

        /// <summary>
        /// Lets exceptions from corrupted process state raised inside the native release calls be
        /// caught here rather than bypassing managed handlers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Explicit disposal and finalization use different native release calls, so the two
            // paths must not be swapped.
            if (disposing)
            {
                unsafe
                {
                    Module1.fms(m_native);
                }
            }
            else
            {
                unsafe
                {
                    Module1.fmr(m_native);
                }
            }
        }

        /// <summary>
        /// Suppressing finalization after explicit disposal stops the native release from running a
        /// second time.
        /// </summary>
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

    }
}
