// The ODBC host's part, as its native DSI layer does it: make the driver through the bridge, connect to a design
// file, run a SELECT and print its rows; a refused statement prints the driver's error (exit 1). Run from the
// repository folder (csharp has System and System.Collections.Generic in scope):
//   csharp -r:049_part/bin/Debug/net48/Renbevia.DotNetDSI.dll \
//     049_part/example/query.csx -- FILE.dgn "SELECT * FROM Pipe"
using System.Reflection;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;

string[] args = Environment.GetCommandLineArgs();
string file = System.IO.Path.GetFullPath(args[args.Length - 2]);
var bridge = Assembly.LoadFrom("049_part/bin/Debug/net48/DgnODBCBridge.dll").GetType("Module1");
IDriver driver = (IDriver)bridge.GetMethod("NewDSIDriver", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
IConnection connection = driver.CreateEnvironment().CreateConnection();
connection.Connect(new Dictionary<string, object> { { "DBF", System.IO.Path.GetDirectoryName(file) }, { "imodel", file }, { "BaseClasses", "" }, { "QueryFolder", System.IO.Path.GetDirectoryName(file) } });
try
{
    IQueryExecutor query = connection.CreateStatement().CreateDataEngine().Prepare(args[args.Length - 1]);
    query.Execute(null, null);
    IResultSet rows = (IResultSet)query.Results[0];
    List<string> names = new List<string>();
    foreach (IColumn c in rows.SelectColumns)
        names.Add(c.Name);
    Console.WriteLine(string.Join(" | ", names));
    while (rows.Move(MoveDirection.Next, 0))
    {
        List<string> values = new List<string>();
        for (int i = 0; i < rows.SelectColumns.Count; i++)
        {
            object value;
            rows.GetData(i, 0, -1, out value);
            values.Add(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }
        Console.WriteLine(string.Join(" | ", values));
    }
}
catch (DSIException e)
{
    Console.WriteLine("Error " + e.ErrorCode + ": " + e.Message);
    Environment.Exit(1);
}
