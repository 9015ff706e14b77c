using System;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Xunit;

namespace Bentley.EC.Persistence.Query.Tests
{
    public class ODataConversionTests
    {
        readonly ECClass pump = new ECClass("Pump");

        public ODataConversionTests()
        {
            ECSchema schema = new ECSchema("Plant", 1, 0, "pl");
            schema.AddClass(pump);
            pump.Add(new ECProperty("Name", ECObjects.ECObjects.StringType));
            pump.Add(new ECProperty("Flow", ECObjects.ECObjects.DoubleType));
        }

        [Fact]
        public void QueryWithClassWhereSelectAndPagingBecomesODataUrl()
        {
            ECQuery query = new ECQuery(pump);
            query.SelectClause.SelectedProperties.Add(pump["Name"]);
            query.SelectClause.SelectedProperties.Add(pump["Flow"]);
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.GT, pump["Flow"], 2.5));
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.NE, pump["Name"], "O'Brien"));
            query.MaxResults = 10;
            query.ResultRangeOffset = 20;
            query.IsCaseSensitive = false;

            Assert.Equal("/Plant/Pump?$select=Name,Flow&$filter=Flow+gt+2.5d+and+Name+ne+'O''Brien'&$skip=20&$top=10&api.filtersettings=CaseInsensitive",
                         query.ToODataQueryUrl().ToString());
        }

        [Fact]
        public void PlusAndAmpersandInAValueAreEscaped()
        {
            ECQuery query = new ECQuery(pump);
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.EQ, pump["Name"], "A+B&C"));

            Assert.Equal("/Plant/Pump?$select=$id&$filter=Name+eq+'A%2BB%26C'", query.ToODataQueryUrl().ToString());
        }

        [Fact]
        public void QueryWithoutClassOrWithNullOrderedComparisonIsRejected()
        {
            Assert.Throws<InvalidInputException>(() => new ECQuery().ToODataQueryUrl());

            IECInstance instance = pump.CreateInstance();
            ECQuery query = new ECQuery(pump);
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.GT, pump["Flow"], instance["Flow"]));
            Assert.Throws<NotSupportedException>(() => query.ToODataQueryUrl());
        }
    }
}
