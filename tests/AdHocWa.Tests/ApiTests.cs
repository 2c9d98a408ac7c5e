/*
 * Calls each of the three Web API controllers over HTTP through _api and checks the outcome by
 * reading the data back through other routes, mostly selectalldynamicwhere, selectbyprimarykey and
 * getrecordcount, so every check also relies on those read routes. ValuesAsync gives one string
 * per returned row for the named JSON field, and the API names fields in camel case while sort
 * parameters use PascalCase column names, which is why Camel sits between them. Expected sort
 * orders are mostly computed in the test from selectall rather than written out, so they follow
 * the names the data holds.
 */
using System.Net;
using Xunit;

namespace AdHocWa.Tests
{
    /// <summary>
    /// The Web API's jobs, each against a fresh copy of the sample data: 8 categories,
    /// 13 suppliers and 15 products; categories 7 and 8 and suppliers 6 and 13 have no products.
    /// </summary>
    public class ApiTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every test case, so each case gets its own
        /// _api, and Dispose releases it when that case ends.
        /// </summary>
        private readonly ApiHost _api = new ApiHost();

        public void Dispose()
        {
            _api.Dispose();
        }

        /// <summary>
        /// Lower-cases only the first character, so "CategoryName" becomes "categoryName" and
        /// "SupplierID" becomes "supplierID"; an empty column name throws because column[0] does
        /// not exist.
        /// </summary>
        private static string Camel(string column) => char.ToLowerInvariant(column[0]) + column.Substring(1);

        /// <summary>
        /// Builds the reference order by reading the column for every row through selectall and
        /// sorting in the test with ordinal comparison, which compares character codes with no
        /// culture rules; the paging and sorting routes must return slices of this list.
        /// </summary>
        private async Task<List<string?>> SortedDescendingAsync(string api, string column)
        {
            return (await _api.ValuesAsync(api + "/selectall", Camel(column))).OrderByDescending(n => n, StringComparer.Ordinal).ToList();
        }

        [Theory]
        [InlineData("CategoryApi", "{\"CategoryName\":\"Bakery\"}", "categoryName=Bakery")]
        [InlineData("SupplierApi", "{\"CompanyName\":\"Nordic Oats\",\"Country\":\"Finland\"}", "country=Finland")]
        [InlineData("ProductApi", "{\"ProductName\":\"Oat Milk\",\"UnitsInStockHidden\":\"12\"}", "productName=Oat&unitsInStock=12")]
        public async Task InsertAddsTheRecord(string api, string json, string query)
        {
            // The query must find nothing before the insert, so the single match afterwards proves
            // the insert made that row; "x" is a field no row has, so only the number of returned
            // entries is checked.
            Assert.Empty(await _api.ValuesAsync(api + "/selectalldynamicwhere?" + query, "x"));
            (await _api.PostAsync(api + "/insert", json)).EnsureSuccessStatusCode();
            // In the product case the JSON gives the stock only as the text UnitsInStockHidden
            // "12", yet the query filters on unitsInStock=12, so the plain insert has to take the
            // number from that text; productName=Oat matches "Oat Milk", so the name filter
            // matches part of a value.
            Assert.Single(await _api.ValuesAsync(api + "/selectalldynamicwhere?" + query, "x"));
        }

        [Fact]
        public async Task ProductInsertForListsTakesTheTypedUnitsNotTheHiddenText()
        {
            // With isForListInlineOrListCrud=true the numeric UnitsInStock of 40 is what must be
            // stored, and the hidden text "x" is not a number, so the insert succeeds only if the
            // hidden field is ignored on this route.
            string json = "{\"ProductName\":\"Oat Milk\",\"UnitsInStock\":40,\"UnitsInStockHidden\":\"x\"}";
            (await _api.PostAsync("ProductApi/insert?isForListInlineOrListCrud=true", json)).EnsureSuccessStatusCode();
            // The space in the name is sent as %20, and the stored number 40 comes back through
            // ValuesAsync as the string "40".
            Assert.Equal(["40"], await _api.ValuesAsync("ProductApi/selectalldynamicwhere?productName=Oat%20Milk", "unitsInStock"));
        }

        [Theory]
        [InlineData("CategoryApi", "{\"CategoryID\":2,\"CategoryName\":\"Sauces\"}", "categoryName", "Sauces")]
        [InlineData("SupplierApi", "{\"SupplierID\":2,\"CompanyName\":\"Bayou Spices\",\"City\":\"Baton Rouge\"}", "city", "Baton Rouge")]
        [InlineData("ProductApi", "{\"ProductID\":2,\"ProductName\":\"Earl Grey\",\"ReorderLevelHidden\":\"7\"}", "reorderLevel", "7")]
        public async Task UpdateChangesTheRecord(string api, string json, string field, string value)
        {
            (await _api.PostAsync(api + "/update", json)).EnsureSuccessStatusCode();
            // Reads record 2 back by key; the indexer picks the camel-case field and ToString
            // turns a number into text, so the product's reorderLevel, set through the hidden text
            // "7", compares equal to "7".
            Assert.Equal(value, (await _api.GetAsync(api + "/selectbyprimarykey?id=2"))[field]!.ToString());
        }

