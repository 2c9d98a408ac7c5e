/*
 * Calls a product Web API over HTTP with sample values, one private async method per endpoint:
 * full and sorted lists, lookup by key, drop-down data, paging, filtered counts and lists, insert,
 * update and delete. Most methods build their own HttpClient on the base address from
 * Functions.GetWebApiBaseAddress, await one request and turn the JSON body into a Product,
 * Supplier, Category, list of Product or int with Json.NET. The filtered and paged methods build a
 * query string by concatenation and send it through Functions.HttpClientGetAsync instead. Reads
 * that get a non-success status leave their result unset, while writes, deletes and the three
 * fixed-route counts throw. The full-list and by-key reads also fetch each product's supplier and
 * category by key when those IDs are present.
 */
using AdHocWaApi;
using AdHocWaApi.BusinessLayer;
using AdHocWaApi.DataRepository;
using AdHocWaApi.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace AdHocWa.DataAccessLayer.ExecutionOrder
{
    /// <summary>
    /// Holds the three business-layer services it is given and exposes only private methods, each a
    /// self-contained HTTP round trip with no state shared between calls.
    /// </summary>
    public sealed class ProductExample
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards; the methods below reach products,
        /// suppliers and categories through the Web API rather than through these fields.
        /// </summary>
        private readonly IProductBusinessLayer _productBusinessLayer;
        private readonly ISupplierBusinessLayer _supplierBusinessLayer;
        private readonly ICategoryBusinessLayer _categoryBusinessLayer;
        /// <summary>
        /// Stores each service exactly as passed, with no null check, so a null argument is only
        /// noticed when a field is used.
        /// </summary>
        public ProductExample(IProductBusinessLayer productBusinessLayer, ISupplierBusinessLayer supplierBusinessLayer,
                              ICategoryBusinessLayer categoryBusinessLayer)
        {
            _productBusinessLayer = productBusinessLayer;
            _supplierBusinessLayer = supplierBusinessLayer;
            _categoryBusinessLayer = categoryBusinessLayer;
        }
        /// <summary>
        /// Gets every product, orders the list, then looks up each product's supplier and category
        /// one request at a time. As an async void method, it cannot be awaited by a caller, and an
        /// exception after the first await does not come back as a faulted task.
        /// </summary>
        private async void SelectAllAsync()
        {
            // Starts as null so that a non-success status, which skips deserialization, ends at
            // the early return below.
            List<Product> objProductsList = null;

            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("ProductApi/SelectAllAsync");
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    // A JSON array becomes the list; a body of literally "null" also yields null,
                    // which the check below handles the same way as a failed request.
                    objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
                }
            }
            if (objProductsList == null)
                return;
            // Sorts in place with the ByProductName comparison, then reverses, so the loop sees
            // products in the opposite of that comparison's order, e.g. C, B, A instead of A, B,
            // C.
            objProductsList.Sort(ProductBusinessLayer.ByProductName);
            objProductsList.Reverse();
            foreach (Product objProduct in objProductsList)
            {
                // Copies every column into a local so each field's type is visible: nullable for
                // optional columns, plain int, string and bool for ProductID, names and
                // Discontinued.
                int productID = objProduct.ProductID;
                string productName = objProduct.ProductName;
                int? supplierID = objProduct.SupplierID;
                int? categoryID = objProduct.CategoryID;
                string quantityPerUnit = objProduct.QuantityPerUnit;
                decimal? unitPrice = objProduct.UnitPrice;
                Int16? unitsInStock = objProduct.UnitsInStock;
                Int16? unitsOnOrder = objProduct.UnitsOnOrder;
                Int16? reorderLevel = objProduct.ReorderLevel;
                bool discontinued = objProduct.Discontinued;

                // The supplier request is sent only when the product has a SupplierID; for
                // SupplierID 1 the path is "SupplierApi/SelectByPrimaryKey/1".
                if (objProduct.SupplierID.HasValue)
                {
                    using (HttpClient client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                        HttpResponseMessage response = await client.GetAsync("SupplierApi/SelectByPrimaryKey/" + supplierID.Value.ToString());
                        // A non-success status here is passed over without throwing, so one
                        // missing supplier does not stop the loop over the remaining products.
                        if (response.IsSuccessStatusCode)
                        {
                            string responseBody = response.Content.ReadAsStringAsync().Result;
                            Supplier objSupplierRelatedToSupplierID = JsonConvert.DeserializeObject<Supplier>(responseBody);
                        }
                    }
                }
                // Same pattern for the category, awaited after the supplier request, so at most
                // two extra requests run in sequence per product.
                if (objProduct.CategoryID.HasValue)
                {
                    using (HttpClient client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                        HttpResponseMessage response = await client.GetAsync("CategoryApi/SelectByPrimaryKey/" + categoryID.Value.ToString());
                        if (response.IsSuccessStatusCode)
                        {
                            string responseBody = response.Content.ReadAsStringAsync().Result;
                            Category objCategoryRelatedToCategoryID = JsonConvert.DeserializeObject<Category>(responseBody);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asks the server for the full list already sorted, passing the sort column as the last
        /// path segment instead of sorting locally as SelectAllAsync does.
        /// </summary>
        private async void SelectAllWithSortExpression()
        {
            string sortBy = "ProductID";
            List<Product> objProductsList;
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                // With sortBy "ProductID" the path is "ProductApi/SelectAllAsync/ProductID".
                HttpResponseMessage response = await client.GetAsync("ProductApi/SelectAllAsync/" + sortBy);
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
                }
            }
        }

        /// <summary>
        /// Fetches one product by key, then its supplier and category, mirroring the per-item work
        /// in SelectAllAsync for a single record.
        /// </summary>
        private async void SelectByPrimaryKeyAsync()
        {
            int productIDSample = 1;
            // Stays null when the status is not a success, which skips all of the related lookups
            // below.
            Product objProduct = null;

            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                // With productIDSample 1 the path is "ProductApi/SelectByPrimaryKey/1".
                HttpResponseMessage response = await client.GetAsync("ProductApi/SelectByPrimaryKey/" + productIDSample.ToString());
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objProduct = JsonConvert.DeserializeObject<Product>(responseBody);
                }
            }

            // Guards both a failed request and a body that deserializes to null before any field
            // is read.
            if (objProduct != null)
            {
                int productID = objProduct.ProductID;
                string productName = objProduct.ProductName;
                int? supplierID = objProduct.SupplierID;
                int? categoryID = objProduct.CategoryID;
                string quantityPerUnit = objProduct.QuantityPerUnit;
                decimal? unitPrice = objProduct.UnitPrice;
                Int16? unitsInStock = objProduct.UnitsInStock;
                Int16? unitsOnOrder = objProduct.UnitsOnOrder;
                Int16? reorderLevel = objProduct.ReorderLevel;
                bool discontinued = objProduct.Discontinued;

                // Related lookups only for keys that are present, and a non-success status is
                // passed over without throwing, as in SelectAllAsync.
                if (objProduct.SupplierID.HasValue)
                {
                    using (HttpClient client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                        HttpResponseMessage response = await client.GetAsync("SupplierApi/SelectByPrimaryKey/" + supplierID.Value.ToString());
                        if (response.IsSuccessStatusCode)
                        {
                            string responseBody = response.Content.ReadAsStringAsync().Result;
                            Supplier objSupplierRelatedToSupplierID = JsonConvert.DeserializeObject<Supplier>(responseBody);
                        }
                    }
                }
                if (objProduct.CategoryID.HasValue)
                {
                    using (HttpClient client = new HttpClient())
                    {
                        client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                        HttpResponseMessage response = await client.GetAsync("CategoryApi/SelectByPrimaryKey/" + categoryID.Value.ToString());
                        if (response.IsSuccessStatusCode)
                        {
                            string responseBody = response.Content.ReadAsStringAsync().Result;
                            Category objCategoryRelatedToCategoryID = JsonConvert.DeserializeObject<Category>(responseBody);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the lighter product list meant for a drop-down from its own route; a non-success
        /// status leaves the list unassigned and does nothing else.
        /// </summary>
        private async void SelectProductDropDownListDataAsync()
        {
            List<Product> objProductsList;
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("ProductApi/SelectProductDropDownListDataAsync");
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
                }
            }
        }

        /// <summary>
        /// Builds a new product from fixed sample values and posts it as JSON; ProductID is never
        /// assigned, so it goes out at its default value.
        /// </summary>
        private async void Insert()
        {
            Product objProduct = new Product();
            objProduct.ProductName = "Chai";
            objProduct.SupplierID = 1;
            objProduct.CategoryID = 1;
            objProduct.QuantityPerUnit = "10 boxes x 20 bags";
            // Parsed with the invariant culture, so "18.0000" gives 18 whatever the current culture's
            // decimal separator.
            objProduct.UnitPrice = Convert.ToDecimal("18.0000", CultureInfo.InvariantCulture);
            objProduct.UnitsInStock = 39;
            objProduct.UnitsOnOrder = 0;
            objProduct.ReorderLevel = 10;
            objProduct.Discontinued = false;

            // Json.NET serializes every public property, so null nullable columns are sent as JSON
            // null rather than left out.
            var serializedModel = JsonConvert.SerializeObject(objProduct);

            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());

                // The body is sent as UTF-8 with content type application/json.
                HttpResponseMessage response = await client.PostAsync("ProductApi/InsertAsync", new StringContent(serializedModel, Encoding.UTF8, "application/json"));
                // Any non-success status throws an Exception whose message joins the status code,
                // reason phrase and the request message's text.
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
            }
        }

        /// <summary>
        /// Posts the same sample values as Insert to the update route; the only difference in the
        /// body is ProductID, which identifies the row to change.
        /// </summary>
        private async void UpdateAsync()
        {
            Product objProduct = new Product();
            // Key of the record to update; the other properties carry its new values.
            objProduct.ProductID = 1;
            objProduct.ProductName = "Chai";
            objProduct.SupplierID = 1;
            objProduct.CategoryID = 1;
            objProduct.QuantityPerUnit = "10 boxes x 20 bags";
            objProduct.UnitPrice = Convert.ToDecimal("18.0000", CultureInfo.InvariantCulture);
            objProduct.UnitsInStock = 39;
            objProduct.UnitsOnOrder = 0;
            objProduct.ReorderLevel = 10;
            objProduct.Discontinued = false;

            var serializedModel = JsonConvert.SerializeObject(objProduct);

            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());

                HttpResponseMessage response = await client.PostAsync("ProductApi/UpdateAsync", new StringContent(serializedModel, Encoding.UTF8, "application/json"));
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
            }
        }

        /// <summary>
        /// Deletes a single product whose key is a path segment, so the request goes to
        /// "ProductApi/DeleteAsync/78".
        /// </summary>
        private async void DeleteAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());

                // DeleteAsync sends no body; the key travels only in the path.
                HttpResponseMessage response = await client.DeleteAsync("ProductApi/DeleteAsync/" + 78.ToString());
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
            }
        }

        /// <summary>
        /// Deletes several products in one request by passing their keys as a single
        /// comma-separated query value.
        /// </summary>
        private async void DeleteMultpleAsync()
        {
            string ids = "78, 78";

            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());

                // With the value above the path is "ProductApi/DeleteMultiple/?ids=78, 78",
                // listing the same key twice; the string is appended as it stands with no encoding
                // step.
                HttpResponseMessage response = await client.DeleteAsync("ProductApi/DeleteMultiple/?ids=" + ids);
                if (!response.IsSuccessStatusCode)
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
            }
        }

        /// <summary>
        /// Asks for the total number of products and reads the body as a bare JSON integer.
        /// </summary>
        private async void GetRecordCountAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                // Unlike the paged methods, this route takes no query string; the count covers
                // every row.
                HttpResponseMessage response = await client.GetAsync("ProductApi/GetRecordCountAsync/");
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
                else
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    // A body of "77" deserializes to 77; a body that is not a JSON number makes
                    // DeserializeObject throw.
                    int totalRecordCount = JsonConvert.DeserializeObject<int>(responseBody);
                }
            }
        }

        /// <summary>
        /// Counts products for supplier 1, the key being the last path segment.
        /// </summary>
        private async void GetRecordCountBySupplierIDAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("ProductApi/GetRecordCountBySupplierIDAsync/1");
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
                else
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    int totalRecordCount = JsonConvert.DeserializeObject<int>(responseBody);
                }
            }
        }

        /// <summary>
        /// Counts products for category 1, built the same way as the supplier count.
        /// </summary>
        private async void GetRecordCountByCategoryIDAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Functions.GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("ProductApi/GetRecordCountByCategoryIDAsync/1");
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
                else
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    int totalRecordCount = JsonConvert.DeserializeObject<int>(responseBody);
                }
            }
        }

        /// <summary>
        /// Asks for a filtered product count, sending one query parameter per column.
        /// </summary>
        private async void GetRecordCountDynamicWhereAsync()
        {
            // All filters start unset: Nullable ToString with no value gives empty text and a null
            // string concatenates as empty text, so the query becomes
            // "productID=&productName=&supplierID=&...&discontinued=".
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            Int16? unitsInStock = null;
            Int16? unitsOnOrder = null;
            Int16? reorderLevel = null;
            bool? discontinued = null;
            int totalRecordCount = 0;
            // If a filter is set, its ToString output is appended: a bool gives "True" or "False",
            // and a decimal uses the current culture, so 18.5 may be sent as "18,5" in some
            // cultures.
            string responseBody = await Functions.HttpClientGetAsync("ProductApi/GetRecordCountDynamicWhere/?" +
                                                                                "productID=" + productID.ToString() + "&productName=" + productName +
                                                                                "&supplierID=" + supplierID.ToString() + "&categoryID=" + categoryID.ToString() +
                                                                                "&quantityPerUnit=" + quantityPerUnit + "&unitPrice=" + unitPrice.ToString() +
                                                                                "&unitsInStock=" + unitsInStock.ToString() + "&unitsOnOrder=" + unitsOnOrder.ToString() +
                                                                                "&reorderLevel=" + reorderLevel.ToString() + "&discontinued=" + discontinued.ToString());
            // No empty-body check here, unlike the list methods, so an empty or non-numeric
            // response makes this line throw.
            totalRecordCount = JsonConvert.DeserializeObject<int>(responseBody);
        }

        /// <summary>
        /// Fetches one page of products, sorted on the server, with page number and page size as
        /// query parameters.
        /// </summary>
        private async void SelectSkipAndTakeAsync()
        {
            int numberOfRecordsToRetrieve = 10;
            int page = 1;
            string sortBy = "ProductID";
            string sortOrder = "";
            // With these values the path is
            // "ProductApi/SelectSkipAndTake/?rows=10&page=1&sidx=ProductID&sord=", the sort order
            // sent empty.
            string responseBody = await Functions.HttpClientGetAsync("ProductApi/SelectSkipAndTake/?" +
                                                                            "rows=" + numberOfRecordsToRetrieve.ToString() + "&page=" + page.ToString() +
                                                                            "&sidx=" + sortBy + "&sord=" + sortOrder);
            List<Product> objProductsList;
            // An empty or null body leaves the list unassigned instead of being handed to
            // Json.NET.
            if (!string.IsNullOrEmpty(responseBody))
                objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
        }

        /// <summary>
        /// Same paging request limited to supplier 1, which adds "&amp;supplierID=1" after the sort
        /// parameters.
        /// </summary>
        private async void SelectSkipAndTakeBySupplierIDAsync()
        {
            int numberOfRecordsToRetrieve = 10;
            int page = 1;
            string sortBy = "ProductID";
            string sortOrder = "";
            string responseBody = await Functions.HttpClientGetAsync("ProductApi/SelectSkipAndTakeBySupplierID/?" +
                                                                            "rows=" + numberOfRecordsToRetrieve.ToString() + "&page=" + page.ToString() +
                                                                            "&sidx=" + sortBy + "&sord=" + sortOrder + "&supplierID=" + 1.ToString());
            List<Product> objProductsList;
            if (!string.IsNullOrEmpty(responseBody))
                objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
        }

        /// <summary>
        /// Same paging request limited to category 1, which adds "&amp;categoryID=1" after the sort
        /// parameters.
        /// </summary>
        private async void SelectSkipAndTakeByCategoryIDAsync()
        {
            int numberOfRecordsToRetrieve = 10;
            int page = 1;
            string sortBy = "ProductID";
            string sortOrder = "";
            string responseBody = await Functions.HttpClientGetAsync("ProductApi/SelectSkipAndTakeByCategoryID/?" +
                                                                            "rows=" + numberOfRecordsToRetrieve.ToString() + "&page=" + page.ToString() +
                                                                            "&sidx=" + sortBy + "&sord=" + sortOrder + "&categoryID=" + 1.ToString());
            List<Product> objProductsList;
            if (!string.IsNullOrEmpty(responseBody))
                objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
        }

        /// <summary>
        /// Combines the column filters with paging, but pages by a zero-based start index rather
        /// than by page number.
        /// </summary>
        private async void SelectSkipAndTakeDynamicWhereAsync()
        {
            // Index 0 with rows 10 returns the first ten matching records; a start index of 20
            // would return the third block of ten.
            int startRetrievalFromRecordIndex = 0;
            int numberOfRecordsToRetrieve = 10;
            string sortBy = "ProductID";
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            Int16? unitsInStock = null;
            Int16? unitsOnOrder = null;
            Int16? reorderLevel = null;
            bool? discontinued = null;
            // The filter part matches GetRecordCountDynamicWhereAsync and ends with
            // "&rows=10&startRowIndex=0&sortByExpression=ProductID".
            string responseBody =
                await Functions.HttpClientGetAsync("ProductApi/SelectSkipAndTakeDynamicWhere/?" +
                                                    "productID=" + productID.ToString() + "&productName=" + productName +
                                                    "&supplierID=" + supplierID.ToString() + "&categoryID=" + categoryID.ToString() +
                                                    "&quantityPerUnit=" + quantityPerUnit + "&unitPrice=" + unitPrice.ToString() +
                                                    "&unitsInStock=" + unitsInStock.ToString() + "&unitsOnOrder=" + unitsOnOrder.ToString() +
                                                    "&reorderLevel=" + reorderLevel.ToString() + "&discontinued=" + discontinued.ToString() +
                                                    "&rows=" + numberOfRecordsToRetrieve.ToString() + "&startRowIndex=" + startRetrievalFromRecordIndex.ToString() +
                                                    "&sortByExpression=" + sortBy);
            List<Product> objProductsList;
            if (!string.IsNullOrEmpty(responseBody))
                objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
        }

        /// <summary>
        /// Gets every product that matches the column filters, with no paging or sort parameters.
        /// </summary>
        private async void SelectAllDynamicWhereAsync()
        {
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            Int16? unitsInStock = null;
            Int16? unitsOnOrder = null;
            Int16? reorderLevel = null;
            bool? discontinued = null;
            // With every filter unset, each parameter goes out empty, as in the filtered count.
            string responseBody = await Functions.HttpClientGetAsync("ProductApi/SelectAllDynamicWhere/?" +
                                                                                "productID=" + productID.ToString() + "&productName=" + productName +
                                                                                "&supplierID=" + supplierID.ToString() + "&categoryID=" + categoryID.ToString() +
                                                                                "&quantityPerUnit=" + quantityPerUnit + "&unitPrice=" + unitPrice.ToString() +
                                                                                "&unitsInStock=" + unitsInStock.ToString() + "&unitsOnOrder=" + unitsOnOrder.ToString() +
                                                                                "&reorderLevel=" + reorderLevel.ToString() + "&discontinued=" + discontinued.ToString());
            List<Product> objProductsList;
            // Deserialized only when the body has text; otherwise the list stays unassigned.
            if (!string.IsNullOrEmpty(responseBody))
                objProductsList = JsonConvert.DeserializeObject<List<Product>>(responseBody);
        }
    }
}
