/*
 * Exposes product records over HTTP by handing every request to an IProductBusinessLayer and
 * returning its result. The grid-facing read endpoints take a 1-based page and a row count, turn
 * them into a zero-based offset, and build a sort string from sidx and sord. That sort string
 * always passes through GetSortExpression, which normalizes it, and then through
 * ValidateSortExpression, which checks it before it reaches the business layer. Insert and Update
 * share AddEditProductAsync, which builds a Product in the _product field and saves it. Write
 * endpoints turn any exception into BadRequest carrying its message, while read endpoints let
 * exceptions propagate.
 */
#pragma warning disable 1591

namespace AdHocWaSrvcs.ApiControllers.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using AdHocWaApi.BusinessLayer;
    using AdHocWaApi.Domain;
    using AdHocWaApi.Models;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Newtonsoft.Json;

    /// <summary>
    /// ApiController turns model binding failures into automatic 400 responses. Each action's route
    /// replaces the [controller] token with the class name minus "Controller", so Insert answers at
    /// "ProductApi/insert".
    /// </summary>
    [ApiController]
    public class ProductApiController : ControllerBase
    {
        /// <summary>
        /// Injected through the constructor, but AddEditProductAsync replaces it on each call, so
        /// the injected instance is used only until the first insert or update.
        /// </summary>
        private Product _product;
        /// <summary>
        /// Performs every read, count and write; no endpoint here touches storage directly.
        /// </summary>
        private readonly IProductBusinessLayer _productBusinessLayer;
        private readonly ISupplierBusinessLayer _supplierBusinessLayer;
        private readonly ICategoryBusinessLayer _categoryBusinessLayer;

        /// <summary>
        /// The container supplies all four arguments, so Product itself must be resolvable as a
        /// service or activation of this controller fails.
        /// </summary>
        public ProductApiController(Product product, IProductBusinessLayer productBusinessLayer, ISupplierBusinessLayer supplierBusinessLayer, ICategoryBusinessLayer categoryBusinessLayer)
        {
            _product = product;
            _productBusinessLayer = productBusinessLayer;
            _supplierBusinessLayer = supplierBusinessLayer;
            _categoryBusinessLayer = categoryBusinessLayer;
        }

        #region CRUD Methods

        /// <summary>
        /// The model comes from the JSON body. The flag is a simple type, so it binds from the
        /// query string and defaults to false, which selects the string Hidden fields for the three
        /// short properties.
        /// </summary>
        [Route("[controller]/insert")]
        [HttpPost]
        public async Task<IActionResult> Insert([FromBody] Product model, bool isForListInlineOrListCrud = false)
        {
            // Returns Ok with no body on success, or BadRequest with the error text.
            return await AddEditProductAsync(model, CrudOperation.Insert, isForListInlineOrListCrud);
        }

        /// <summary>
        /// model.ProductID picks the stored record to load and overwrite. All other matching
        /// happens inside AddEditProductAsync.
        /// </summary>
        [Route("[controller]/update")]
        [HttpPost]
        public async Task<IActionResult> Update([FromBody] Product model, bool isForListInlineOrListCrud = false)
        {
            return await AddEditProductAsync(model, CrudOperation.Update, isForListInlineOrListCrud);
        }

        /// <summary>
        /// The id binds from the query string, as in "ProductApi/delete?id=5". Anything the
        /// business layer throws is reported as BadRequest rather than a server error.
        /// </summary>
        [Route("[controller]/delete")]
        [HttpDelete]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                await _productBusinessLayer.DeleteAsync(id);

                return Ok();
            }
            catch (Exception ex)
            {
                // The exception message goes back in the response body, prefixed with "Error
                // Message: ".
                return BadRequest("Error Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Lets a grid delete several selected rows in one request, as in
        /// "ProductApi/deletemultiple?ids=3,7,12".
        /// </summary>
        [Route("[controller]/deletemultiple")]
        [HttpDelete]
        public async Task<IActionResult> DeleteMultiple(string ids)
        {
            try
            {
                // Expects comma-separated IDs such as "3,7,12". An empty entry, for example from
                // "3,,7", or a non-numeric one makes int.Parse throw. A null ids string throws
                // too. Either way the request ends as BadRequest.
                List<int> productIDList = ids.Split(",").Select(int.Parse).ToList();

                // The whole parsed list goes to the business layer in one call, so parsing fails
                // before anything is deleted.
                await _productBusinessLayer.DeleteMultipleAsync(productIDList);

                return Ok();
            }
            catch (Exception ex)
            {
                return BadRequest("Error Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns one page of products sorted by the grid's column and direction. The list is
        /// serialized to JSON as the response body.
        /// </summary>
        [Route("[controller]/selectskipandtake")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTake(string sidx, string sord, int page, int rows)
        {
            // Page is 1-based: page 3 with 10 rows gives 20, skipping two full pages. Page 0 gives
            // a negative start index.
            int startRowIndex = (page * rows) - rows;

            // Sort is built as "sidx sord", normalized and validated. An invalid expression throws
            // ArgumentException, which this action does not catch.
            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        /// <summary>
        /// The filters argument looks like {"rules":[{"field":"ProductName","data":"Chai"}]}. Rules
        /// are applied in order, and every recognized field narrows the query.
        /// </summary>
        [Route("[controller]/selectskipandtakewithfilters")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeWithFilters(string _search, string nd, int rows, int page, string sidx, string sord, string filters = "")
        {
            // Null for a nullable filter and empty for a text filter are the "not filtered" values
            // passed on when no rule names that field.
            int? productID = null;
            string productName = string.Empty;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = string.Empty;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;
      
            if (!String.IsNullOrEmpty(filters))
            {
                // Filters must be a JSON object with a "rules" array. Missing "rules" or malformed
                // JSON throws.
                var jsonResult = JsonConvert.DeserializeObject<Dictionary<string, object>>(filters);
                // Each rule must carry "field" and "data". Fields are matched case-insensitively
                // and unknown fields are ignored. If a field appears twice, the later rule wins.
                // Non-numeric data for a numeric field makes Convert throw, and that exception is
                // not caught here, so it propagates out of the action.
                foreach (dynamic rule in (dynamic)jsonResult["rules"])
                {
                  // Search for ProductID
                    if (rule["field"].Value.ToLower() == "productid")
                    {
                        // A JSON string such as "5" or a JSON number 5 both become 5 here. Text
                        // such as "five" throws FormatException.
                        productID = Convert.ToInt32(rule["data"].Value);
                    }

                  // Search for ProductName
                    if (rule["field"].Value.ToLower() == "productname")
                    {
                        productName = rule["data"].Value;
                    }

                  // Search for SupplierID
                    if (rule["field"].Value.ToLower() == "supplierid")
                    {
                        supplierID = Convert.ToInt32(rule["data"].Value);
                    }

                  // Search for CategoryID
                    if (rule["field"].Value.ToLower() == "categoryid")
                    {
                        categoryID = Convert.ToInt32(rule["data"].Value);
                    }

                  // Search for QuantityPerUnit
                    if (rule["field"].Value.ToLower() == "quantityperunit")
                    {
                        quantityPerUnit = rule["data"].Value;
                    }

                  // Search for UnitPrice
                    if (rule["field"].Value.ToLower() == "unitprice")
                    {
                        // Decimal parsing follows the server's current culture, so the expected
                        // decimal separator depends on it.
                        unitPrice = Convert.ToDecimal(rule["data"].Value);
                    }

                  // Search for UnitsInStock
                    if (rule["field"].Value.ToLower() == "unitsinstock")
                    {
                        unitsInStock = Convert.ToInt16(rule["data"].Value);
                    }

                  // Search for UnitsOnOrder
                    if (rule["field"].Value.ToLower() == "unitsonorder")
                    {
                        unitsOnOrder = Convert.ToInt16(rule["data"].Value);
                    }

                  // Search for ReorderLevel
                    if (rule["field"].Value.ToLower() == "reorderlevel")
                    {
                        reorderLevel = Convert.ToInt16(rule["data"].Value);
                    }

                  // Search for Discontinued
                    if (rule["field"].Value.ToLower() == "discontinued")
                    {
                        // Accepts "true" or "false" in any letter case. Other text, such as "1",
                        // throws FormatException.
                        discontinued = Convert.ToBoolean(rule["data"].Value);
                    }

                }

                // A filter value of -1 means "no filter" for the numeric fields and is turned into
                // null, so the business layer skips that column. Product name, quantity per unit
                // and discontinued get no such reset; a discontinued rule always filters.
                productID = productID == -1 ? null : productID;
                supplierID = supplierID == -1 ? null : supplierID;
                categoryID = categoryID == -1 ? null : categoryID;
                // The comparison is against decimal -1, so a data value of "-1" or "-1.00" both
                // clear the price filter.
                unitPrice = unitPrice == -1 ? null : unitPrice;
                unitsInStock = unitsInStock == -1 ? null : unitsInStock;
                unitsOnOrder = unitsOnOrder == -1 ? null : unitsOnOrder;
                reorderLevel = reorderLevel == -1 ? null : reorderLevel;
            }

            // Computed after the filters so that the same offset formula as the unfiltered
            // endpoints applies. For example, page 2 with 25 rows gives 25.
            int startRowIndex = (page * rows) - rows;
            // When filters is empty, every filter stays null or empty, so this returns an
            // unfiltered page.
            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued, rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        /// <summary>
        /// The query and arguments are the same as SelectSkipAndTake. No totals are calculated in
        /// this method.
        /// </summary>
        [Route("[controller]/selectskipandtakewithtotals")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeWithTotals(string sidx, string sord, int page, int rows)
        {
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        [Route("[controller]/selectskipandtakegroupedbysupplierid")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeGroupedBySupplierID(string sidx, string sord, int page, int rows)
        {
            // Strips the leading grouping column the grid prepends, so "CompanyName asc,
            // ProductName" becomes "ProductName" before validation. Only this exact text with
            // "asc" and a comma-space is removed; other forms are left in place.
            string groupBy = "CompanyName" + " asc" + ", ";
            // For example, sidx "CompanyName asc, UnitPrice" with sord "desc" ends as "UnitPrice
            // desc". A null sidx throws NullReferenceException here, and nothing catches it.
            sidx = sidx.Replace(groupBy, "");
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        [Route("[controller]/selectskipandtakegroupedbycategoryid")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeGroupedByCategoryID(string sidx, string sord, int page, int rows)
        {
            // Same stripping as the supplier grouping, for "CategoryName asc, ".
            string groupBy = "CategoryName" + " asc" + ", ";
            sidx = sidx.Replace(groupBy, "");
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        /// <summary>
        /// Uses the same stripping, offset and query as SelectSkipAndTakeGroupedBySupplierID.
        /// </summary>
        [Route("[controller]/selectskipandtaketotalsgroupedbysupplierid")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeTotalsGroupedBySupplierID(string sidx, string sord, int page, int rows)
        {
            string groupBy = "CompanyName" + " asc" + ", ";
            sidx = sidx.Replace(groupBy, "");
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        /// <summary>
        /// Uses the same stripping, offset and query as SelectSkipAndTakeGroupedByCategoryID.
        /// </summary>
        [Route("[controller]/selectskipandtaketotalsgroupedbycategoryid")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeTotalsGroupedByCategoryID(string sidx, string sord, int page, int rows)
        {
            string groupBy = "CategoryName" + " asc" + ", ";
            sidx = sidx.Replace(groupBy, "");
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(sidx + " " + sord));

            return objProductsList;
        }

        /// <summary>
        /// Returns the business layer's result unchanged. A null product is written with ASP.NET
        /// Core's default no-content handling rather than as a JSON object.
        /// </summary>
        [Route("[controller]/selectbyprimarykey")]
        [HttpGet]
        public async Task<Product> SelectByPrimaryKey(int id)
        {
            Product objProduct = await _productBusinessLayer.SelectByPrimaryKeyAsync(id);

            return objProduct;
        }

        /// <summary>
        /// Gives the grid the total row count so it can work out how many pages exist.
        /// </summary>
        [Route("[controller]/getrecordcount")]
        [HttpGet]
        public async Task<int> GetRecordCount()
        {
            return await _productBusinessLayer.GetRecordCountAsync();
        }

        [Route("[controller]/getrecordcountbysupplierid")]
        [HttpGet]
        public async Task<int> GetRecordCountBySupplierID(int? id)
        {
            // A null id is passed on unchanged; how it is counted is up to the business layer.
            return await _productBusinessLayer.GetRecordCountBySupplierIDAsync(id);
        }

        [Route("[controller]/getrecordcountbycategoryid")]
        [HttpGet]
        public async Task<int> GetRecordCountByCategoryID(int? id)
        {
            // As with the supplier count, a null id is forwarded as is.
            return await _productBusinessLayer.GetRecordCountByCategoryIDAsync(id);
        }

        [Route("[controller]/getrecordcountdynamicwhere")]
        [HttpGet]
        public async Task<int> GetRecordCountDynamicWhere(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            // Every filter binds straight from the query string. The -1-to-null reset used by
            // SelectSkipAndTakeWithFilters does not happen here, so a -1 is sent on as a real
            // value.
            return await _productBusinessLayer.GetRecordCountDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued);
        }

        /// <summary>
        /// Unlike the page-based endpoints, the caller supplies the raw sort text. It still goes
        /// through the same normalization and validation.
        /// </summary>
        [Route("[controller]/selectskipandtakebysortexprsn")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeBySortExprsn(int rows, int startRowIndex, string sortByExpression)
        {
            // Here startRowIndex is the zero-based offset itself, not a page number, unlike the
            // page-based endpoints.
            sortByExpression = GetSortExpression(sortByExpression);

            return await _productBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, sortByExpression);
        }

        [Route("[controller]/selectskipandtakebysupplierid")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeBySupplierID(int? supplierID, string sidx, string sord, int page, int rows)
        {
            // GetSortExpression defaults to ProductID when sidx is empty and sord is asc, as on a
            // grid's first load.
            string sortByExpression = GetSortExpression(sidx + " " + sord);
            // The page-to-offset conversion happens after the sort is built. Neither step depends
            // on the other.
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeBySupplierIDAsync(rows, startRowIndex, sortByExpression, supplierID);

            return objProductsList;
        }

        [Route("[controller]/selectskipandtakebycategoryid")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeByCategoryID(int? categoryID, string sidx, string sord, int page, int rows)
        {
            // An empty sidx with "asc" falls back to ProductID sorting, the same as on the
            // supplier variant.
            string sortByExpression = GetSortExpression(sidx + " " + sord);
            int startRowIndex = (page * rows) - rows;

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeByCategoryIDAsync(rows, startRowIndex, sortByExpression, categoryID);

            return objProductsList;
        }

        [Route("[controller]/selectskipandtakedynamicwhere")]
        [HttpGet]
        public async Task<List<Product>> SelectSkipAndTakeDynamicWhere(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, int rows, int startRowIndex, string sortByExpression)
        {
            // Both the paging offset and the filters arrive as given. Only the sort text is
            // normalized and checked before the query.
            sortByExpression = GetSortExpression(sortByExpression);

            List<Product> objProductsList = await _productBusinessLayer.SelectSkipAndTakeDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued, rows, startRowIndex, sortByExpression);

            return objProductsList;
        }

        [Route("[controller]/selectall")]
        [HttpGet]
        public async Task<List<Product>> SelectAll(string sortByExpression = null)
        {
            // Assigned in exactly one of the two branches below, depending on whether a sort was
            // requested.
            List<Product> objProductsList;
            // With no sort expression, the unsorted overload is used and no validation runs.
            if (string.IsNullOrEmpty(sortByExpression))
            {
                objProductsList = await _productBusinessLayer.SelectAllAsync();
            }
            else
            {
                // A non-empty value that fails validation throws ArgumentException, and nothing in
                // this action catches it.
                sortByExpression = GetSortExpression(sortByExpression);
                objProductsList = await _productBusinessLayer.SelectAllAsync(sortByExpression);
            }

            return objProductsList;
        }

        [Route("[controller]/selectalldynamicwhere")]
        [HttpGet]
        public async Task<List<Product>> SelectAllDynamicWhere(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            // Returns every matching row with no paging. Null filters are forwarded for the
            // business layer to interpret.
            List<Product> objProductsList = await _productBusinessLayer.SelectAllDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued);

            return objProductsList;
        }

        [Route("[controller]/selectproductdropdownlistdata")]
        [HttpGet]
        public async Task<List<Product>> SelectProductDropDownListData()
        {
            // Supplies the data used to fill product drop-down lists. What fields it fills is
            // decided by the business layer.
            List<Product> objProductsList = await _productBusinessLayer.SelectProductDropDownListDataAsync();

            return objProductsList;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every sort string from the endpoints comes through here. The returned value is always
        /// one that ValidateSortExpression accepted.
        /// </summary>
        private string GetSortExpression(string sortByExpression)
        {
            // " asc" is what an empty sidx joined to "asc" produces, so it falls back to
            // ProductID. Otherwise every " asc" is removed, since ascending is the default:
            // "ProductName asc, UnitPrice asc" becomes "ProductName, UnitPrice".
            if (string.IsNullOrEmpty(sortByExpression) || sortByExpression == " asc")
                sortByExpression = "ProductID";
            else if(sortByExpression.Contains(" asc"))
                sortByExpression = sortByExpression.Replace(" asc", "");


            // The fallback and the stripped text are both validated, so a bad column name still
            // throws after normalization.
            return ValidateSortExpression(sortByExpression);
        }

        /// <summary>
        /// Each comma-separated part must be a column made only of letters, digits, underscores or
        /// dots, optionally followed by asc or desc in any case. "ProductName desc, UnitPrice"
        /// passes; "Name(1)" or "ProductName up" throws ArgumentException. Empty or whitespace
        /// input is returned unchanged, so " " built from an empty sidx and sord passes through as
        /// is.
        /// </summary>
        private static string ValidateSortExpression(string sortByExpression)
        {
            if (string.IsNullOrWhiteSpace(sortByExpression))
                return sortByExpression;

            // "ProductName desc, UnitPrice" splits into "ProductName desc" and " UnitPrice". Each
            // part is trimmed before tokenizing.
            foreach (string part in sortByExpression.Split(','))
            {
                // Empty entries are dropped, so repeated spaces between column and direction are
                // accepted. A trailing comma leaves an empty part, which is skipped.
                string[] tokens = part.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);

                if (tokens.Length == 0)
                    continue;

                // Dots allow qualified names such as "p.ProductName". char.IsLetterOrDigit also
                // accepts non-ASCII letters.
                bool validColumn = tokens[0].All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.');
                // A part with three or more tokens, such as "ProductName desc extra", fails this
                // check.
                bool validDirection = tokens.Length == 1 ||
                    (tokens.Length == 2 && (tokens[1].Equals("asc", StringComparison.OrdinalIgnoreCase) || tokens[1].Equals("desc", StringComparison.OrdinalIgnoreCase)));

                // One bad part rejects the whole expression. The message is fixed and does not
                // include the offending text.
                if (!validColumn || !validDirection)
                    throw new ArgumentException("Invalid sort expression.", nameof(sortByExpression));
            }

            // The original string is returned unchanged, not the trimmed tokens. Extra spaces or a
            // trailing comma therefore reach the business layer as given.
            return sortByExpression;
        }
        
        /// <summary>
        /// Insert starts from a new Product. Update loads the stored record first, so properties
        /// not copied below keep their stored values. If no record is found, the null dereference
        /// is caught and returned as BadRequest.
        /// </summary>
        private async Task<IActionResult> AddEditProductAsync(Product model, CrudOperation operation, bool isForListInlineOrListCrud = false)
        {
            // The try spans loading, copying, converting and saving, so a failure at any step
            // yields the same BadRequest shape.
            try
            {
                // Because the field is reassigned on every call, later code in the same controller
                // instance sees the last product built.
                if (operation == CrudOperation.Insert)
                    _product = new Product();
                else
                    _product = await _productBusinessLayer.SelectByPrimaryKeyAsync(model.ProductID);

                // ProductID is copied for inserts too. Whether an insert uses or ignores that
                // value is up to the business layer.
                _product.ProductID = model.ProductID;
                _product.ProductName = model.ProductName;
                _product.SupplierID = model.SupplierID;
                _product.CategoryID = model.CategoryID;
                _product.QuantityPerUnit = model.QuantityPerUnit;
                _product.UnitPrice = model.UnitPrice;
                // These seven properties always come from the model, whichever form sent it, and
                // overwrite the loaded values on update.
                _product.Discontinued = model.Discontinued;

                // Inline and list grids send the three short fields typed. Other forms send them
                // as strings in the Hidden properties, where an empty string means null.
                if (isForListInlineOrListCrud)
                {
                // The typed values, including null, are copied without conversion.
                _product.UnitsInStock = model.UnitsInStock;
                _product.UnitsOnOrder = model.UnitsOnOrder;
                _product.ReorderLevel = model.ReorderLevel;
                }
                else
                {
                // Convert.ToInt16 throws on non-numeric text or on values outside -32768..32767.
                // The catch below turns that into BadRequest.
                if (!string.IsNullOrEmpty(model.UnitsInStockHidden))
                _product.UnitsInStock = Convert.ToInt16(model.UnitsInStockHidden);
                else
                _product.UnitsInStock = null;

                // Follows the same rule as UnitsInStock. For example, "12" becomes 12, "" becomes
                // null, and "abc" throws FormatException.
                if (!string.IsNullOrEmpty(model.UnitsOnOrderHidden))
                _product.UnitsOnOrder = Convert.ToInt16(model.UnitsOnOrderHidden);
                else
                _product.UnitsOnOrder = null;

                // Follows the same rule again. An out-of-range value such as "40000" throws
                // OverflowException, which the catch returns as BadRequest.
                if (!string.IsNullOrEmpty(model.ReorderLevelHidden))
                _product.ReorderLevel = Convert.ToInt16(model.ReorderLevelHidden);
                else
                _product.ReorderLevel = null;
                }

                // The same assembled object goes to InsertAsync or UpdateAsync, chosen by the
                // operation passed in by Insert or Update.
                if (operation == CrudOperation.Insert)
                    await _productBusinessLayer.InsertAsync(_product);
                else
                    await _productBusinessLayer.UpdateAsync(_product);

                // Ok carries no body, so callers learn only that the save completed.
                return Ok();
            }
            catch (Exception ex)
            {
                // The response text is "Error Message: " followed by the exception text, the same
                // format as the delete endpoints use.
                return BadRequest("Error Message: " + ex.Message);
            }
        }
        
        #endregion
    }
}
