using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Bentley.EC.DBStructure;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SchemaMapping.SQLBuilder;
using Xunit;

public class SQLStatementBuilderTests
    {
    // Table widget(id identity, name, kind); class Widget is the rows with kind = 'W'.
    private static SQLStatementBuilder Builder()
        {
        Table table = new Table("widget");
        table.Columns.Add(new Column("id", DbType.Int32));
        table.Columns.Add(new Column("name", DbType.String));
        table.Columns.Add(new Column("kind", DbType.String));
        table.PrimaryKey = new Key();
        table.PrimaryKey.Columns.Add(table.Columns["id"]);
        Database db = new Database("Main");
        db.Tables.Add(table);
        DatabaseCollection dbs = new DatabaseCollection();
        dbs.Add(db);
        return new SQLStatementBuilder(dbs, new DBOptions());
        }

    private static ECClassMap WidgetMap()
        {
        ECClassMap map = new ECClassMap("Widget", "Main", "widget");
        map.Instance.ID.Columns.Add(new TableColumn("widget", "id"));
        map.InsertStatement.PrimaryKeyGenerators.Add("widget", SQLBuilderConstants.PKIsGeneratedByDatabase);
        map.PropertyMaps.Add(new ECPropertyMap("Name", new TableColumn("widget", "name")));
        map.ConstantColumns.Add("widget.kind", new ClassSpecificationColumn("widget", "kind", ValueComparisonOperation.EqualTo, "W"));
        return map;
        }

    private static string Sql(StatementAndParams s) { return Regex.Replace(s.Statement, @"\s+", " ").Trim(); }

    [Fact]
    public void InsertTakesValuesAsParameters()
        {
        var statements = Builder().GetInsertStatements(WidgetMap());

        Assert.Single(statements);
        Assert.Equal(CommitOperationType.INSERT, statements[0].StatementType);
        Assert.Equal("INSERT INTO [widget] ( [name] , [kind] ) VALUES ( ? , ? )", Sql(statements[0]));
        // name is bound from the instance, the class constant as a value; the identity id is left out
        Assert.Equal("widget.name", ((ColumnValueReferenceToken)statements[0].Parameters[0]).ReferencedColumn.FullName);
        Assert.Equal("W", statements[0].Parameters[1]);
        }

    [Fact]
    public void SelectReadsClassColumnsRestrictedByClassConstant()
        {
        StatementAndParams select = Builder().GetSelectStatement(WidgetMap(), null);

        Assert.Equal("SELECT [widget].[id] , [widget].[name] FROM [widget] WHERE ( [widget].[kind] = ? )", Sql(select));
        Assert.Equal(new object[] { "W" }, select.GetArrayOfParameters());
        }

    [Fact]
    public void StatementsRefuseIncompleteOrForeignKeyMaps()
        {
        SQLStatementBuilder builder = Builder();
        ECClassMap noId = new ECClassMap("Widget", "Main", "widget");
        Assert.Throws<SQLStatementBuilderException>(() => builder.GetDeleteStatements(noId));

        ECRelationshipMap fk = new ECRelationshipMap("WidgetOwner", "Main", RelationshipStoringTypes.FKStored, "widget");
        Assert.Throws<SQLStatementBuilderException>(() => builder.GetInsertStatements(fk));
        }

    [Fact]
    public void FilteredColumnListsDoNotStayInTheCache()
        {
        SQLStatementBuilder builder = Builder();
        ECClassMap map = WidgetMap();
        map.PropertyMaps.Add(new ECPropertyMap("Kind", new TableColumn("widget", "kind")));

        Assert.Equal(new[] { "widget.id", "widget.name" }, builder.GetClassMapStdColumns(map, new[] { "Name" }).ConvertAll(c => c.FullName));
        Assert.Equal(new[] { "widget.id", "widget.name", "widget.kind" }, builder.GetClassMapStdColumns(map).ConvertAll(c => c.FullName));

        // A select without the instance id leaves the id in later selects.
        SQLStatementBuilder selecting = Builder();
        Assert.StartsWith("SELECT [widget].[name] , [widget].[kind] FROM", Sql(selecting.GetSelectStatement(map, null, (ICollection<string>)null, false)));
        Assert.StartsWith("SELECT [widget].[id] , [widget].[name] , [widget].[kind] FROM", Sql(selecting.GetSelectStatement(map, null)));
        }

    [Fact]
    public void JoinOnSeveralColumnsNeedsThemAll()
        {
        Table part = new Table("part");
        part.Columns.Add(new Column("a", DbType.Int32));
        part.Columns.Add(new Column("b", DbType.Int32));
        Table detail = new Table("detail");
        detail.Columns.Add(new Column("a", DbType.Int32));
        detail.Columns.Add(new Column("b", DbType.Int32));
        Database db = new Database("Main");
        db.Tables.Add(part);
        db.Tables.Add(detail);
        DatabaseCollection dbs = new DatabaseCollection();
        dbs.Add(db);
        ECClassMap map = new ECClassMap("Part", "Main", "part", "detail");
        map.Instance.ID.Columns.Add(new TableColumn("part", "a"));
        map.SelectStatement.InnerJoins.Add(new InnerJoinElement(new TableColumn("detail", "a"), new TableColumn("part", "a")));
        map.SelectStatement.InnerJoins.Add(new InnerJoinElement(new TableColumn("detail", "b"), new TableColumn("part", "b")));

        var noRelatedClasses = new Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>>();
        Assert.Equal("SELECT [part].[a] FROM [part] INNER JOIN [detail] ON ( [detail].[a] = [part].[a] ) AND ( [detail].[b] = [part].[b] )",
                     Sql(new SQLStatementBuilder(dbs, new DBOptions()).GetSelectStatement(map, noRelatedClasses, null)));
        }

    [Fact]
    public void DeletingTheLastColumnTakesItsComma()
        {
        TokenSequence columns = new TokenSequence();
        columns.AppendSequenceSeparated(new TokenSequence(typeof(TableColumnToken), new[] { new TableColumn("widget", "id"), new TableColumn("widget", "name") }));
        columns.AppendReservedWord(SQLReservedWord.FROM);
        columns.DeleteColumns("widget.name");
        Assert.Equal("widget.id FROM", string.Join(" ", columns.Tokens));
        }

    [Fact]
    public void DeleteWithoutWhereNamesItsTable()
        {
        Assert.True(StatementAndParams.EnsureValidTable("DELETE FROM widget", "widget"));
        }
    }
