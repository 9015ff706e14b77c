using Bentley.ComponentSetAgent;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.ComponentSetAgent.Tests
{
    public class ExpressionQueryMapperTests
    {
        private readonly IECSchema m_schema = new ECSchema("Plant", 1, 0, "pl");

        public ExpressionQueryMapperTests()
        {
            IECClass pump = new ECClass("Pump");
            pump.Add(new ECProperty("Flow", ECObjects.ECObjects.DoubleType));
            pump.Add(new ECProperty("Tag", ECObjects.ECObjects.StringType));
            m_schema.AddClass(pump);
        }

        [Fact]
        public void A_select_with_a_where_clause_becomes_a_query_and_back()
        {
            ECQuery query = ECExpressionQueryMapper.ToQuery("select Pump where (Flow > 10) AND (Tag like \"P-1%\")", m_schema);

            Assert.Equal("Pump", Assert.Single(query.SearchClasses).Class.Name);
            Assert.True(query.SelectClause.SelectAllProperties);
            Assert.Equal("SELECT Pump WHERE ", ECExpressionQueryMapper.ToExpression(query).Substring(0, 18));
            string back = ECExpressionQueryMapper.ToExpression(query);
            Assert.Contains("Flow", back);
            Assert.Contains("P-1%", back);
            Assert.Same(m_schema.GetClass("Pump"), ECExpressionQueryMapper.FindSelectClass("SELECT Pump", m_schema));
            Assert.Equal("SELECT Pump", ECExpressionQueryMapper.ToExpression(ECExpressionQueryMapper.ToQuery("select Pump", m_schema)));
        }

        [Fact]
        public void An_expression_without_select_or_with_an_unknown_class_or_property_is_refused_with_its_message()
        {
            Assert.Equal("The expression has no SELECT clause.",
                Assert.Throws<ECExpressionQueryMappingException>(() => ECExpressionQueryMapper.ToQuery("Pump where Flow > 1", m_schema)).Message);
            Assert.Equal("The class Valve is not in the schema Plant.",
                Assert.Throws<ECExpressionQueryMappingException>(() => ECExpressionQueryMapper.ToQuery("select Valve", m_schema)).Message);
            Assert.Null(ECExpressionQueryMapper.FindSelectClass("select Valve", m_schema));
            Assert.Equal("The property Size is not in the class Pump.",
                Assert.Throws<ECExpressionQueryMappingException>(() => ECExpressionQueryMapper.ToQuery("select Pump where Size > 1", m_schema)).Message);
        }
    }
}
