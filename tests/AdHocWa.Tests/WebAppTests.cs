/*
 * Requests pages and posts forms to the supplier web app in memory, then checks the effect through
 * the Web API directly, so a save or delete is proven by the stored data rather than only by the
 * page. Form posts go through PostFormAsync, which first loads the form to get its antiforgery
 * token. Grid routes answer JSON with total, page and records plus rows, each row holding an id
 * "i" and a "cell" array whose second entry is the company name. Redirects are not followed, so
 * tests can read the status code and Location that the app sends after a save.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using AdHocWa.Controllers;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace AdHocWa.Tests
{
    /// <summary>
    /// The web app's pages, as its Program.cs joins it, over the Web API on a loopback
    /// port and a fresh stand-in. Functions holds the web app's settings statically, so these run
    /// one at a time, in this one class.
    /// </summary>
    public class WebAppTests : IDisposable
    {
        private readonly ApiHost _api = new ApiHost(onLoopbackPort: true);
        private readonly WebApplicationFactory<SupplierController> _factory;
        private readonly HttpClient _web;

        public WebAppTests()
        {
            // UseSetting overrides WebApiBaseAddress for the app under test, so its API calls go
            // to _api; _api is set by a field initializer and so already has its base address when
            // this runs.
            _factory = new WebApplicationFactory<SupplierController>()
                .WithWebHostBuilder(builder => builder.UseSetting("WebApiBaseAddress", _api.Client.BaseAddress!.ToString()));
            // AllowAutoRedirect is off so a save's 302 and its Location header reach the test
            // instead of the page it points to.
            _web = _factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        public void Dispose()
        {
            _factory.Dispose();
            _api.Dispose();
        }

        /// <summary>
        /// Reads suppliers straight from the API, outside the web app, so the check does not rely
        /// on the page under test.
        /// </summary>
        private Task<List<string?>> CompanyNamesAsync(string query)
        {
            return _api.ValuesAsync("SupplierApi/selectalldynamicwhere?" + query, "companyName");
        }

        /// <summary>Opens the form page, then posts its antiforgery token with the fields.</summary>
        private async Task<HttpResponseMessage> PostFormAsync(string formUrl, string postUrl, params (string Name, string Value)[] fields)
        {
            string form = await _web.GetStringAsync(formUrl);
            // The pattern expects the name, type and value attributes in this order; when no such
            // input is found, group 1 is empty and the post carries an empty token.
            string token = Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // The token is added after the caller's fields, and the client sends back the
            // antiforgery cookie it received with the form, which the token must pair with.
            var values = fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value)).Append(new("__RequestVerificationToken", token));
            return await _web.PostAsync(postUrl, new FormUrlEncodedContent(values));
        }

        private async Task<JsonNode> GridAsync(string url)
        {
            return JsonNode.Parse(await _web.GetStringAsync(url))!;
        }

        [Theory]
        [InlineData("/")]
        [InlineData("/Home")]
        [InlineData("/Supplier")]
        public async Task HomeAndSupplierIndexLinkToTheSupplierPages(string url)
        {
            string page = await _web.GetStringAsync(url);
            // Each of the three URLs must link to both ListForeach and Unbound.
            Assert.Contains("href=\"/Supplier/ListForeach\"", page);
            Assert.Contains("href=\"/Supplier/Unbound\"", page);
        }

        [Fact]
        public async Task AddSavesTheSupplierAndReturnsToTheReturnUrl()
        {
            HttpResponseMessage response = await PostFormAsync("/Supplier/Add", "/Supplier/Add",
                ("returnUrl", "/Supplier/ListReadOnly"), ("Supplier.CompanyName", "Nordic Oats"), ("Supplier.City", "Turku"));
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/Supplier/ListReadOnly", response.Headers.Location!.ToString());
            // The new supplier is found by its city, Turku, which no seeded supplier has.
            Assert.Equal(["Nordic Oats"], await CompanyNamesAsync("city=Turku"));
        }

        /// <summary>An empty Company Name is refused by the form, one longer than its 40 characters by the database.</summary>
        [Theory]
        [InlineData("", "The CompanyName field is required.")]
        [InlineData("Northern Lights Organic Produce Cooperative", "The supplier was not saved")]
        public async Task AddThatIsRefusedShowsTheFormAgainWithTheError(string companyName, string error)
        {
            HttpResponseMessage response = await PostFormAsync("/Supplier/Add", "/Supplier/Add",
                ("returnUrl", "/Supplier/ListReadOnly"), ("Supplier.CompanyName", companyName), ("Supplier.City", "Turku"));
            string page = await response.Content.ReadAsStringAsync();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains(error, page);
            // The page is shown again with the entered city still in its input.
            Assert.Contains("value=\"Turku\"", page);
            // Nothing is saved, so no supplier has the city Turku.
            Assert.Empty(await CompanyNamesAsync("city=Turku"));
        }

        [Fact]
        public async Task UpdateShowsTheSupplierAndSavesTheChange()
        {
            Assert.Contains("value=\"Bayou Spice Company\"", await _web.GetStringAsync("/Supplier/Update/2"));
            // returnUrl is left empty, so after saving the update sends the browser to
            // ListCrudRedirect.
            HttpResponseMessage response = await PostFormAsync("/Supplier/Update/2", "/Supplier/Update/2", ("returnUrl", ""),
                ("Supplier.SupplierID", "2"), ("Supplier.CompanyName", "Bayou Spices"), ("Supplier.City", "Baton Rouge"));
            Assert.Equal("/Supplier/ListCrudRedirect", response.Headers.Location!.ToString());
            Assert.Equal(["Bayou Spices"], await CompanyNamesAsync("city=Baton Rouge"));
        }

        [Fact]
        public async Task DetailsShowsTheSupplier()
        {
            // urlReferrer is the encoded /Supplier/ListCrudRedirect, and the details page links
            // back to it.
            string page = await _web.GetStringAsync("/Supplier/Details/4?urlReferrer=%2FSupplier%2FListCrudRedirect");
            Assert.Contains("<h1>Dune Valley Dairy</h1>", page);
            Assert.Contains("http://dunevalley.example/", page);
            Assert.Contains("href=\"/Supplier/ListCrudRedirect\"", page);
        }

        [Fact]
        public async Task ListReadOnlyPagesTheSortedGridData()
        {
            Assert.Contains("/Supplier/GridData", await _web.GetStringAsync("/Supplier/ListReadOnly"));
            JsonNode grid = await GridAsync("/Supplier/GridData?sidx=CompanyName&sord=desc&page=2&rows=5");
            // 13 suppliers at 5 rows a page make 3 pages of 5, 5 and 3, so page 2 in descending
            // order holds the 6th to 10th names.
            Assert.Equal(3, (int)grid["total"]!);
            Assert.Equal(13, (int)grid["records"]!);
            Assert.Equal(["Hilltop Orchards", "Harbor Tea Traders", "Golden Grain Mills", "Fjord Fisheries", "Elm Street Bakery"],
                grid["rows"]!.AsArray().Select(row => row!["cell"]![1]!.ToString()));
        }

        [Fact]
        public async Task ListCrudRedirectDeletesASupplier()
        {
            Assert.Contains("/Supplier/Add?urlReferrer=", await _web.GetStringAsync("/Supplier/ListCrudRedirect"));
            // The delete answers the text "true"; supplier 6 is used because no product refers to
            // it.
            HttpResponseMessage response = await _web.PostAsync("/Supplier/Delete/6", null);
            Assert.Equal("true", await response.Content.ReadAsStringAsync());
            Assert.Empty(await CompanyNamesAsync("supplierID=6"));
        }

        [Fact]
        public async Task ListCrudAddsAndUpdatesFromSerializedData()
        {
            Assert.Equal(HttpStatusCode.OK, (await _web.GetAsync("/Supplier/ListCrud")).StatusCode);
            // inputSubmit picks add or update, and serializedData holds the supplier as a JSON
            // object with its braces.
            await _web.PostAsync("/Supplier/ListCrud", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["inputSubmit"] = "Add", ["serializedData"] = "{\"CompanyName\":\"Page Added\",\"Country\":\"Chile\"}" }));
            await _web.PostAsync("/Supplier/ListCrud", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["inputSubmit"] = "Update", ["serializedData"] = "{\"SupplierID\":1,\"CompanyName\":\"Harbor Teas\",\"Country\":\"Chile\"}" }));
            // Both the added row and supplier 1, renamed and moved to Chile, are found under
            // country=Chile.
            Assert.Equal(["Harbor Teas", "Page Added"], await CompanyNamesAsync("country=Chile"));
            HttpResponseMessage refused = await _web.PostAsync("/Supplier/ListCrud", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["inputSubmit"] = "Add", ["serializedData"] = "{\"Country\":\"Chile\"}" }));
            // An add without a CompanyName answers 400.
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        }

        [Fact]
        public async Task ListSearchFiltersTheGridData()
        {
            Assert.Contains("/Supplier/GridDataWithFilters", await _web.GetStringAsync("/Supplier/ListSearch"));
            // Two rules under AND, so a supplier must match both the country and the city rule.
            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"Country\",\"data\":\"usa\"},{\"field\":\"City\",\"data\":\"o\"}]}");
            JsonNode grid = await GridAsync("/Supplier/GridDataWithFilters?_search=true&nd=1&rows=10&page=1&sidx=CompanyName&sord=asc&filters=" + filters);
            // Three suppliers pass both rules, listed ascending by company name.
            Assert.Equal(3, (int)grid["records"]!);
            Assert.Equal(["Bayou Spice Company", "Dune Valley Dairy", "Lakeside Cheese Co"], grid["rows"]!.AsArray().Select(row => row!["cell"]![1]!.ToString()));
        }

        [Fact]
        public async Task ListScrollLoadGetsTheNextPage()
        {
            // The page's script asks the grid for the next page when it loads more.
            Assert.Contains("grid.load(grid.page + 1, true)", await _web.GetStringAsync("/Supplier/ListScrollLoad"));
            JsonNode grid = await GridAsync("/Supplier/GridData?sidx=SupplierID&sord=asc&page=2&rows=10");
            Assert.Equal(2, (int)grid["page"]!);
            // Page 2 with ten rows sorted by SupplierID holds ids 11 to 13, the last three of 13
            // suppliers.
            Assert.Equal([11, 12, 13], grid["rows"]!.AsArray().Select(row => (int)row!["i"]!));
        }

        [Fact]
        public async Task ListInlineAddsAndUpdatesFromFieldsWithoutBraces()
        {
            Assert.Equal(HttpStatusCode.OK, (await _web.GetAsync("/Supplier/ListInline")).StatusCode);
            // The body is a JSON string that holds the fields without braces.
            await _web.PostAsJsonAsync("/Supplier/ListInlineAdd", "\"CompanyName\":\"Inline Added\",\"Country\":\"Chile\"");
            // Supplier 3 is renamed and moved to Chile, so it is found next to the added row.
            await _web.PostAsJsonAsync("/Supplier/ListInlineUpdate", "\"SupplierID\":3,\"CompanyName\":\"Copper Sweets\",\"Country\":\"Chile\"");
            Assert.Equal(["Copper Sweets", "Inline Added"], await CompanyNamesAsync("country=Chile"));
            // As with ListCrud, an add without a CompanyName is refused with 400.
            HttpResponseMessage refused = await _web.PostAsJsonAsync("/Supplier/ListInlineAdd", "\"Country\":\"Chile\"");
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        }

        [Fact]
        public async Task ListForeachRendersTheSortedPageWithItsPager()
        {
            string page = await _web.GetStringAsync("/Supplier/ListForeach?sidx=CompanyName&sord=desc&page=2");
            // With descending CompanyName, page 2 shows Copper Kettle Sweets before Bayou Spice
            // Company, while Harbor Tea Traders falls on page 1.
            Assert.Matches("Copper Kettle Sweets[\\s\\S]*Bayou Spice Company", page);
            Assert.DoesNotContain("Harbor Tea Traders", page);
            // Pager links keep sidx and sord, with the ampersands written as &amp; in the HTML.
            Assert.Contains("href=\"/Supplier/ListForeach?sidx=CompanyName&amp;sord=desc&amp;page=1\"", page);
            Assert.Contains("<b>2</b>", page);
            // The header of the column sorted descending links to the ascending order, starting
            // again at page 1.
            Assert.Contains("href=\"/Supplier/ListForeach?sidx=CompanyName&amp;sord=asc&amp;page=1\">Company Name</a>", page);
            Assert.Contains("<th>Home Page</th>", page);
        }

        [Fact]
        public async Task ListMultipleDeleteDeletesTheCheckedSuppliers()
        {
            Assert.Equal(HttpStatusCode.OK, (await _web.GetAsync("/Supplier/ListMultipleDelete")).StatusCode);
            // ids is a comma-separated list sent as a form field; deleting suppliers 6 and 13
            // leaves 11.
            await _web.PostAsync("/Supplier/DeleteMultiple", new FormUrlEncodedContent(new Dictionary<string, string> { ["ids"] = "6,13" }));
            Assert.Equal("11", await _api.Client.GetStringAsync("SupplierApi/getrecordcount"));
        }

        [Theory]
        [InlineData("/Supplier/ListReadOnly", "/Supplier/ListReadOnly")]
        [InlineData("http://elsewhere.example/", "/")]
        public async Task UnboundReturnsToALocalReturnUrlOrHome(string returnUrl, string location)
        {
            // A returnUrl that points to another host is replaced by "/", while a local path is
            // kept as it is.
            HttpResponseMessage response = await PostFormAsync("/Supplier/Unbound", "/Supplier/Unbound", ("returnUrl", returnUrl), ("Supplier.CompanyName", "X"));
            Assert.Equal(location, response.Headers.Location!.ToString());
        }
    }
}