        [Theory]
        [InlineData("CategoryApi", 8)]
        [InlineData("SupplierApi", 6)]
        [InlineData("ProductApi", 1)]
        public async Task DeleteRemovesTheRecord(string api, int id)
        {
            (await _api.Client.DeleteAsync(api + "/delete?id=" + id)).EnsureSuccessStatusCode();
            // A key with no record answers 204 No Content, so that status proves the row is gone;
            // category 8 and supplier 6 are chosen because no product refers to them, while a row
            // in use is refused, as DeleteOfARowThatProductsUseAnswersBadRequest shows.
            Assert.Equal(HttpStatusCode.NoContent, (await _api.Client.GetAsync(api + "/selectbyprimarykey?id=" + id)).StatusCode);
        }

        [Theory]
        [InlineData("CategoryApi", "7,8", "6")]
        [InlineData("SupplierApi", "6,13", "11")]
        [InlineData("ProductApi", "1,2", "13")]
        public async Task DeleteMultipleRemovesEachRecord(string api, string ids, string countLeft)
        {
            (await _api.Client.DeleteAsync(api + "/deletemultiple?ids=" + ids)).EnsureSuccessStatusCode();
            // getrecordcount answers the bare number as text, so counts are compared as strings: 8
            // categories less two give "6", 13 suppliers less two give "11", 15 products less two
            // give "13".
            Assert.Equal(countLeft, await _api.Client.GetStringAsync(api + "/getrecordcount"));
        }

        [Theory]
        [InlineData("CategoryApi", "CategoryName")]
        [InlineData("SupplierApi", "CompanyName")]
        [InlineData("ProductApi", "ProductName")]
        public async Task SelectSkipAndTakePagesInSortOrder(string api, string column)
        {
            List<string?> descending = await SortedDescendingAsync(api, column);
            // sidx takes the PascalCase column name while the values are read back by its
            // camel-case form.
            string page = api + "/selectskipandtake?rows=3&sidx=" + column;
            // Pages count from 1: with rows=3, page 1 is the first three names of the descending
            // list.
            Assert.Equal(descending.Take(3), await _api.ValuesAsync(page + "&sord=desc&page=1", Camel(column)));
            // Page 2 skips the first three rows; with 8 categories the pages hold 3, 3 and 2 rows.
            Assert.Equal(descending.Skip(3).Take(3), await _api.ValuesAsync(page + "&sord=desc&page=2", Camel(column)));
            // Reversing the descending list gives ascending order, so page 1 sorted asc must hold
            // the three smallest names; AsEnumerable is needed because List.Reverse reverses in
            // place and returns nothing, while the LINQ Reverse returns a sequence to Take from.
            Assert.Equal(descending.AsEnumerable().Reverse().Take(3),
                await _api.ValuesAsync(api + "/selectskipandtakewithtotals?rows=3&page=1&sord=asc&sidx=" + column, Camel(column)));
        }

