using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Graphics3D;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// A plate of the piece ready to draw in 3D, with the scribes on its face.
    /// </summary>
    public class RenderablePlate
    {
        public RenderablePlate(PieceView pieceView, BrepPlate plate)
        {
            PieceView = pieceView;
            Plate = plate;
            RenderableSolid = new RenderableSolid(plate.BrepSolid);
            Scribes = pieceView.Scribes.Where(s => s.Face == plate.FaceType).ToList();
            Visible = true;
        }

        public PieceView PieceView { get; private set; }
        public BrepPlate Plate { get; private set; }
        public RenderableSolid RenderableSolid { get; private set; }
        public List<Scribe> Scribes { get; private set; }
        public bool Visible { get; set; }
    }

    /// <summary>
    /// Keeps the 3D solids of a piece view in step with its edits. Edits only flag the solids as
    /// out of date; EnsureBRepsAreCurrent rebuilds the B-reps and their drawable forms when the
    /// 3D view needs them.
    /// </summary>
    public class CamSolids
    {
        private readonly PieceView mPieceView;
        private bool mPieceEdited = true;

        public CamSolids(PieceView pieceView)
        {
            mPieceView = pieceView;
        }

        /// <summary>
        /// The plates as last built; null until the first build.
        /// </summary>
        public List<RenderablePlate> RendrablePlates { get; private set; }

        /// <summary>
        /// The bores of every hole, in the piece's hole order.
        /// </summary>
        public List<RenderableSolid> RenderableSolidsHoles { get; private set; }

        /// <summary>
        /// The bores of the holes whose centre line clashes with the profile.
        /// </summary>
        public List<RenderableSolid> RenderableSolidsClashingHoles { get; private set; }

        public void FlagPieceEdited()
        {
            mPieceEdited = true;
        }

        /// <summary>
        /// Rebuilds the solids if the piece was edited since the last build.
        /// </summary>
        public void EnsureBRepsAreCurrent()
        {
            if (!mPieceEdited && RendrablePlates != null)
                return;
            mPieceView.UpdateSolidsWithCurrentEdits();
            RendrablePlates = mPieceView.FaceSolids.Where(p => p.BrepSolid != null).Select(p => new RenderablePlate(mPieceView, p)).ToList();
            List<BrepHole> holes = mPieceView.DrillHoleSolids ?? new List<BrepHole>();
            RenderableSolidsHoles = holes.Select(h => new RenderableSolid(h.BrepSolid)).ToList();
            RenderableSolidsClashingHoles = holes.Where(h => h.ClashesWithProfile).Select(h => new RenderableSolid(h.BrepSolid)).ToList();
            mPieceEdited = false;
        }

        /// <summary>
        /// Drops the drawable solids; the next EnsureBRepsAreCurrent builds them again.
        /// </summary>
        public void DisposeNativeMemory()
        {
            RendrablePlates = null;
            RenderableSolidsHoles = null;
            RenderableSolidsClashingHoles = null;
            mPieceEdited = true;
        }
    }
}
