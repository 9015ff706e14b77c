using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public delegate void DelegateVariableGet(CopeVariable variable);

    public delegate void DelegateVariableSet(CopeVariable variable);

    public delegate bool DelegateVariableBounds(CopeVariable variable, ref double min, ref double max);

    public delegate bool DelegateCopeMatch(Dictionary<FaceType, List<Edge2D>> extractedCopeEdges, CopePattern copePattern, Cope cope, CopeSide copeSide, List<ValueType> delegateParams);

    public delegate void DelegateResolveEditedFace(Cope cope, FaceType editedFaceType, CopeSide editedCopeSide);

    /// <summary>
    /// A cut of the cope library: which shapes and piece ends it applies to, the edge patterns of
    /// each face it cuts, the named edge components and variables that size it, and the
    /// delegates that read, write, bound and further test it.
    /// </summary>
    public class CopePattern
    {
        [Flags]
        public enum Flags
        {
            None = 0,

            /// <summary>The cut is shown but its variables cannot be edited.</summary>
            ReadOnly = 1
        }

        private readonly DSTVShapeType mProfiles;
        private readonly CopeSide mSides;
        private readonly Flags mFlags;
        private readonly List<KeyValuePair<DelegateCopeMatch, List<ValueType>>> mDelegateMatches = new List<KeyValuePair<DelegateCopeMatch, List<ValueType>>>();

        public CopePattern(string id, CutTypeFlags cutType, DSTVShapeType profiles, CopeSide sides, List<FaceType> copingAxes, Flags flags = Flags.None)
        {
            ID = id;
            CutType = cutType;
            mProfiles = profiles;
            mSides = sides;
            CopingAxes = new List<FaceType>(copingAxes);
            mFlags = flags;
        }

        public CopePattern(string id, CutTypeFlags cutType, DSTVShapeType profiles, CopeSide sides, FaceType copingAxis, Flags flags = Flags.None)
            : this(id, cutType, profiles, sides, new List<FaceType> { copingAxis }, flags)
        {
        }

        public string ID { get; }

        /// <summary>The pattern's name as shown to the user; its ID.</summary>
        public string DisplayName
        {
            get { return ID; }
        }

        public CutTypeFlags CutType { get; }

        /// <summary>The faces the cut is measured on, the main one first.</summary>
        public List<FaceType> CopingAxes { get; }

        public Dictionary<FaceType, ProfilePattern> ProfilePatterns { get; } = new Dictionary<FaceType, ProfilePattern>();

        /// <summary>Edge component names and their expressions, such as "notchWidth" and "bf1.x".</summary>
        public Dictionary<string, string> EdgeComponentExpressions { get; } = new Dictionary<string, string>();

        public Dictionary<string, CopeVariablePattern> VariablePatterns { get; } = new Dictionary<string, CopeVariablePattern>();

        public List<DelegateVariableGet> DelegateVariableGetters { get; } = new List<DelegateVariableGet>();

        public List<DelegateVariableSet> DelegateVariableSetters { get; } = new List<DelegateVariableSet>();

        public DelegateVariableBounds DelegateVariableBounds { get; private set; }

        public DelegateResolveEditedFace DelegateResolveEditedFace { get; private set; }

        public bool HasFlag(Flags flag)
        {
            return (mFlags & flag) == flag;
        }

        public void AddProfilePattern(ProfilePattern profilePattern)
        {
            ProfilePatterns[profilePattern.FaceType] = profilePattern;
        }

        public ProfilePattern ProfilePattern(FaceType faceType)
        {
            ProfilePattern pattern;
            return ProfilePatterns.TryGetValue(faceType, out pattern) ? pattern : null;
        }

        /// <summary>
        /// Adds edge components, each given as "name=expression". An expression without a name is
        /// refused.
        /// </summary>
        public void AddEdgeComponents(params string[] namedExpressions)
        {
            foreach (string namedExpression in namedExpressions)
            {
                int equals = namedExpression.IndexOf('=');
                if (equals <= 0)
                {
                    throw new ArgumentException("CopePattern::AddEdgeComponents - expected name=expression: " + namedExpression);
                }

                EdgeComponentExpressions[namedExpression.Substring(0, equals).Trim()] = namedExpression.Substring(equals + 1).Trim();
            }
        }

        public void MapVariable(string name, double defaultValue, string component)
        {
            MapVariable(name, defaultValue, new[] { component }, null);
        }

        public void MapVariable(string name, double defaultValue, string component, int diagramIndex, bool hidden = false)
        {
            MapVariable(name, defaultValue, new[] { component }, diagramIndex, hidden);
        }

        public void MapVariable(string name, double defaultValue, string[] diagramComponents, int diagramIndex, bool hidden = false)
        {
            VariablePatterns[name] = new CopeVariablePattern(name, defaultValue, diagramComponents, null, this, diagramIndex, hidden);
        }

        /// <summary>
        /// Maps a variable to the edge components it sets and the components whose edges bound its
        /// dimension label, drawn on the given diagram.
        /// </summary>
        public void MapVariable(string name, double defaultValue, string[] diagramComponents, string[] boundsComponents, int diagramIndex, bool hidden)
        {
            VariablePatterns[name] = new CopeVariablePattern(name, defaultValue, diagramComponents, boundsComponents, this, diagramIndex, hidden);
        }

        /// <summary>
        /// Maps a variable to the edge components it sets (the diagram components, drawn as its
        /// dimension) and, optionally, the components whose edges bound its dimension label.
        /// </summary>
        public void MapVariable(string name, double defaultValue, string[] diagramComponents, string[] boundsComponents = null)
        {
            VariablePatterns[name] = new CopeVariablePattern(name, defaultValue, diagramComponents, boundsComponents, this, 0, false);
        }

        /// <summary>Adds the delegates that read the variables from the edges and write them back; either may be null.</summary>
        public void AddDelegateGetAndSet(DelegateVariableGet getter, DelegateVariableSet setter)
        {
            if (getter != null)
            {
                DelegateVariableGetters.Add(getter);
            }

            if (setter != null)
            {
                DelegateVariableSetters.Add(setter);
            }
        }

        public void AddDelegateVariableBounds(DelegateVariableBounds bounds)
        {
            DelegateVariableBounds = bounds;
        }

        public void AddDelegateDelegateResolveEditedFace(DelegateResolveEditedFace resolve)
        {
            DelegateResolveEditedFace = resolve;
        }

        /// <summary>Adds a further test a matched cut must pass, with the parameters passed to it.</summary>
        public void AddDelegateMatch(DelegateCopeMatch match, List<ValueType> delegateParams = null)
        {
            mDelegateMatches.Add(new KeyValuePair<DelegateCopeMatch, List<ValueType>>(match, delegateParams ?? new List<ValueType>()));
        }

        public bool SupportsCopeSide(CopeSide copeSide)
        {
            return (mSides & copeSide) != 0;
        }

        public bool SupportsShapeType(ShapeType shapeType)
        {
            DSTVShapeType dstvShape;
            return Cope.ShapeTypeToDSTV.TryGetValue(shapeType, out dstvShape) && (mProfiles & dstvShape) != 0;
        }

        public bool ImplementsFace(FaceType faceType)
        {
            return ProfilePatterns.ContainsKey(faceType);
        }

        /// <summary>True when the pattern cuts the face over the span; includeFullSpan lets a full span count for any span.</summary>
        public bool ImplementsFaceAndSpan(FaceType faceType, CopeSpan span, bool includeFullSpan = false)
        {
            ProfilePattern pattern;
            return ProfilePatterns.TryGetValue(faceType, out pattern) && (pattern.Span == span || (includeFullSpan && pattern.Span == CopeSpan.Full));
        }

        public bool IsAllMidSpans()
        {
            return ProfilePatterns.Count > 0 && ProfilePatterns.Values.All(p => p.Span == CopeSpan.Mid);
        }

        public bool IsUnknownCutPattern()
        {
            return CutType == CutTypeFlags.Unknown;
        }

        public bool IsNoneCutPattern()
        {
            return CutType == CutTypeFlags.None;
        }

        public bool IsMitreCutPattern()
        {
            return CutType == CutTypeFlags.Mitre || CutType == CutTypeFlags.MitreWithBevels;
        }

        public bool IsHangingVShapePattern()
        {
            return CutType == CutTypeFlags.HangingVShape;
        }

        public bool IsNotchChamferedPattern()
        {
            return CutType == CutTypeFlags.CornerNotchChamfered || CutType == CutTypeFlags.CornerNotchChamferedFullDepth;
        }

        public bool IsNotchSquarePattern()
        {
            switch (CutType)
            {
                case CutTypeFlags.CornerNotchSquare:
                case CutTypeFlags.CornerNotchSquareFullDepth:
                case CutTypeFlags.CornerNotchSquarePartialDepth:
                case CutTypeFlags.CentreNotchSquare:
                case CutTypeFlags.CentreNotchSquareFullDepth:
                case CutTypeFlags.CentreNotchSquarePartialDepth:
                case CutTypeFlags.MiddleNotchSquare:
                case CutTypeFlags.MiddleNotchSquareRathole:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Two cuts conflict when they cut a common face over overlapping spans: the same span, or
        /// a full span against a top or bottom one. Mid spans never conflict; mid cuts are laid in
        /// sequence along the piece.
        /// </summary>
        public bool ConflictsWith(CopePattern other)
        {
            foreach (KeyValuePair<FaceType, ProfilePattern> pair in ProfilePatterns)
            {
                ProfilePattern otherPattern;
                if (!other.ProfilePatterns.TryGetValue(pair.Key, out otherPattern))
                {
                    continue;
                }

                CopeSpan a = pair.Value.Span;
                CopeSpan b = otherPattern.Span;
                if (a == CopeSpan.Mid || b == CopeSpan.Mid)
                {
                    continue;
                }

                if (a == b || a == CopeSpan.Full || b == CopeSpan.Full)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches every face of the pattern against that face's edges, from the face's start
        /// index (bottom spans from the end of the list). All faces must match and every delegate
        /// test pass; then the optional edges the pattern had to supply are inserted into the edge
        /// lists and the matched parameters are added to the cope. False leaves everything as it
        /// was.
        /// </summary>
        public bool MatchAndAddMissingOptionalEdges(Dictionary<FaceType, int> startIndices, Dictionary<FaceType, List<Edge2D>> edgesPerFace, Dictionary<FaceType, List<Edge2D>> faceToContourEdges, Dictionary<FaceType, List<Edge2D>> faceToContourEdgesBU, Cope cope, CopeSide copeSide)
        {
            if (ProfilePatterns.Count == 0)
            {
                return false;
            }

            CopeParameters buildParams = new CopeParameters(cope, this, copeSide, Vector2.Zero, null, -1);
            Dictionary<FaceType, ProfileParameters> matchedParams = new Dictionary<FaceType, ProfileParameters>();
            Dictionary<FaceType, Dictionary<int, Edge2D>> missingEdges = new Dictionary<FaceType, Dictionary<int, Edge2D>>();
            Dictionary<FaceType, List<Edge2D>> extractedEdges = new Dictionary<FaceType, List<Edge2D>>();

            foreach (KeyValuePair<FaceType, ProfilePattern> pair in ProfilePatterns)
            {
                FaceType face = pair.Key;
                List<Edge2D> faceEdges;
                if (!faceToContourEdges.TryGetValue(face, out faceEdges) || faceEdges.Count == 0)
                {
                    return false;
                }

                int start;
                startIndices.TryGetValue(face, out start);
                if (start > faceEdges.Count)
                {
                    return false;
                }

                List<Edge2D> candidates = pair.Value.Span == CopeSpan.Bot ? faceEdges.Take(faceEdges.Count - start).ToList() : faceEdges.Skip(start).ToList();
                if (candidates.Count == 0)
                {
                    return false;
                }

                Dictionary<int, Edge2D> missing;
                List<Edge2D> matched;
                ProfileParameters parameters = pair.Value.Match(Cope.CopeSideToProfileSide(face, copeSide), candidates, buildParams, out missing, out matched);
                if (parameters == null)
                {
                    return false;
                }

                matchedParams[face] = parameters;
                missingEdges[face] = missing;

                List<Edge2D> extracted = new List<Edge2D>(matched);
                if (pair.Value.Span == CopeSpan.Bot)
                {
                    extracted.Reverse();
                }

                int offset = pair.Value.Span == CopeSpan.Bot ? Math.Max(0, candidates.Count - matched.Count) : 0;
                foreach (KeyValuePair<int, Edge2D> optional in missing.OrderBy(m => m.Key))
                {
                    extracted.Insert(Math.Max(0, Math.Min(extracted.Count, optional.Key - offset)), optional.Value);
                }

                extractedEdges[face] = extracted;
            }

            foreach (KeyValuePair<DelegateCopeMatch, List<ValueType>> match in mDelegateMatches)
            {
                if (match.Key != null && !match.Key(extractedEdges, this, cope, copeSide, match.Value))
                {
                    return false;
                }
            }

            foreach (KeyValuePair<FaceType, ProfileParameters> pair in matchedParams)
            {
                buildParams.ProfileParameters[pair.Key] = pair.Value;
                int start;
                startIndices.TryGetValue(pair.Key, out start);
                int insertBase = ProfilePatterns[pair.Key].Span == CopeSpan.Bot ? 0 : start;
                foreach (KeyValuePair<int, Edge2D> optional in missingEdges[pair.Key].OrderBy(m => m.Key))
                {
                    InsertEdge(edgesPerFace, pair.Key, insertBase + optional.Key, optional.Value);
                    if (!ReferenceEquals(faceToContourEdges[pair.Key], edgesPerFace.ContainsKey(pair.Key) ? edgesPerFace[pair.Key] : null))
                    {
                        InsertEdge(faceToContourEdges, pair.Key, insertBase + optional.Key, optional.Value);
                    }
                }
            }

            cope.AddMatchedParameters(buildParams, startIndices, edgesPerFace, false);
            return true;
        }

        private static void InsertEdge(Dictionary<FaceType, List<Edge2D>> edges, FaceType face, int index, Edge2D edge)
        {
            List<Edge2D> list;
            if (edges.TryGetValue(face, out list))
            {
                list.Insert(Math.Max(0, Math.Min(list.Count, index)), edge);
            }
        }

        public override string ToString()
        {
            return ID;
        }
    }

    /// <summary>
    /// A named variable of a cope pattern: its default value, the edge components it sets (its
    /// diagram components) and the ones bounding its dimension label.
    /// </summary>
    public class CopeVariablePattern
    {
        public CopeVariablePattern(string name, double defaultValue, string[] diagramComponents, string[] boundsComponents, CopePattern copePattern, int diagramIndex, bool hidden)
        {
            Name = name;
            DefaultValue = defaultValue;
            DiagramComponents = diagramComponents;
            BoundsComponents = boundsComponents;
            CopePattern = copePattern;
            DiagramIndex = diagramIndex;
            Hidden = hidden;
        }

        public string Name { get; }

        public double DefaultValue { get; }

        public string[] DiagramComponents { get; }

        public string[] BoundsComponents { get; }

        public CopePattern CopePattern { get; }

        /// <summary>Which of the pattern's diagrams the variable's dimension is drawn on.</summary>
        public int DiagramIndex { get; }

        /// <summary>True for a variable that is set by the pattern and not shown for editing.</summary>
        public bool Hidden { get; }
    }
}
