using SqlServerStandIn;

namespace AdHocWa.Tests
{
    /// <summary>
    /// The SQL Server stand-in on a free loopback port, over a fresh copy of the sample data.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly TdsServer _server;

        public StandIn()
        {
            _server = new TdsServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AdHocWa.sql")), 0);
            _server.Start();
        }

        public string ConnectionString => "Server=127.0.0.1," + _server.Port + ";Database=AdHocWa;User ID=test;Password=test";

        public void Dispose()
        {
            _server.Dispose();
        }
    }
}
