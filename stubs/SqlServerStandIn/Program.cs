// A stand-in for SQL Server, for running and testing this project on machines without one; it is
// not part of the product. It listens on 127.0.0.1, answers System.Data.SqlClient and keeps its
// data in a fresh in-memory SQLite database, created at each start from the data layer's schema
// and sample data (AdHocWaApi/Sql/AdHocWa.sql).
//
//   dotnet run --project stubs/SqlServerStandIn [-- --port 14330 --schema path/to/schema.sql]
using SqlServerStandIn;

int port = 14330;
string schemaPath = Path.Combine(AppContext.BaseDirectory, "AdHocWa.sql");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port")
        port = int.Parse(args[i + 1]);
    else if (args[i] == "--schema")
        schemaPath = args[i + 1];
    else
        throw new ArgumentException("Unknown argument " + args[i] + "; use --port N or --schema path.");
}

using TdsServer server = new TdsServer(File.ReadAllText(schemaPath), port);
server.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + server.Port);
await Task.Delay(Timeout.Infinite);