        [Theory]
        [InlineData("CategoryApi", "CategoryName", "CategoryName", "on", "Condiments,Confections")]
        [InlineData("SupplierApi", "CompanyName", "Country", "usa", "Bayou Spice Company,Dune Valley Dairy,Island Coffee Roasters,Lakeside Cheese Co")]
        [InlineData("ProductApi", "ProductName", "SupplierID", "12", "Lakeside Blue,Lakeside Gouda")]
        public async Task SelectSkipAndTakeWithFiltersKeepsTheMatchingRows(string api, string column, string field, string data, string expected)
        {
            // One rule under groupOp AND, escaped because the JSON holds quotes, braces and
            // colons; for text columns the data matches part of a value, so "on" keeps Condiments
            // and Confections, and SupplierID "12" keeps the two products of supplier 12.
            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"" + field + "\",\"data\":\"" + data + "\"}]}");
            // rows=10 is more than any expected list, so page 1 holds every match, sorted
            // ascending by sidx.
            string url = api + "/selectskipandtakewithfilters?_search=true&nd=1&rows=10&page=1&sord=asc&sidx=" + column + "&filters=" + filters;
            Assert.Equal(expected.Split(','), await _api.ValuesAsync(url, Camel(column)));
        }

        [Theory]
        [InlineData("CategoryApi", "CategoryName")]
        [InlineData("SupplierApi", "CompanyName")]
        [InlineData("ProductApi", "ProductName")]
        public async Task SelectSkipAndTakeBySortExpressionStartsAtTheRow(string api, string column)
        {
            List<string?> descending = await SortedDescendingAsync(api, column);
            string url = api + "/selectskipandtakebysortexprsn?rows=3&startRowIndex=2&sortByExpression=" + column + "%20desc";
            // startRowIndex counts rows from 0, so startRowIndex=2 with rows=3 returns the third
            // to fifth names; sortByExpression holds the column and direction separated by an
            // encoded space.
            Assert.Equal(descending.Skip(2).Take(3), await _api.ValuesAsync(url, Camel(column)));
        }

        [Theory]
        [InlineData("CategoryApi", "CategoryName", "categoryName=on", "Confections,Condiments")]
        [InlineData("SupplierApi", "CompanyName", "country=usa&city=o", "Lakeside Cheese Co,Dune Valley Dairy,Bayou Spice Company")]
        [InlineData("ProductApi", "ProductName", "supplierID=1", "Harbor Earl Grey,Harbor Breakfast Tea")]
        public async Task SelectSkipAndTakeDynamicWhereKeepsTheMatchingRows(string api, string column, string query, string expected)
        {
            // Several field parameters combine so that all must hold: country=usa alone matches
            // four suppliers, and adding city=o leaves the three listed, here in descending name
            // order.
            string url = api + "/selectskipandtakedynamicwhere?" + query + "&rows=10&startRowIndex=0&sortByExpression=" + column + "%20desc";
            Assert.Equal(expected.Split(','), await _api.ValuesAsync(url, Camel(column)));
        }

        [Theory]
        [InlineData("CategoryApi", "categoryName", "Condiments")]
        [InlineData("SupplierApi", "companyName", "Bayou Spice Company")]
        [InlineData("ProductApi", "productName", "Harbor Earl Grey")]
        public async Task SelectByPrimaryKeyReturnsTheRecord(string api, string field, string expected)
        {
            // Record 2 of each table is a fixed row of the sample data, so its name is written
            // out.
            Assert.Equal(expected, (await _api.GetAsync(api + "/selectbyprimarykey?id=2"))[field]!.ToString());
        }

        [Theory]
        [InlineData("CategoryApi", "8", "categoryName=con", "2")]
        [InlineData("SupplierApi", "13", "country=usa", "4")]
        [InlineData("ProductApi", "15", "discontinued=true", "2")]
        public async Task GetRecordCountCountsAllOrTheMatchingRows(string api, string all, string query, string matching)
        {
            Assert.Equal(all, await _api.Client.GetStringAsync(api + "/getrecordcount"));
            // Only the rows matching the filter are counted: categoryName=con counts Condiments
            // and Confections, country=usa counts four suppliers, discontinued=true counts two
            // products.
            Assert.Equal(matching, await _api.Client.GetStringAsync(api + "/getrecordcountdynamicwhere?" + query));
        }

        [Theory]
        [InlineData("CategoryApi", "CategoryName", "categoryName=con", "Condiments,Confections")]
        [InlineData("SupplierApi", "CompanyName", "country=Japan", "Kestrel Noodle House")]
        [InlineData("ProductApi", "ProductName", "discontinued=true", "Copper Chocolate Drops,Lakeside Blue")]
        public async Task SelectAllSortsAndFilters(string api, string column, string query, string expected)
        {
            // sortByExpression on selectall must give the same order as sorting all names
            // ordinally in the test.
            List<string?> sorted = await _api.ValuesAsync(api + "/selectall?sortByExpression=" + column + "%20desc", Camel(column));
            Assert.Equal(await SortedDescendingAsync(api, column), sorted);
            // No sort is asked for here, so each expected list gives the order in which the route
            // returns its matches.
            Assert.Equal(expected.Split(','), await _api.ValuesAsync(api + "/selectalldynamicwhere?" + query, Camel(column)));
        }

        [Theory]
        [InlineData("CategoryApi", "selectcategorydropdownlistdata", "categoryName", "description")]
        [InlineData("SupplierApi", "selectsupplierdropdownlistdata", "companyName", "city")]
        [InlineData("ProductApi", "selectproductdropdownlistdata", "productName", "unitPrice")]
        public async Task DropDownListDataHoldsTheNamesInOrder(string api, string route, string nameField, string otherField)
        {
            List<string?> names = await _api.ValuesAsync(api + "/" + route, nameField);
            // The dropdown route must hold every name that selectall returns, sorted ascending by
            // ordinal comparison.
            Assert.Equal((await _api.ValuesAsync(api + "/selectall", nameField)).OrderBy(n => n, StringComparer.Ordinal), names);
            // The other column must come back null in every row, so the dropdown data carries only
            // what the list needs.
            Assert.All(await _api.ValuesAsync(api + "/" + route, otherField), Assert.Null);
        }

        [Fact]
        public async Task ProductPagesAndCountsBySupplierAndCategory()
        {
            // Supplier 12 has two products and category 4 has three; the counts come back as text.
            Assert.Equal("2", await _api.Client.GetStringAsync("ProductApi/getrecordcountbysupplierid?id=12"));
            Assert.Equal("3", await _api.Client.GetStringAsync("ProductApi/getrecordcountbycategoryid?id=4"));
            Assert.Equal(["Lakeside Gouda", "Lakeside Blue"],
                await _api.ValuesAsync("ProductApi/selectskipandtakebysupplierid?supplierID=12&sidx=ProductName&sord=desc&page=1&rows=10", "productName"));
            // With rows=2 sorted ascending, page 2 of the three products of category 4 holds only
            // the third, Lakeside Gouda.
            Assert.Equal(["Lakeside Gouda"],
                await _api.ValuesAsync("ProductApi/selectskipandtakebycategoryid?categoryID=4&sidx=ProductName&sord=asc&page=2&rows=2", "productName"));
        }

        [Theory]
        [InlineData("selectskipandtakegroupedbysupplierid", "CompanyName asc, ")]
        [InlineData("selectskipandtakegroupedbycategoryid", "CategoryName asc, ")]
        [InlineData("selectskipandtaketotalsgroupedbysupplierid", "CompanyName asc, ")]
        [InlineData("selectskipandtaketotalsgroupedbycategoryid", "CategoryName asc, ")]
        public async Task GroupedPagesSortByWhatFollowsTheGroupPrefix(string route, string prefix)
        {
            List<string?> descending = await SortedDescendingAsync("ProductApi", "ProductName");
            // sidx holds a grouping column prefix such as "CompanyName asc, " before ProductName
            // and is escaped for its comma and spaces; the expected rows are the 4th to 6th
            // product names in descending order, so the paging follows sord on ProductName alone.
            string url = "ProductApi/" + route + "?sord=desc&page=2&rows=3&sidx=" + Uri.EscapeDataString(prefix + "ProductName");
            Assert.Equal(descending.Skip(3).Take(3), await _api.ValuesAsync(url, "productName"));
        }

        [Theory]
        [InlineData("CategoryApi", "{\"CategoryID\":99,\"CategoryName\":\"None\"}")]
        [InlineData("SupplierApi", "{\"SupplierID\":99,\"CompanyName\":\"None\"}")]
        [InlineData("ProductApi", "{\"ProductID\":99,\"ProductName\":\"None\"}")]
        public async Task UpdateOfAnUnknownKeyAnswersBadRequest(string api, string json)
        {
            HttpResponseMessage response = await _api.PostAsync(api + "/update", json);
            // Key 99 is in no table, so the update answers 400 with a body that begins "Error
            // Message: ".
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.StartsWith("Error Message: ", await response.Content.ReadAsStringAsync());
        }

        [Theory]
        [InlineData("CategoryApi", "7,x", "8")]
        [InlineData("SupplierApi", "6,x", "13")]
        [InlineData("ProductApi", "1,x", "15")]
        public async Task DeleteMultipleWithANonNumericIdDeletesNothing(string api, string ids, string count)
        {
            // The list is refused as a whole: the numeric id before "x" is not deleted either, so
            // the count stays at the full 8, 13 or 15.
            Assert.Equal(HttpStatusCode.BadRequest, (await _api.Client.DeleteAsync(api + "/deletemultiple?ids=" + ids)).StatusCode);
            Assert.Equal(count, await _api.Client.GetStringAsync(api + "/getrecordcount"));
        }

        [Theory]
        [InlineData("CategoryApi")]
        [InlineData("SupplierApi")]
        public async Task DeleteOfARowThatProductsUseAnswersBadRequest(string api)
        {
            // Category 1 and supplier 1 are referred to by products, so this delete is refused.
            HttpResponseMessage response = await _api.Client.DeleteAsync(api + "/delete?id=1");
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.StartsWith("Error Message: ", await response.Content.ReadAsStringAsync());
            // The row still answers 200 OK, so the refused delete removed nothing.
            Assert.Equal(HttpStatusCode.OK, (await _api.Client.GetAsync(api + "/selectbyprimarykey?id=1")).StatusCode);
        }

        [Fact]
        public async Task ProductInsertWithNonNumericHiddenUnitsAnswersBadRequest()
        {
            // ReorderLevelHidden must hold a number; "ten" does not, so the insert is refused.
            HttpResponseMessage response = await _api.PostAsync("ProductApi/insert", "{\"ProductName\":\"Oat Milk\",\"ReorderLevelHidden\":\"ten\"}");
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            // The product count stays at 15, so the refused insert saved nothing.
            Assert.Equal("15", await _api.Client.GetStringAsync("ProductApi/getrecordcount"));
        }
    }
}
