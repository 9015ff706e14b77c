/*
 * Registers the chamfered corner-notch cope patterns for the T and M profile sets. Each block
 * follows the same steps: a new CopePattern is assigned to the shared field mBuildCopePattern,
 * then face patterns, edge components and one delegate match are added to it. AddChamferedNotch is
 * called next, before the following block replaces the field. Web notches use the web coping axis
 * and flange notches the flange coping axis, and every pattern uses left and right sides.
 * Full-depth patterns add full-span faces across the notch and match with the
 * intersects-both-faces delegate; the others use only their two cut-through patterns and the
 * does-not-intersect delegate.
 */
using System;
using System.Collections.Generic;

namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Registers six T patterns. The web-front top, bottom-flange top and bottom-flange bottom
        /// patterns are full depth. The web-front bottom pattern and the two bottom-flange "Only"
        /// patterns are plain.
        /// </summary>
        private void Build_ChamferedNotch_T( )
        {
            // Each cut-through on one face is paired with the opposite-position cut-through on the
            // other face of the same plate. Here front top goes with rear bottom, and in the next
            // block front bottom goes with rear top.
            mBuildCopePattern = new CopePattern( IDNotchChamferedWebFrontTop_T, CutTypeFlags.CornerNotchChamferedFullDepth, mProfilesT,
                                                 mSidesLeftRight, mCopingAxisWeb );
            // Both flanges get a full-span pattern with the vertical-down edge line and the flag
            // true. The M full-depth patterns below add only one such face and pass false.
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.BotFlange, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.TopFlange, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWRBotProfileCutThrough );
            // Edge components are taken from the front-face cut-through set, Width first, then
            // Depth.
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth } );
            // The match list boxes two FaceType values and the integer 0 into ValueType so they
            // fit one list. Web notches pass the web front and rear pair; flange notches pass the
            // top and bottom flange pair.
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            // The pattern's profile patterns, edge components and match are all in place before
            // this call. The next assignment replaces mBuildCopePattern with a new pattern.
            AddChamferedNotch( 0 );

            // Plain notch: no full-span faces are added, and the match uses the does-not-intersect
            // delegate, the inverse of the full-depth case above.
            mBuildCopePattern = new CopePattern( IDNotchChamferedWebFrontBot_T, CutTypeFlags.CornerNotchChamfered,
                                                 mProfilesT, mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWRTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth } );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddChamferedNotch( 0 );

            // Flange notches switch to the flange coping axis and put their full-span patterns on
            // both web faces instead of the flanges.
            mBuildCopePattern = new CopePattern( IDNotchChamferedBotFlangeTop_Full_T, CutTypeFlags.CornerNotchChamferedFullDepth, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear,  CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth} );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            // Only the two full-depth bottom-flange T patterns pass 0.5 to AddChamferedNotch;
            // every other call in this file passes 0.
            AddChamferedNotch( 0.5 );

            // Mirror of the previous block: the bottom-flange bottom cut-through is paired with
            // the top-flange top, and edge components come from the bottom-flange bottom set.
            mBuildCopePattern = new CopePattern( IDNotchChamferedBotFlangeBot_Full_T, CutTypeFlags.CornerNotchChamferedFullDepth,
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.WebRear,  CopeSpan.Full, true, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth} );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddChamferedNotch( 0.5 );


            // The "Only" patterns reuse the cut-through pairs and edge components of the
            // full-depth bottom-flange patterns above. They drop the web full-span faces, use the
            // plain cut type and the does-not-intersect delegate, and pass 0.
            mBuildCopePattern = new CopePattern( IDNotchChamferedBotFlangeOnlyTop_T, CutTypeFlags.CornerNotchChamfered, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth} );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddChamferedNotch( 0 );

            mBuildCopePattern = new CopePattern( IDNotchChamferedBotFlangeOnlyBot_T, CutTypeFlags.CornerNotchChamfered, 
                                                 mProfilesT, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth} );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeDoesNotIntersectsAnyFaceOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddChamferedNotch( 0 );


        }

        /// <summary>
        /// Registers four full-depth patterns for the M profiles, with no plain variants. Every
        /// pattern uses the intersects-both-faces delegate and passes 0 to AddChamferedNotch.
        /// </summary>
        private void Build_ChamferedNotch_M( )
        {
            mBuildCopePattern = new CopePattern( IDNotchChamferedBotFlangeTop_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, 
                                                 mProfilesM, mSidesLeftRight, mCopingAxisFlanges );
            // Each M pattern adds a single full-span face with the flag false, rather than the
            // pair with true used for T. The web front is used for the bottom-flange top notch and
            // the web rear for the bottom-flange bottom notch.
            mBuildCopePattern.AddProfilePattern(  new ProfilePattern( FaceType.WebFront, CopeSpan.Full, false, mEdgeLineVerticalDown) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedBFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedTFBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedBFTopComponents.Width, mNotchChamferedBFTopComponents.Depth} );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddChamferedNotch( 0 );

            mBuildCopePattern = new CopePattern( IDNotchChamferedBotFlangeBot_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, 
                                                 mProfilesM, mSidesLeftRight, mCopingAxisFlanges );
            mBuildCopePattern.AddProfilePattern(  new ProfilePattern( FaceType.WebRear, CopeSpan.Full, false,
                                                                      mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedBFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedTFTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedBFBotComponents.Width, mNotchChamferedBFBotComponents.Depth} );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.TopFlange, FaceType.BotFlange, 0} );
            AddChamferedNotch( 0 );

            // The web notches take the top flange as the full-span face for the top notch, and the
            // bottom flange for the bottom notch in the next block.
            mBuildCopePattern = new CopePattern( IDNotchChamferedWebFrontTop_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth, 
                                                 mProfilesM, mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern(  new ProfilePattern( FaceType.TopFlange, CopeSpan.Full, false,
                                                                      mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWFTopProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWRBotProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedWFTopComponents.Width, mNotchChamferedWFTopComponents.Depth } );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddChamferedNotch( 0 );

            // Same pairing as the T web-front bottom pattern, but here the cut type is full depth,
            // so one flange is added and the intersects-both-faces delegate is used.
            mBuildCopePattern = new CopePattern( IDNotchChamferedWebFrontBot_Full_M, CutTypeFlags.CornerNotchChamferedFullDepth,
                                                 mProfilesM, mSidesLeftRight, mCopingAxisWeb );
            mBuildCopePattern.AddProfilePattern( new ProfilePattern( FaceType.BotFlange, CopeSpan.Full, false, mEdgeLineVerticalDown ) );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWFBotProfileCutThrough );
            mBuildCopePattern.AddProfilePattern( mNotchChamferedWRTopProfileCutThrough );
            mBuildCopePattern.AddEdgeComponents( new [] { mNotchChamferedWFBotComponents.Width, mNotchChamferedWFBotComponents.Depth } );
            mBuildCopePattern.AddDelegateMatch( DelegateMatch_EdgeIntersectsBothFacesOfAnyInnerPlate,
                                                  new List<ValueType> {FaceType.WebFront, FaceType.WebRear, 0} );
            AddChamferedNotch( 0 );
        }

        private void BuildDeprecatedLibrary( )
        {
        }
    }
}
