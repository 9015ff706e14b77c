using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using System;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Represents a query expression on the special ECDb ECKey key.
    /// </summary>
    public class ECKeyExpression : Expression
        {
        // Double dispatch to the evaluator's and visitor's own handler for this criterion.
        public override TResult AcceptEvaluator<TResult> (IWhereCriterionEvaluator<TResult> evaluator)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            return evaluator.EvaluateKeyExpression (this);
            }

        public override void AcceptVisitor (IWhereCriterionVisitor visitor)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (visitor, "visitor");
            visitor.VisitKeyExpression (this);
            }

        public static readonly string LHS_ECKey = "ECKey";

        /// <summary>
        /// Constructor for non-deserialization constructors.
        /// </summary>
        protected ECKeyExpression()
            {
            }
        
        /// <summary>
        /// Constructs a ECKeyExpression using a series of ECKey's.
        /// </summary>
        /// <param name="ecKeys">The instances to locate for review.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="ecKeys"/> is <see langword="null"/>.</exception>
        public ECKeyExpression(params ECKey[] ecKeys)
            : base(LHS_ECKey, ecKeys)
            {
            }

        /// <summary>
        /// Constructs a ECKeyExpression using a series of ECKey's by parsing strings.
        /// </summary>
        /// <param name="ecKeyStrings">Array of colon separated key strings; the first three components of each form the key.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="ecKeyStrings"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="ecKeyStrings"/> is an emtpy array.</exception>
        public ECKeyExpression(params string[] ecKeyStrings)
            {
            if (ecKeyStrings == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecKeyStrings"));
                }

            if (ecKeyStrings.Length == 0)
                {
                throw ThrowingPolicy.Apply(new ArgumentOutOfRangeException("ecKeyStrings", "Can not be an emtpy array"));
                }

            System.Collections.Generic.List<ECKey> keyList = new System.Collections.Generic.List<ECKey>();

            //Convert the key string list into native ECKeys
            foreach (string keyString in ecKeyStrings)
                {
                string[] components = keyString.Split(':');
                if (components.Length < 3)
                    {
                    throw ThrowingPolicy.Apply(new ArgumentException("ECKey string " + keyString + " incorrectly formatted", "ecKeyStrings"));
                    }
                int offset = components.GetLowerBound(0);
                keyList.Add(new ECKey(components[offset], components[offset + 1], components[offset + 2]));
                }

            base.LeftSide = LHS_ECKey;
            RightSide = keyList.ToArray();
            }

        /// <summary>
        /// Gets the contained set of serialization ECKeys.
        /// </summary>
        public ECKey[] ECKeySet
            {
            get { return RightSide as ECKey[]; }
            }
        public override string LeftSideStringECSql
            {
            get { return @"[ECInstanceId]"; }
            }
        }
    }
