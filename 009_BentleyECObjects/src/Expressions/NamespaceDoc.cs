using System;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
{
    /// <summary>
    /// The ECParser exposes many BentleyApi.ECObjects interfaces and classes, as well as interacting
    /// with ECExpressions. For a graph of how the EC Expression parser works as well as an overview
    /// of the classes contained in in Bentley.ECObjects.Expressions, see Remarks section.
    /// </summary>
    /// <remarks>
    /// <code>
    /// //// EC Expressions
    /// 
    /// [Schema]-[Expression Parser]-[Syntax Tree]-[Expression Instance]
    ///  |          |                                 | |
    ///  |          |                       [Function Customizer] |
    ///  |          ------------------------[Function Factory]    |
    ///  |                                  | |         |         |
    ///  |                                 [Unary Function]   [Variable Lookup]     
    ///  |                                                           |
    ///  -------------------------------------------------------------
    /// </code>
    /// <para/>
    /// <see cref="Bentley.ECObjects.Instance.IECPropertyValue"/>  :  Represents the data member of a 
    /// class (such as the "Width" of a square). IECPropertyValues keep track of their ECClass 
    /// data member (which is used to access data like name and description), and of the IECInstance
    /// containing them. IECPropertyValues can be either primitive (such as "Width" above) or 
    /// structured (such as a class that holds both an integer and a string), and lists are 
    /// interpreted as primitive.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Schema.IECProperty"/>  : Represents the ECClass corresponding 
    /// to a data member in an IECInstance. IECProperty has a Name and a DisplayLabel accessible, 
    /// and has a flag to determine whether it is primitive or structured. When a property is 
    /// primitive, its "Type" is considered to be the boolean, integer 32 or 64, double, or 
    /// DateTime enumerator. 
    /// Structured properties have a Type that is another ECClass, but are accessed as a 
    /// hierarchical tree.  
    /// <para/>
    /// <see cref="Bentley.ECObjects.Schema.ECSchema"/>  : An ECClass defining a type, such as
    /// a square or a rectangle. Composed of an ECClassList, which represents all top-level types
    /// such as square or rectangle, a list of EC CustomAttributes, which are additional metadata
    /// added to the schema, and a referenced schema, which is a list of schemas that contain other
    /// classes used in the middle of the schema. ECSchemas that are referenced must have a location
    /// available to the SchemaProvider.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.ECParser"/>  : Combines the Schema, SyntaxTree,
    /// and SchemaProvider class into an interface that can access the expression evaluator and
    /// handles function customization. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.Expression"/>  : An abstract parent class of either 
    /// a primitive or non-primitive class. Primitive classes include boolean, integer, 64-bit 
    /// integer, floating point, DateTime, and string. In the case of these primitives, the value 
    /// parameter stores the expressions value. See the subclasses of Expression for other classes 
    /// built into the Expression parser.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.FunctionFactory"/>  : A class that 1) contains 
    /// logic for interpreting the operators for expressions of various types, 2) instantiates a 
    /// function by name, and 3) populates the function's parameters. The factory holds a list of
    /// Customizers that are used to determine if a custom function should be used for a specific
    /// function name, and determines the parameters. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.FunctionCustomizer"/>  : A class that checks to
    /// see if a named, custom function is called, and if so calls a customized function. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.FunctionCustomizer.FunctionPredicate"/>  : A
    /// delegate that takes in a string and returns a boolean; checks to see if a function name
    /// exists within the customized functions. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.FunctionCustomizer.CreateFunctionDelegate"/>  : A
    /// delegate that returns a function of override type; used to create the function instance. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.Function"/>  : A parent class for special 
    /// functions that are built into the Expression Parser. In most cases, a function has a
    /// list of parameters that determne return values, and runs the internal function for its
    /// return value. All parameters are passed by reference; changing their values will change
    /// the value of the parameters in the function that called it. Functions take in a params
    /// array of Expression objects, which include Primitives, other functions, 
    /// <see cref="Bentley.ECObjects.Expressions.VariableLookup"/>, and constants. To create
    /// custom functions, subclass Function and pass your own list of expressions to the parent's
    /// constructor. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.UnaryFunction"/>  : A parent class for simple
    /// functions that only have a single parameter and includes a FunctionMethod that takes in
    /// a primitive and returns a primitive. A function that negates a number or testst if a string is
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.BinaryFunction"/>  : A simple function with two
    /// parameters and two primitive arguments. 
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.TernaryFunction"/>  : A simple function 
    /// with three parameters.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.PrimitiveFunction"/>  : A parent class for more 
    /// complex functions defined on primitives (boolean, integer, double, etc.) that are only passed
    /// a single defined primitive. This class needs to have the type of the primitive be declared in
    /// the constructor. Functions
    /// with this class as a parent also need to hold a delegate for the FunctionOverride 
    /// (<see cref="Bentley.ECObjects.Expressions.PrimitiveFunctionOverloader"/>).
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.VariableLookup"/>  : An Expression that returns
    /// Expression objects, often primitives. VariableLookups define a feature of expressions that 
    /// allows users to define an expression, e.g. the return value of a function, 
    /// with a string that is replaced with a value before
    /// benig run by the parser. The GetVariable method interprets the string a user passes in to
    /// determine what type of value is expected from the user - whether it is a 
    /// <see cref="Bentley.ECObjects.Instance.IECPropertyValue"/>, <see cref="Bentley.ECObjects.Schema.ECSchema"/>, or exists within
    /// a schema's children. The value then awaits a call to <see cref="Bentley.ECObjects.Expressions.VariableLookup.Evaluate"/>.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.IVariableLookup"/>  : A List interface containing
    /// ECSchemaLocaters where the lookup can resolve the variable.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.ExpressionContext"/>  : A dictionary of
    /// strings of <see cref="Bentley.ECObjects.Expressions.IVariableLookup" />s that can serve as constant values, such
    /// as <see cref="Bentley.ECObjects.Expressions.DefaultVariableLookup" />, which can access html-code-like 
    /// values, i.e. for comparing strings.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.Token"/>  : Structs that contain a string that can be parsed
    /// into a primitive.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.Tokenizer"/>  : A static class that takes a string 
    /// and splits it into its components (an operator, a constant, a variable, etc.) and returns 
    /// a list of <see cref="Bentley.ECObjects.Expressions.Token"/>s.
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.BinaryOperator"/>  : An enumerator of types 
    /// that the binary functions can handle. This directly ties to a <see cref="Bentley.ECObjects.Expressions.BinaryFuncitons"/>
    /// <para/>
    /// <see cref="Bentley.ECObjects.Expressions.UnaryOperator"/>  : An enumerator of types 
    /// that the unary functions can handle. This directly ties to a <see cref="Bentley.ECObjects.Expressions.UnaryFunctions"/>
    /// </remarks>
    internal class NamespaceDoc
    {
    }
}
