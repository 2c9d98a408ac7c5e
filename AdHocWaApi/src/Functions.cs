using Microsoft.Extensions.Configuration;
using System.Text;

namespace AdHocWaApi
{
    /// <summary>
    /// Functions
    /// </summary>
    /// <remarks>
    /// Shared helpers of the web app: calls to the Web API over HTTP, and the grids' paging
    /// figures. Configuration holds the web app's settings and is handed in by its Program.cs.
    /// </remarks>
    public static class Functions
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// The web app's settings: WebApiBaseAddress, GridNumberOfRows and GridNumberOfPagesToShow.
        /// </summary>
        public static IConfiguration? Configuration { get; set; }

        /// <summary>
        /// GetWebApiBaseAddress
        /// </summary>
        /// <returns>The Web API's base address from the setting WebApiBaseAddress, ending in a slash.</returns>
        public static string GetWebApiBaseAddress()
        {
            string? baseAddress = Configuration?["WebApiBaseAddress"];
            if (string.IsNullOrEmpty(baseAddress))
                throw new InvalidOperationException("The setting WebApiBaseAddress is missing.");
            return baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/";
        }

        /// <summary>
        /// Gets the url, relative to the Web API's base address, and returns the response body.
        /// A response that is not a success throws HttpRequestException.
        /// </summary>
        public static async Task<string> HttpClientGetAsync(string url)
        {
            using HttpResponseMessage response = await _httpClient.GetAsync(GetWebApiUri(url));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Posts the json body to the url, relative to the Web API's base address.
        /// </summary>
        public static async Task<HttpResponseMessage> HttpClientPostAsync(string url, string json)
        {
            return await _httpClient.PostAsync(GetWebApiUri(url), new StringContent(json, Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// Sends a DELETE to the url, relative to the Web API's base address.
        /// </summary>
        public static async Task<HttpResponseMessage> HttpClientDeleteAsync(string url)
        {
            return await _httpClient.DeleteAsync(GetWebApiUri(url));
        }

        /// <summary>
        /// The number of rows in one page of a grid (setting GridNumberOfRows, 10 when unset).
        /// </summary>
        public static int GetGridNumberOfRows()
        {
            return Configuration?.GetValue<int?>("GridNumberOfRows") ?? 10;
        }

        /// <summary>
        /// The number of page links a pager shows at once (setting GridNumberOfPagesToShow, 10
        /// when unset).
        /// </summary>
        public static int GetGridNumberOfPagesToShow()
        {
            return Configuration?.GetValue<int?>("GridNumberOfPagesToShow") ?? 10;
        }

        /// <summary>
        /// For a 1-based page of the given number of rows, returns the 0-based index of its first
        /// row and the number of pages that totalRecords fill. Page 3 of 10 rows starts at row 20;
        /// 21 records fill 3 pages.
        /// </summary>
        public static (int startRowIndex, int totalPages) GetStartRowIndexAndTotalPages(int page, int rows, int totalRecords)
        {
            int startRowIndex = (page * rows) - rows;
            int totalPages = rows > 0 ? (totalRecords + rows - 1) / rows : 0;
            return (startRowIndex, totalPages);
        }

        /// <summary>
        /// The first page link of the pager block that holds currentPage: with 10 links to show,
        /// pages 1 to 10 start at 1 and pages 11 to 20 at 11.
        /// </summary>
        public static int GetPagerStartPage(int currentPage, int pagesToShow)
        {
            return ((currentPage - 1) / pagesToShow * pagesToShow) + 1;
        }

        /// <summary>
        /// The last page link of the block that begins at startPage, no further than totalPages.
        /// </summary>
        public static int GetPagerEndPage(int startPage, int pagesToShow, int totalPages)
        {
            return Math.Min(startPage + pagesToShow - 1, totalPages);
        }

        private static Uri GetWebApiUri(string url)
        {
            return new Uri(new Uri(GetWebApiBaseAddress()), url);
        }
    }
}
