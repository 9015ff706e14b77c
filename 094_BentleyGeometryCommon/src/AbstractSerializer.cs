using System;
using Bentley.Collections;
using Bentley.GeometryNET;

namespace Bentley.Geometry.Common
{
    /// <summary>
    ///   This class is a very thin layer that extends the AbstractHandler class to add
    ///   serialization specific behavior. It only overrides the methods needed to
    ///   implement automatic serialization of Common.Geometry instances.
    /// </summary>
    public abstract class AbstractSerializer : AbstractHandler<bool, IExtendedParameters, String>
    {
        #region abstract methods that need to be implemented by subclasses

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize LoopType instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(LoopType value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize DPoint2d instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(DPoint2d value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize DVector2d instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(DVector2d value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize DVector3d instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(DVector3d value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize DTransform3d instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(DTransform3d value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize Angle instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(Angle value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize String instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(String value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize double instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(double value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize int instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(int value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize bool instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(bool value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize DPoint3d instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(DPoint3d value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize IPlacement instances.
        /// </summary>
        /// <param name="value">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(IPlacement value, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the SerializeMember method
        ///   in order to serialize IGeometry instances.
        /// </summary>
        /// <param name="g">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        protected abstract void SerializeMember(IGeometry g, IExtendedParameters xparams, String memberName);

        /// <summary>
        ///   Subclasses must implement this version of the StartEnumeration method
        ///   in order to serialize IEnumerable instances.
        /// </summary>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        /// <param name="xparams">optional user provided context</param>
        protected abstract void StartEnumeration(String memberName, IExtendedParameters xparams);

        /// <summary>
        ///   Subclasses must implement this version of the EndEnumeration method
        ///   in order to serialize IEnumerable instances.
        /// </summary>
        /// <param name="memberName">optional name of the member in the object. This name is only meant to be used for debugging, and should
        /// not be persisted by the serializer.  This parameter should be null when the memember is an enumeration of objects.</param>
        /// <param name="xparams">optional user provided context</param>
        protected abstract void EndEnumeration(String memberName, IExtendedParameters xparams);

        /// <summary>
        ///   Subclasses must implement this version of the StartObject method in
        ///   order to serialize instances of IGeometry.
        /// </summary>
        /// <param name="g">the value to be serialized</param>
        /// <param name="xparams">optional user provided context</param>
        /// <param name="name">the name of the concrete type of g</param>
        /// <returns>true if this object has not already been serialized.</returns>
        protected abstract bool StartObject(IGeometry g, IExtendedParameters xparams, String name);

        /// <summary>
        ///   Subclasses must implement this version of the EndObject method in
        ///   order to serialize instances of IGeometry.
        /// </summary>
        /// <param name="g">the value to be serialized</param>
        /// <param name="xparams">optional user provided context.</param>
        /// <param name="name">the name of the concrete type of g</param>
        protected abstract void EndObject(IGeometry g, IExtendedParameters xparams, String name);

        #endregion

        #region overriden methods from AbstractHandler

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IPointChain g, IExtendedParameters xparams, String nameInContext)
        {
            // StartObject decides whether the body runs at all. When it returns false (the object
            // was already written), nothing else is emitted for this instance, not even EndObject,
            // so every StartObject that returns true is matched by exactly one EndObject and a
            // false result leaves no open object behind. The same guard pattern is used by every
            // Handle method in this class.
            if (StartObject(g, xparams, "PointChain"))
            {
                // The enumeration is opened before the element loop and closed after it regardless
                // of how many points the chain holds, so a chain with zero points still produces
                // an empty "Point" enumeration rather than no enumeration at all.
                StartEnumeration("Point", xparams);

                if (null != g)
                {
                    foreach (ISinglePoint curEle in g.Points())
                    {

                        // Elements inside an enumeration are passed with a null member name, as
                        // the SerializeMember contract requires for enumerated objects. Each point
                        // goes through the IGeometry overload, so the subclass may recurse into it
                        // as a separate object.
                        SerializeMember(curEle, xparams, null);
                    }
                }
                // EndEnumeration must receive the same name as the matching StartEnumeration and
                // must come before EndObject, so the enumeration nests inside the object.
                EndEnumeration("Point", xparams);
                EndObject(g, xparams, "PointChain");
            }
            // Every Handle method returns true whether or not anything was written, so callers
            // cannot use the result to tell a first write from a repeated one.
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISharedGroupInstance g, IExtendedParameters xparams, String nameInContext)
        {
            // Only the shared group's name and the placement transform are written here. The
            // group's own geometry is not written by this method; it is written where an
            // ISharedGroupDef is handled.
            if (StartObject(g, xparams, "SharedGroupInstance"))
            {
                String sharedGroupName = g.GetSharedGroupName();
                // The name is written before the transform. Subclasses and readers see members in
                // exactly this order, so reordering these calls changes the output layout.
                SerializeMember(sharedGroupName, xparams, "SharedGroupName");
                DTransform3d transform = g.GetTransform();
                SerializeMember(transform, xparams, "Transform");
                EndObject(g, xparams, "SharedGroupInstance");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ITransformedGeometry g, IExtendedParameters xparams, String nameInContext)
        {
            // The transform is written before the inner geometry, so a format that applies the
            // transform while reading has it available before the nested object appears.
            if (StartObject(g, xparams, "TransformedGeometry"))
            {
                DTransform3d transform = g.GetTransform();
                SerializeMember(transform, xparams, "Transform");
                IGeometry innerGeometry = g.GetGeometry();
                // The inner geometry goes through the IGeometry overload with the member name
                // "Geometry". It is written as a nested object whose own StartObject/EndObject
                // pair falls between this object's pair.
                SerializeMember(innerGeometry, xparams, "Geometry");
                EndObject(g, xparams, "TransformedGeometry");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICoordinate g, IExtendedParameters xparams, String nameInContext)
        {
            // The coordinate is fetched through an out parameter and written as a single DPoint3d
            // under the member name "xyz", the same name used for points inside point enumerations
            // elsewhere in this class.
            if (StartObject(g, xparams, "Coordinate"))
            {
                DPoint3d xyz;
                g.GetCoordinate(out xyz);
                SerializeMember(xyz, xparams, "xyz");
                EndObject(g, xparams, "Coordinate");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISingleLineText g, IExtendedParameters xparams, String nameInContext)
        {
            if (StartObject(g, xparams, "SingleLineText"))
            {
                IPlacement placement;
                String textString;
                String fontName;
                Double charactersizeX;
                Double charactersizeY;
                int justification;
                // All six text values come from one getter call before anything is written, so the
                // members are written from a single consistent read of the text object.
                g.GetSingleLineText(out placement, out textString, out fontName, out charactersizeX, out charactersizeY, out justification);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(textString, xparams, "textString");
                SerializeMember(fontName, xparams, "fontName");
                // The member names "characterXSize" and "characterYSize" differ from the local
                // variable names. The strings passed here, not the locals, are what reach the
                // subclass.
                SerializeMember(charactersizeX, xparams, "characterXSize");
                SerializeMember(charactersizeY, xparams, "characterYSize");
                // Justification is passed through as a raw int; this class attaches no meaning to
                // its values.
                SerializeMember(justification, xparams, "justification");
                EndObject(g, xparams, "SingleLineText");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICurveReference g, IExtendedParameters xparams, String nameInContext)
        {
            // The Reversed flag is written before the parent curve. A repeated parent curve that
            // StartObject rejects is still referenced here, but its body is written only once.
            if (StartObject(g, xparams, "CurveReference"))
            {
                bool reversed = g.GetReversed();
                SerializeMember(reversed, xparams, "Reversed");
                ICurve parentCurve = g.GetParentCurve();
                // The parent curve is written through the IGeometry overload and so becomes a
                // nested object. Any curve kind that has its own Handle method can appear here.
                SerializeMember(parentCurve, xparams, "ParentCurve");
                EndObject(g, xparams, "CurveReference");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICurveChain g, IExtendedParameters xparams, String nameInContext)
        {
            // This has the same shape as the point chain: a single "Curve" enumeration whose
            // elements are primitive curves, each written as a nested object with a null member
            // name.
            if (StartObject(g, xparams, "CurveChain"))
            {
                StartEnumeration("Curve", xparams);

                if (null != g)
                {
                    foreach (IPrimitiveCurve curEle in g.Curves())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Curve", xparams);
                EndObject(g, xparams, "CurveChain");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IBsplineCurve g, IExtendedParameters xparams, String nameInContext)
        {
            // Order and Closed are written before the three enumerations, so the scalar members
            // always precede the control point, weight and knot lists in the output.
            if (StartObject(g, xparams, "BsplineCurve"))
            {

                int order = g.GetOrder();
                SerializeMember(order, xparams, "Order");
                bool closed = g.GetClosed();
                SerializeMember(closed, xparams, "Closed");
                // The three lists are written as separate enumerations in a fixed sequence:
                // control points, then weights, then knots. Each one is opened and closed even
                // when its source is empty, so a curve with no weights still produces an empty
                // "Weight" enumeration.
                StartEnumeration("ControlPoint", xparams);

                if (null != g)
                {
                    foreach (DPoint3d curEle in g.ControlPoints())
                    {

                        // Control points are value types written with the member name "xyz" rather
                        // than null. Only enumerated objects get a null name; enumerated values
                        // are named.
                        SerializeMember(curEle, xparams, "xyz");
                    }
                }
                EndEnumeration("ControlPoint", xparams);
                StartEnumeration("Weight", xparams);


                if (null != g)
                {
                    foreach (double curEle in g.Weights())
                    {
                        // The explicit conversion turns the enumerated double into a Double local;
                        // the value written is unchanged.
                        Double Weight = (double)curEle;
                        // Each weight is written as a separate double member named "Weight". This
                        // class does not check that the number of weights matches the number of
                        // control points.
                        SerializeMember(Weight, xparams, "Weight");
                    }
                }
                EndEnumeration("Weight", xparams);
                StartEnumeration("Knot", xparams);


                if (null != g)
                {
                    foreach (double curEle in g.Knots())
                    {
                        Double Knot = (double)curEle;
                        // Knots are written in the order the curve enumerates them; this class
                        // neither sorts nor validates them.
                        SerializeMember(Knot, xparams, "Knot");
                    }
                }
                EndEnumeration("Knot", xparams);
                EndObject(g, xparams, "BsplineCurve");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICircularArc g, IExtendedParameters xparams, String nameInContext)
        {
            // Placement, radius, start angle and sweep angle are written in that order, the same
            // order the getter returns them in.
            if (StartObject(g, xparams, "CircularArc"))
            {
                IPlacement placement;
                Double radius;
                Angle startAngle;
                Angle sweepAngle;
                // The getter supplies all four values before any member is written.
                g.GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(radius, xparams, "radius");
                // Both angles go through the Angle overload, so the subclass decides how angle
                // units are stored.
                SerializeMember(startAngle, xparams, "startAngle");
                SerializeMember(sweepAngle, xparams, "sweepAngle");
                EndObject(g, xparams, "CircularArc");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISpiral g, IExtendedParameters xparams, String nameInContext)
        {
            // The spiral writes its type string, start point, bearing and curvature, then the same
            // three end values, and finally a nested geometry. Changing this order changes the
            // written layout.
            if (StartObject(g, xparams, "Spiral"))
            {

                String spiralType = g.GetSpiralType();
                SerializeMember(spiralType, xparams, "SpiralType");
                DPoint3d startPoint = g.GetStartPoint();
                SerializeMember(startPoint, xparams, "StartPoint");
                Angle startBearing = g.GetStartBearing();
                SerializeMember(startBearing, xparams, "StartBearing");
                double startCurvature = g.GetStartCurvature();
                SerializeMember(startCurvature, xparams, "StartCurvature");
                DPoint3d endPoint = g.GetEndPoint();
                SerializeMember(endPoint, xparams, "EndPoint");
                Angle endBearing = g.GetEndBearing();
                SerializeMember(endBearing, xparams, "EndBearing");
                double endCurvature = g.GetEndCurvature();
                SerializeMember(endCurvature, xparams, "EndCurvature");
                IGeometry geometry = g.GetGeometry();
                // The nested geometry is written last, after all scalar members, through the
                // IGeometry overload.
                SerializeMember(geometry, xparams, "Geometry");
                EndObject(g, xparams, "Spiral");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ITransitionSpiral g, IExtendedParameters xparams, String nameInContext)
        {
            // The transition spiral differs from the plain spiral: it writes a placement instead
            // of start and end points, radii instead of curvatures, and two active fractions
            // before the nested geometry.
            if (StartObject(g, xparams, "TransitionSpiral"))
            {

                String spiralType = g.GetSpiralType();
                SerializeMember(spiralType, xparams, "SpiralType");
                IPlacement placement = g.GetPlacement();
                SerializeMember(placement, xparams, "Placement");
                Angle startBearing = g.GetStartBearing();
                SerializeMember(startBearing, xparams, "StartBearing");
                double startRadius = g.GetStartRadius();
                SerializeMember(startRadius, xparams, "StartRadius");
                Angle endBearing = g.GetEndBearing();
                SerializeMember(endBearing, xparams, "EndBearing");
                double endRadius = g.GetEndRadius();
                SerializeMember(endRadius, xparams, "EndRadius");
                double activeStartFraction = g.GetActiveStartFraction();
                // The active start and end fractions are written unchanged as doubles; this class
                // does not enforce any range on them.
                SerializeMember(activeStartFraction, xparams, "ActiveStartFraction");
                double activeEndFraction = g.GetActiveEndFraction();
                SerializeMember(activeEndFraction, xparams, "ActiveEndFraction");
                IGeometry geometry = g.GetGeometry();
                // As with the plain spiral, the nested geometry comes last.
                SerializeMember(geometry, xparams, "Geometry");
                EndObject(g, xparams, "TransitionSpiral");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IPrimitiveCurveReference g, IExtendedParameters xparams, String nameInContext)
        {
            // This mirrors the curve reference handler, but the parent is an IPrimitiveCurve. The
            // member names "Reversed" and "ParentCurve" are the same in both handlers.
            if (StartObject(g, xparams, "PrimitiveCurveReference"))
            {
                bool reversed = g.GetReversed();
                SerializeMember(reversed, xparams, "Reversed");
                IPrimitiveCurve parentCurve = g.GetParentCurve();
                SerializeMember(parentCurve, xparams, "ParentCurve");
                EndObject(g, xparams, "PrimitiveCurveReference");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IEllipticArc g, IExtendedParameters xparams, String nameInContext)
        {
            // Same layout as the circular arc, except that two radii, radiusA and radiusB, replace
            // the single radius and are written in that order between the placement and the
            // angles.
            if (StartObject(g, xparams, "EllipticArc"))
            {
                IPlacement placement;
                Double radiusA;
                Double radiusB;
                Angle startAngle;
                Angle sweepAngle;
                // All five values come from one getter call before any member is written.
                g.GetEllipticArc(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(radiusA, xparams, "radiusA");
                SerializeMember(radiusB, xparams, "radiusB");
                SerializeMember(startAngle, xparams, "startAngle");
                SerializeMember(sweepAngle, xparams, "sweepAngle");
                EndObject(g, xparams, "EllipticArc");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ILineSegment g, IExtendedParameters xparams, String nameInContext)
        {
            // Two points are written under the member names "startPoint" and "endPoint". The local
            // variable's capitalization does not affect the member name passed to the subclass.
            if (StartObject(g, xparams, "LineSegment"))
            {
                DPoint3d StartPoint;
                DPoint3d endPoint;
                g.GetLineSegment(out StartPoint, out endPoint);
                SerializeMember(StartPoint, xparams, "startPoint");
                SerializeMember(endPoint, xparams, "endPoint");
                EndObject(g, xparams, "LineSegment");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ILineString g, IExtendedParameters xparams, String nameInContext)
        {
            // The points are written as a single "Point" enumeration of DPoint3d values named
            // "xyz". The polygon handler uses the same structure, so the two differ only in the
            // object name passed to StartObject and EndObject.
            if (StartObject(g, xparams, "LineString"))
            {

                StartEnumeration("Point", xparams);


                if (null != g)
                {
                    foreach (DPoint3d curEle in g.Points())
                    {

                        SerializeMember(curEle, xparams, "xyz");
                    }
                }
                EndEnumeration("Point", xparams);
                EndObject(g, xparams, "LineString");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IInterpolatingCurve g, IExtendedParameters xparams, String nameInContext)
        {
            // The four scalar and vector members are written before the point and knot
            // enumerations: end condition code, knot code, start vector, end vector.
            if (StartObject(g, xparams, "InterpolatingCurve"))
            {

                int endConditionCode = g.GetEndConditionCode();
                // The end condition code and knot code are raw ints; this class attaches no
                // meaning to their values.
                SerializeMember(endConditionCode, xparams, "EndConditionCode");
                int knotCode = g.GetKnotCode();
                SerializeMember(knotCode, xparams, "KnotCode");
                DVector3d startVector = g.GetStartVector();
                SerializeMember(startVector, xparams, "StartVector");
                DVector3d endVector = g.GetEndVector();
                SerializeMember(endVector, xparams, "EndVector");
                StartEnumeration("Point", xparams);


                if (null != g)
                {
                    foreach (DPoint3d curEle in g.Points())
                    {

                        SerializeMember(curEle, xparams, "xyz");
                    }
                }
                EndEnumeration("Point", xparams);
                // The interpolating curve's knots are written after its points, as a separate
                // enumeration.
                StartEnumeration("Knot", xparams);


                if (null != g)
                {
                    foreach (double curEle in g.Knots())
                    {
                        Double Knot = (double)curEle;
                        // Knots here are written with the member name "knot", while the B-spline
                        // handlers use "Knot". The member name is passed to the subclass exactly
                        // as given.
                        SerializeMember(Knot, xparams, "knot");
                    }
                }
                EndEnumeration("Knot", xparams);
                EndObject(g, xparams, "InterpolatingCurve");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IAdjacentSurfacePatches g, IExtendedParameters xparams, String nameInContext)
        {
            // Each patch is written as a nested object with a null member name, inside a "Patch"
            // enumeration.
            if (StartObject(g, xparams, "AdjacentSurfacePatches"))
            {

                StartEnumeration("Patch", xparams);

                if (null != g)
                {
                    // The enumeration method is named Patchs, and the elements are typed as
                    // ISurfacePatch.
                    foreach (ISurfacePatch curEle in g.Patchs())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Patch", xparams);
                EndObject(g, xparams, "AdjacentSurfacePatches");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IParametricSurfacePatch g, IExtendedParameters xparams, String nameInContext)
        {
            // The loop type is written first through the LoopType overload, then the surface as a
            // nested object, then the bounding curve chains as an enumeration.
            if (StartObject(g, xparams, "ParametricSurfacePatch"))
            {

                LoopType loopType = g.GetLoopType();
                SerializeMember(loopType, xparams, "LoopType");
                IParametricSurface surface = g.GetSurface();
                SerializeMember(surface, xparams, "Surface");
                StartEnumeration("CurveChain", xparams);


                if (null != g)
                {
                    foreach (ICurveChain curEle in g.CurveChains())
                    {

                        // Each curve chain is handed to the IGeometry overload, so it can lead
                        // back into the curve chain handler and write a nested "CurveChain" object
                        // inside this enumeration.
                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("CurveChain", xparams);
                EndObject(g, xparams, "ParametricSurfacePatch");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IPolygon g, IExtendedParameters xparams, String nameInContext)
        {
            // The points are written as a single "Point" enumeration of "xyz" values, with the
            // same structure as the line string handler.
            if (StartObject(g, xparams, "Polygon"))
            {

                StartEnumeration("Point", xparams);


                if (null != g)
                {
                    foreach (DPoint3d curEle in g.Points())
                    {

                        SerializeMember(curEle, xparams, "xyz");
                    }
                }
                EndEnumeration("Point", xparams);
                EndObject(g, xparams, "Polygon");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICircularDisk g, IExtendedParameters xparams, String nameInContext)
        {
            // Only the placement and one radius are written; the elliptic disk adds a second
            // radius.
            if (StartObject(g, xparams, "CircularDisk"))
            {
                IPlacement placement;
                Double radius;
                g.GetCircularDisk(out placement, out radius);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(radius, xparams, "radius");
                EndObject(g, xparams, "CircularDisk");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IEllipticDisk g, IExtendedParameters xparams, String nameInContext)
        {
            // The two radii are written in A then B order after the placement.
            if (StartObject(g, xparams, "EllipticDisk"))
            {
                IPlacement placement;
                Double radiusA;
                Double radiusB;
                g.GetEllipticDisk(out placement, out radiusA, out radiusB);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(radiusA, xparams, "radiusA");
                SerializeMember(radiusB, xparams, "radiusB");
                EndObject(g, xparams, "EllipticDisk");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISurfaceBySweptCurve g, IExtendedParameters xparams, String nameInContext)
        {
            // The base curve is written before the rail curve. Both go through the IGeometry
            // overload as nested objects.
            if (StartObject(g, xparams, "SurfaceBySweptCurve"))
            {
                ICurve baseGeometry = g.GetBaseGeometry();
                SerializeMember(baseGeometry, xparams, "BaseGeometry");
                ICurve railCurve = g.GetRailCurve();
                SerializeMember(railCurve, xparams, "RailCurve");
                EndObject(g, xparams, "SurfaceBySweptCurve");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISurfacePatch g, IExtendedParameters xparams, String nameInContext)
        {
            // The exterior loop is a single named member written before the hole loop enumeration.
            // Each hole loop is a nested curve chain with a null member name.
            if (StartObject(g, xparams, "SurfacePatch"))
            {

                ICurveChain exteriorLoop = g.GetExteriorLoop();
                SerializeMember(exteriorLoop, xparams, "ExteriorLoop");
                // The "HoleLoop" enumeration is always opened and closed, so a patch with no holes
                // still produces an empty enumeration after its exterior loop.
                StartEnumeration("HoleLoop", xparams);

                if (null != g)
                {
                    foreach (ICurveChain curEle in g.HoleLoops())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("HoleLoop", xparams);
                EndObject(g, xparams, "SurfacePatch");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IBsplineSurface g, IExtendedParameters xparams, String nameInContext)
        {
            // Each direction's order, closed flag and control point count are written before any
            // list. The U members come first, then the V members, and the control point count for
            // each direction comes after that direction's closed flag.
            if (StartObject(g, xparams, "BsplineSurface"))
            {

                int orderU = g.GetOrderU();
                SerializeMember(orderU, xparams, "OrderU");
                bool closedU = g.GetClosedU();
                SerializeMember(closedU, xparams, "ClosedU");
                int numUcontrolpoint = g.GetNumUControlPoint();
                SerializeMember(numUcontrolpoint, xparams, "NumUControlPoint");
                int orderV = g.GetOrderV();
                SerializeMember(orderV, xparams, "OrderV");
                bool closedV = g.GetClosedV();
                SerializeMember(closedV, xparams, "ClosedV");
                int numVcontrolpoint = g.GetNumVControlPoint();
                SerializeMember(numVcontrolpoint, xparams, "NumVControlPoint");
                // After the six scalars come four enumerations in fixed order: control points,
                // weights, U knots, V knots. Each is opened and closed even when its source is
                // empty.
                StartEnumeration("ControlPoint", xparams);


                if (null != g)
                {
                    // Control points are written as one flat sequence. This class does not arrange
                    // them into U and V rows and does not check their number against the two
                    // counts written above.
                    foreach (DPoint3d curEle in g.ControlPoints())
                    {

                        SerializeMember(curEle, xparams, "xyz");
                    }
                }
                EndEnumeration("ControlPoint", xparams);
                StartEnumeration("Weight", xparams);


                if (null != g)
                {
                    foreach (double curEle in g.Weights())
                    {
                        Double Weight = (double)curEle;
                        SerializeMember(Weight, xparams, "Weight");
                    }
                }
                EndEnumeration("Weight", xparams);
                StartEnumeration("KnotU", xparams);


                if (null != g)
                {
                    // U knots and V knots are written as separate enumerations, with the U list
                    // written first.
                    foreach (double curEle in g.KnotUs())
                    {
                        Double KnotU = (double)curEle;
                        SerializeMember(KnotU, xparams, "KnotU");
                    }
                }
                EndEnumeration("KnotU", xparams);
                StartEnumeration("KnotV", xparams);


                if (null != g)
                {
                    foreach (double curEle in g.KnotVs())
                    {
                        Double KnotV = (double)curEle;
                        SerializeMember(KnotV, xparams, "KnotV");
                    }
                }
                EndEnumeration("KnotV", xparams);
                EndObject(g, xparams, "BsplineSurface");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IIndexedMesh g, IExtendedParameters xparams, String nameInContext)
        {
            // The mesh writes eight enumerations in fixed pairs: coordinates then their indices,
            // parameters then their indices, normals then their indices, colors then their
            // indices. Each list is opened and closed even when empty.
            if (StartObject(g, xparams, "IndexedMesh"))
            {

                StartEnumeration("Coord", xparams);


                if (null != g)
                {
                    foreach (DPoint3d curEle in g.Coords())
                    {

                        // Coordinate, parameter, normal and color values each carry their own
                        // member name, "xyz", "uv", "normal" or "color", while every index list
                        // uses the name "id" for its elements.
                        SerializeMember(curEle, xparams, "xyz");
                    }
                }
                EndEnumeration("Coord", xparams);
                StartEnumeration("CoordIndex", xparams);


                if (null != g)
                {
                    foreach (int curEle in g.CoordIndexs())
                    {

                        // Indices are written as plain ints, unchanged. This class does not check
                        // that they fall within the range of the matching value list.
                        SerializeMember(curEle, xparams, "id");
                    }
                }
                EndEnumeration("CoordIndex", xparams);
                StartEnumeration("Param", xparams);


                if (null != g)
                {
                    foreach (DPoint2d curEle in g.Params())
                    {

                        SerializeMember(curEle, xparams, "uv");
                    }
                }
                EndEnumeration("Param", xparams);
                StartEnumeration("ParamIndex", xparams);


                if (null != g)
                {
                    foreach (int curEle in g.ParamIndexs())
                    {

                        SerializeMember(curEle, xparams, "id");
                    }
                }
                EndEnumeration("ParamIndex", xparams);
                StartEnumeration("Normal", xparams);


                if (null != g)
                {
                    foreach (DVector3d curEle in g.Normals())
                    {

                        SerializeMember(curEle, xparams, "normal");
                    }
                }
                EndEnumeration("Normal", xparams);
                StartEnumeration("NormalIndex", xparams);


                if (null != g)
                {
                    foreach (int curEle in g.NormalIndexs())
                    {

                        SerializeMember(curEle, xparams, "id");
                    }
                }
                EndEnumeration("NormalIndex", xparams);
                StartEnumeration("Color", xparams);


                if (null != g)
                {
                    // Colors are read as DVector3d and written through the DVector3d overload, the
                    // same overload used for normals.
                    foreach (DVector3d curEle in g.Colors())
                    {

                        SerializeMember(curEle, xparams, "color");
                    }
                }
                EndEnumeration("Color", xparams);
                StartEnumeration("ColorIndex", xparams);


                if (null != g)
                {
                    foreach (int curEle in g.ColorIndexs())
                    {

                        SerializeMember(curEle, xparams, "id");
                    }
                }
                EndEnumeration("ColorIndex", xparams);
                EndObject(g, xparams, "IndexedMesh");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IBlock g, IExtendedParameters xparams, String nameInContext)
        {
            // The block's placement and two corners are written, then the solid flag under the
            // member name "bSolidFlag". The cone, cylinder, skewed cone and torus pipe handlers
            // use the same name for their flag.
            if (StartObject(g, xparams, "Block"))
            {
                IPlacement placement;
                DPoint3d cornerA;
                DPoint3d cornerB;
                bool solidFlag;
                // All four values come from one getter call before any member is written.
                g.GetBlock(out placement, out cornerA, out cornerB, out solidFlag);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(cornerA, xparams, "cornerA");
                SerializeMember(cornerB, xparams, "cornerB");
                SerializeMember(solidFlag, xparams, "bSolidFlag");
                EndObject(g, xparams, "Block");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICircularCone g, IExtendedParameters xparams, String nameInContext)
        {
            // The cone writes its height before its two radii, and the solid flag last.
            if (StartObject(g, xparams, "CircularCone"))
            {
                IPlacement placement;
                Double height;
                Double radiusA;
                Double radiusB;
                bool solidFlag;
                g.GetCircularCone(out placement, out height, out radiusA, out radiusB, out solidFlag);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(height, xparams, "height");
                SerializeMember(radiusA, xparams, "radiusA");
                SerializeMember(radiusB, xparams, "radiusB");
                SerializeMember(solidFlag, xparams, "bSolidFlag");
                EndObject(g, xparams, "CircularCone");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICircularCylinder g, IExtendedParameters xparams, String nameInContext)
        {
            // The cylinder writes its height before its radius, and the solid flag last.
            if (StartObject(g, xparams, "CircularCylinder"))
            {
                IPlacement placement;
                Double height;
                Double radius;
                bool solidFlag;
                g.GetCircularCylinder(out placement, out height, out radius, out solidFlag);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(height, xparams, "height");
                SerializeMember(radius, xparams, "radius");
                SerializeMember(solidFlag, xparams, "bSolidFlag");
                EndObject(g, xparams, "CircularCylinder");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISolidBySweptSurface g, IExtendedParameters xparams, String nameInContext)
        {
            // The base is typed as an ISurface here, unlike the swept curve's ICurve base. The
            // rail is still a curve and is written second.
            if (StartObject(g, xparams, "SolidBySweptSurface"))
            {
                ISurface baseGeometry = g.GetBaseGeometry();
                SerializeMember(baseGeometry, xparams, "BaseGeometry");
                ICurve railCurve = g.GetRailCurve();
                SerializeMember(railCurve, xparams, "RailCurve");
                EndObject(g, xparams, "SolidBySweptSurface");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISkewedCone g, IExtendedParameters xparams, String nameInContext)
        {
            // The value returned as center is written under the member name "centerB", between the
            // placement and the two radii.
            if (StartObject(g, xparams, "SkewedCone"))
            {
                IPlacement placement;
                DPoint3d center;
                Double radiusA;
                Double radiusB;
                bool solidFlag;
                g.GetSkewedCone(out placement, out center, out radiusA, out radiusB, out solidFlag);
                SerializeMember(placement, xparams, "placement");
                // The member name passed here is "centerB", not the local variable's name, and
                // that string is what the subclass receives.
                SerializeMember(center, xparams, "centerB");
                SerializeMember(radiusA, xparams, "radiusA");
                SerializeMember(radiusB, xparams, "radiusB");
                SerializeMember(solidFlag, xparams, "bSolidFlag");
                EndObject(g, xparams, "SkewedCone");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISphere g, IExtendedParameters xparams, String nameInContext)
        {
            // Only the placement and one radius are written.
            if (StartObject(g, xparams, "Sphere"))
            {
                IPlacement placement;
                Double radius;
                g.GetSphere(out placement, out radius);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(radius, xparams, "radius");
                EndObject(g, xparams, "Sphere");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ITorusPipe g, IExtendedParameters xparams, String nameInContext)
        {
            // The torus pipe writes its placement, two radii, two angles and the solid flag, in
            // that order, all from one getter call.
            if (StartObject(g, xparams, "TorusPipe"))
            {
                IPlacement placement;
                Double radiusA;
                Double radiusB;
                Angle startAngle;
                Angle sweepAngle;
                bool solidFlag;
                g.GetTorusPipe(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle, out solidFlag);
                SerializeMember(placement, xparams, "placement");
                SerializeMember(radiusA, xparams, "radiusA");
                SerializeMember(radiusB, xparams, "radiusB");
                SerializeMember(startAngle, xparams, "startAngle");
                SerializeMember(sweepAngle, xparams, "sweepAngle");
                SerializeMember(solidFlag, xparams, "bSolidFlag");
                EndObject(g, xparams, "TorusPipe");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IShelledSolid g, IExtendedParameters xparams, String nameInContext)
        {
            // The bounding surface is the only member written, and it is written as a nested
            // object.
            if (StartObject(g, xparams, "ShelledSolid"))
            {
                ISurface boundingSurface = g.GetBoundingSurface();
                SerializeMember(boundingSurface, xparams, "BoundingSurface");
                EndObject(g, xparams, "ShelledSolid");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISharedGroupDef g, IExtendedParameters xparams, String nameInContext)
        {
            // The definition's name is written before its geometry. A shared group instance refers
            // to the definition by the name written here and does not repeat the geometry itself.
            if (StartObject(g, xparams, "SharedGroupDef"))
            {
                String name = g.GetName();
                SerializeMember(name, xparams, "Name");
                IGeometry geometry = g.GetGeometry();
                SerializeMember(geometry, xparams, "Geometry");
                EndObject(g, xparams, "SharedGroupDef");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IGroup g, IExtendedParameters xparams, String nameInContext)
        {
            // Group members can be any IGeometry, so this enumeration may hold nested groups.
            // Nesting depth is limited only by the recursion through SerializeMember.
            if (StartObject(g, xparams, "Group"))
            {

                StartEnumeration("Member", xparams);

                if (null != g)
                {
                    foreach (IGeometry curEle in g.Members())
                    {

                        // Passing null as the member name follows the enumerated-object rule. An
                        // element that has already been written is handled by the subclass's
                        // StartObject, not here.
                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Member", xparams);
                EndObject(g, xparams, "Group");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ICurveGroup g, IExtendedParameters xparams, String nameInContext)
        {
            // The curve, point, surface and solid group handlers share this structure and differ
            // only in the object name, the enumeration name and the element type.
            if (StartObject(g, xparams, "CurveGroup"))
            {

                StartEnumeration("Curve", xparams);

                if (null != g)
                {
                    foreach (ICurve curEle in g.Curves())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Curve", xparams);
                EndObject(g, xparams, "CurveGroup");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IPointGroup g, IExtendedParameters xparams, String nameInContext)
        {
            if (StartObject(g, xparams, "PointGroup"))
            {

                StartEnumeration("Member", xparams);

                if (null != g)
                {
                    // Point group members are typed as IPoint and written through the IGeometry
                    // overload as nested objects.
                    foreach (IPoint curEle in g.Members())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Member", xparams);
                EndObject(g, xparams, "PointGroup");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISurfaceGroup g, IExtendedParameters xparams, String nameInContext)
        {
            if (StartObject(g, xparams, "SurfaceGroup"))
            {

                StartEnumeration("Surface", xparams);

                if (null != g)
                {
                    foreach (ISurface curEle in g.Surfaces())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Surface", xparams);
                EndObject(g, xparams, "SurfaceGroup");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(ISolidGroup g, IExtendedParameters xparams, String nameInContext)
        {
            if (StartObject(g, xparams, "SolidGroup"))
            {

                StartEnumeration("Solid", xparams);

                if (null != g)
                {
                    foreach (ISolid curEle in g.Solids())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Solid", xparams);
                EndObject(g, xparams, "SolidGroup");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IOperation g, IExtendedParameters xparams, String nameInContext)
        {
            // The operation's name is written before its member enumeration, so readers encounter
            // the name first. The members may be any geometry and are written as nested objects.
            if (StartObject(g, xparams, "Operation"))
            {
                String name = g.GetName();
                SerializeMember(name, xparams, "Name");
                StartEnumeration("Member", xparams);

                if (null != g)
                {
                    foreach (IGeometry curEle in g.Members())
                    {

                        SerializeMember(curEle, xparams, null);
                    }
                }
                EndEnumeration("Member", xparams);
                EndObject(g, xparams, "Operation");
            }
            return true;
        }

        /// <summary>
        ///   Handled the given object by serializing it. The serialization is done according
        ///   to the subclass' specific format.
        /// </summary>
        /// <param name="g">the object being Handled</param>
        /// <param name="xparams">allows the method caller to provide a context in which to dispatch.</param>
        /// <param name="nameInContext">A user provided context, typically used to provide a parent object's member name in the context.</param>
        /// <returns>true</returns>
        public override bool Handle(IVector g, IExtendedParameters xparams, String nameInContext)
        {
            // The vector writes an anchor point under "xyz" followed by a direction under
            // "vector". Both values come from one getter call before anything is written.
            if (StartObject(g, xparams, "Vector"))
            {
                DPoint3d xyz;
                DVector3d vector;
                g.GetVector(out xyz, out vector);
                SerializeMember(xyz, xparams, "xyz");
                SerializeMember(vector, xparams, "vector");
                EndObject(g, xparams, "Vector");
            }
            return true;
        }
        #endregion overriden methods from AbstractHandler

} // class AbstractSerializer
} // namespace Bentley.Geometry.Common
