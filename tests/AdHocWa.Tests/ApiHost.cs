using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using AdHocWaSrvcs.ApiControllers.Base;
using Microsoft.AspNetCore.Mvc.Testing;

namespace AdHocWa.Tests
{
    /// <summary>
    /// The Web API as its Program.cs joins it, over a fresh stand-in; in-process, or on a free
    /// loopback port when the web app must reach it over HTTP.
    /// </summary>
    public sealed class ApiHost : IDisposable
    {
        private readonly StandIn _standIn = new StandIn();
        private readonly WebApplicationFactory<SupplierApiController> _factory;

        public ApiHost(bool onLoopbackPort = false)
        {
            _factory = new WebApplicationFactory<SupplierApiController>()
                .WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:AdHocWa", _standIn.ConnectionString));
            if (onLoopbackPort)
                _factory.UseKestrel(options => options.Listen(IPAddress.Loopback, 0));
            Client = _factory.CreateClient();
        }

        public HttpClient Client { get; }

        public Task<HttpResponseMessage> PostAsync(string url, string json)
        {
            return Client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
        }

        public async Task<JsonNode> GetAsync(string url)
        {
            return JsonNode.Parse(await Client.GetStringAsync(url))!;
        }

        /// <summary>One field (camelCase, as the API writes it) of every record that the url returns.</summary>
        public async Task<List<string?>> ValuesAsync(string url, string field)
        {
            return (await GetAsync(url)).AsArray().Select(row => row![field]?.ToString()).ToList();
        }

        public void Dispose()
        {
            _factory.Dispose();
            _standIn.Dispose();
        }
    }
}
