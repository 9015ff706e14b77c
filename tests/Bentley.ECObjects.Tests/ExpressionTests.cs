using System.Collections.Specialized;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// EC expressions evaluated over an instance of a class "Box" with a double "Width" (3.5) and a
    /// string "Name" ("lid"), with "this" published as a calculated property's evaluator does.
    /// </summary>
    public class ExpressionTests
    {
        readonly IECInstance box;
        readonly ECContext context;

        public ExpressionTests()
        {
            IECSchema schema = new ECSchema("ExprTest", 1, 0, "et");
            IECClass boxClass = new ECClass("Box");
            schema.AddClass(boxClass);
            boxClass.Add(new ECProperty("Width", ECObjects.DoubleType));
            boxClass.Add(new ECProperty("Name", ECObjects.StringType));
            box = boxClass.CreateInstance();
            box["Width"].DoubleValue = 3.5;
            box["Name"].StringValue = "lid";

            ECInstanceList list = new ECInstanceList(1);
            list.Add(box);
            context = new ECContext(ECContext.Globals, list);
            StringCollection sets = new StringCollection();
            sets.Add(ECThisSymbolProvider.SymbolSet);
            new ECThisSymbolProvider().PublishSymbols(ref context, box, sets);
        }

        [Fact]
        public void ArithmeticOverAPropertyOfThis()
        {
            Node tree = ECEvaluator.ParseValueExpressionAndCreateTree("this.Width * 2 + 1");
            ECEvaluationResult result = ECEvaluator.Evaluate(tree, context);

            Assert.False(result.IsException);
            Assert.Equal(8.0, result.DoubleValue, 6);

            // The same tree evaluates again against the changed value.
            box["Width"].DoubleValue = 10;
            Assert.Equal(21.0, ECEvaluator.Evaluate(tree, context).DoubleValue, 6);
        }

        [Fact]
        public void ComparisonChoosesTheIIfBranch()
        {
            ECEvaluator evaluator = new ECEvaluator(context);

            Assert.Equal("wide lid", evaluator.EvaluateValueExpression("IIf(this.Width > 3, \"wide \" & this.Name, \"narrow\")").StringValue);
            Assert.Equal("narrow", evaluator.EvaluateValueExpression("IIf(this.Width >= 4 Or this.Name = \"box\", \"wide\", \"narrow\")").StringValue);
        }

        [Fact]
        public void BracketReadsAValueOfANamespace()
        {
            ECContext constants = new ECContext();
            constants.AddSymbol(new ValueSymbol("Rate", 2.5));
            context.AddSymbol(new NamespaceSymbol("Consts", constants));

            Assert.Equal(5.0, new ECEvaluator(context).EvaluateValueExpression("Consts[\"Rate\"] * 2").DoubleValue, 6);
        }

        [Fact]
        public void ValueWrittenThroughAResultIsReadBack()
        {
            ECEvaluationResult width = ECEvaluator.Evaluate(ECEvaluator.ParseValueExpressionAndCreateTree("this.Width"), context);
            width.NativeValue = 7.0;

            Assert.Equal(7.0, box["Width"].DoubleValue);
            Assert.Equal(7.0, width.NativeValue);
            Assert.Equal(7.0, width.DoubleValue, 6);
        }

        [Fact]
        public void SyntaxErrorsAndUnknownProperties()
        {
            // Legacy options throw on a syntax error; the default options hand it back in the result.
            Assert.Throws<ECExpressionsException.ParsingException>(() => new ECEvaluator(context).EvaluateValueExpression("this.Width *"));
            ECEvaluationResult result = new ECEvaluator(context, new EvaluationOptions()).EvaluateValueExpression("IIf(this.Width, 1)");
            Assert.True(result.IsException);
            string message = null;
            Assert.False(new ECEvaluator(context).TryParseValueExpression("(this.Width + 2", ref message));
            Assert.False(string.IsNullOrEmpty(message));

            // A property the class does not define fails at evaluation.
            Node tree = ECEvaluator.ParseValueExpressionAndCreateTree("this.Height * 2");
            Assert.Throws<ECExpressionsException.EvaluatorException>(() => ECEvaluator.Evaluate(tree, context));
        }
    }
}
