using AdHocWaApi.BusinessLayer;
using Xunit;

namespace AdHocWa.Tests
{
    public class SortTests
    {
        [Fact]
        public async Task SelectAllSortsByTheExpression()
        {
            using StandIn standIn = new StandIn();
            SupplierBusinessLayer suppliers = new SupplierBusinessLayer(standIn.ConnectionString);
            ProductBusinessLayer products = new ProductBusinessLayer(standIn.ConnectionString);

            List<string> names = (await suppliers.SelectAllAsync("companyname desc")).Select(s => s.CompanyName).ToList();
            Assert.Equal(13, names.Count);
            Assert.Equal(names.OrderByDescending(n => n, StringComparer.Ordinal), names);

            // A comma list sorts by each part in turn; a part that names no property is skipped.
            var byCategoryThenPrice = (await products.SelectAllAsync("CategoryID desc, NoSuchColumn, UnitPrice")).ToList();
            Assert.Equal(byCategoryThenPrice.OrderByDescending(p => p.CategoryID).ThenBy(p => p.UnitPrice).Select(p => p.ProductID),
                byCategoryThenPrice.Select(p => p.ProductID));
            Assert.NotEqual(byCategoryThenPrice.OrderBy(p => p.ProductID).Select(p => p.ProductID), byCategoryThenPrice.Select(p => p.ProductID));
        }
    }
}
