using System.Collections.Specialized;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// Operators of EC expressions over an instance of "Crate" with an int "Count" (4), evaluated
    /// with options that hand errors back in the result instead of throwing.
    /// </summary>
    public class OperationsTests
    {
        readonly IECClass crateClass;
        readonly IECInstance crate;
        readonly ECContext context;
        readonly EvaluationOptions noThrow = new EvaluationOptions(null, false, true);

        public OperationsTests()
        {
            IECSchema schema = new ECSchema("OpTest", 1, 0, "ot");
            crateClass = new ECClass("Crate");
            schema.AddClass(crateClass);
            crateClass.Add(new ECProperty("Count", ECObjects.IntegerType));
            crate = crateClass.CreateInstance();
            crate["Count"].IntValue = 4;

            ECInstanceList list = new ECInstanceList(1);
            list.Add(crate);
            context = new ECContext(ECContext.Globals, list);
            StringCollection sets = new StringCollection();
            sets.Add(ECThisSymbolProvider.SymbolSet);
            new ECThisSymbolProvider().PublishSymbols(ref context, crate, sets);
        }

        [Fact]
        public void IntegerDivisionByZeroIsAnErrorResult()
        {
            Assert.True(new ECEvaluator(context, noThrow).EvaluateValueExpression("7 \\ 0").IsException);
        }

        [Fact]
        public void FailedCompoundAssignmentLeavesThePropertyUnchanged()
        {
            Assert.True(new ECEvaluator(context, noThrow).EvaluateAssignmentExpression("this.Count -= \"many\"").IsException);
            Assert.Equal(4, crate["Count"].IntValue);
        }

        [Fact]
        public void IntAndLongOperandsMeetAsLong()
        {
            Assert.Equal(3000000001L, new ECEvaluator(context).EvaluateValueExpression("1 + 3000000000").ExpressionValue);
        }

        [Fact]
        public void NumericStringOperandIsParsed()
        {
            Assert.Equal(3.0, new ECEvaluator(context).EvaluateValueExpression("\"1.5\" * 2").ExpressionValue);
        }

        [Fact]
        public void PropertyOfALaterInstanceIsFound()
        {
            IECClass labelClass = new ECClass("Label");
            crateClass.Schema.AddClass(labelClass);
            labelClass.Add(new ECProperty("Text", ECObjects.StringType));
            IECInstance label = labelClass.CreateInstance();
            label["Text"].StringValue = "fragile";
            ECInstanceList list = new ECInstanceList(2);
            list.Add(crate);
            list.Add(label);

            Assert.Equal("fragile", new ECEvaluator(new ECContext(ECContext.Globals, list), noThrow).EvaluateValueExpression("Text").StringValue);
        }
    }
}
