/*
 * Calls the product business layer's SelectAllAsync directly, without HTTP, and compares a sorted
 * result with the same rows ordered in the test by LINQ.
 */
using AdHocWaApi.BusinessLayer;
using Xunit;

namespace AdHocWa.Tests
{
    public class SortTests
    {
        [Fact]
        public async Task SelectAllSortsByEachPartOfACommaList()
        {
            using StandIn standIn = new StandIn();
            ProductBusinessLayer products = new ProductBusinessLayer(standIn.ConnectionString);

            // Property names match in any case; a part that names no property is skipped.
            List<int> sorted = (await products.SelectAllAsync("categoryid desc, NoSuchColumn, UnitPrice")).Select(p => p.ProductID).ToList();

            var all = await products.SelectAllAsync();
            Assert.Equal(all.OrderByDescending(p => p.CategoryID).ThenBy(p => p.UnitPrice).Select(p => p.ProductID), sorted);
            // The sorted list must also differ from the order SelectAllAsync returns with no sort,
            // or a sort expression that was ignored would pass.
            Assert.NotEqual(all.Select(p => p.ProductID), sorted);
        }
    }
}
