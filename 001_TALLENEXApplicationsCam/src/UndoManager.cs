/*
 * Keeps undo and redo history for a PieceView as PieceState snapshots. mCurrentState is the
 * snapshot of what the view shows and sits on neither stack. SaveState moves the previous snapshot
 * onto the undo stack, captures a new one and empties the redo stack. Undo and Redo push the
 * current snapshot onto the opposite stack, then restore the popped one, keeping the cope
 * selection across the restore.
 */
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    public class UndoManager
    {
        Stack<PieceState> mUndoStack = new Stack<PieceState>();
        Stack<PieceState> mRedoStack = new Stack<PieceState>();
        /// <summary>
        /// Null only until the constructor's SaveState runs, so SaveState pushes nothing on that
        /// first call.
        /// </summary>
        private PieceState mCurrentState;

        #region Properties
        public bool CanUndo => mUndoStack.Count > 0;
        public bool CanRedo => mRedoStack.Count > 0;

        #endregion
        #region Fields

        //Variabili parametri selezione da ripristinare Post Restore.
        private FaceType mPreStateChangeSelectedFace;
        private CopeSide mPreStateChangeSelectedSide;
        private CopeSpan mPreStateChangeSelectedSpan;
        private int mPreStateChangeSelectedUID;

        private PieceView mPieceView;

        #endregion



        public UndoManager(PieceView pieceView)
        {
            this.mPieceView = pieceView;
            // Baseline snapshot: the undo stack stays empty, so CanUndo is false until a second
            // SaveState.
            SaveState();
        }


        

         
        private void RestorePieceState(PieceState pieceState)
        {
            // The selection must be read before the restore replaces the model, and reapplied only
            // after RefreshLayout.
            PreStateRestore();
            pieceState.RestorePieceState(mPieceView);
            this.mCurrentState = pieceState;
            mPieceView.RefreshLayout();
            PostStateRestore();
        }

        #region stateRestore
        private void PreStateRestore()
        {
            this.mPreStateChangeSelectedFace = mPieceView.Cope.SelectedFace;
            this.mPreStateChangeSelectedSide = mPieceView.Cope.SelectedSide;
            this.mPreStateChangeSelectedSpan = mPieceView.Cope.SelectedSpan;
            // -1 marks "no parameters selected" for the SetSelection call later.
            this.mPreStateChangeSelectedUID = mPieceView.Cope.SelectedParameters == null ? -1 : mPieceView.Cope.SelectedParameters.UID;

        }
        private void PostStateRestore()
        {

            //in primis unselect forzato sia del model che della view.
            mPieceView.Cope.ClearSelection();

            // If the saved UID is gone from the restored state, the first cope parameter on the
            // same side whose pattern implements the saved face and span is selected instead. If
            // none matches, the selection stays cleared.
            if (!mPieceView.Cope.SetSelection(this.mPreStateChangeSelectedSide, this.mPreStateChangeSelectedFace, this.mPreStateChangeSelectedSpan, this.mPreStateChangeSelectedUID))
            {
                SideParameters selectedSideParameters = mPieceView.Cope.GetSideParameters(this.mPreStateChangeSelectedSide);
                if (selectedSideParameters != null)
                {
                    foreach (var c in selectedSideParameters.CopeParameters)
                    {
                        if (c.Pattern.ImplementsFaceAndSpan(this.mPreStateChangeSelectedFace, this.mPreStateChangeSelectedSpan, false))
                        {
                            mPieceView.Cope.SetSelection(this.mPreStateChangeSelectedSide, this.mPreStateChangeSelectedFace, this.mPreStateChangeSelectedSpan, c.UID);
                            return;
                        }
                    }
                }
            }

        }





        #endregion


        public bool Undo()
        {
            if (mUndoStack.Count == 0)
                return false;

            // The current snapshot goes to redo before popping, so Redo can return to it.
            this.mRedoStack.Push(this.mCurrentState);

            PieceState pieceState = mUndoStack.Pop();
            RestorePieceState(pieceState);

            return true;
        }

        public bool Redo()
        {
            if (mRedoStack.Count == 0)
                return false;
            this.mUndoStack.Push(this.mCurrentState);

            PieceState pieceState = mRedoStack.Pop();
            RestorePieceState(pieceState);

            return true;
        }




        public void SaveState()
        {
            if (mCurrentState != null)
            {
                this.mUndoStack.Push(this.mCurrentState);
            }

             this.mCurrentState = PieceState.SavePieceState(mPieceView);

            // A new state starts a new branch of history, so any snapshots left to redo are
            // dropped.
            mRedoStack.Clear();


        }
    }
}
