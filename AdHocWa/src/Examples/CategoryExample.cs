/*
 * Shows how a client calls a web API's category endpoints over HTTP. The calls read lists, single
 * records, counts and pages, and insert, update and delete records. Each method either opens its
 * own HttpClient against the address from GetWebApiBaseAddress or calls the HttpClientGetAsync
 * helper, and Json.NET turns the JSON bodies into Category objects or an int. Most reads check the
 * status code or the body before parsing and otherwise keep a null or empty result, while the
 * writes and the plain count throw an Exception on a failure status. The sample arguments are
 * fixed inside each method.
 */
using AdHocWaApi.BusinessLayer;
using AdHocWaApi.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using static AdHocWaApi.Functions;

namespace AdHocWa.Examples
{
    public sealed class CategoryExample
    {
        private readonly ICategoryBusinessLayer _categoryBusinessLayer;


        public CategoryExample(ICategoryBusinessLayer categoryBusinessLayer)
        {
            _categoryBusinessLayer = categoryBusinessLayer;
        }

        /// <summary>
        /// Being async void, these methods cannot be awaited by a caller: each runs until its first
        /// await and then finishes on its own.
        /// </summary>
        private async void SelectAllAsync()
        {
            // Stays null when the service answers with a failure status or no list; the method then
            // returns before the Sort.
            List<Category>? objCategoriesList = null;

            using (var client = new HttpClient())
            {
                // The relative paths below resolve against this address, so the Uri constructor
                // needs an absolute address and throws UriFormatException otherwise. A base
                // without a trailing slash would also lose its last path segment when the two are
                // combined.
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("CategoryApi/SelectAllAsync");
                if (response.IsSuccessStatusCode)
                {
                    // The body is read only on a success status, so an error response is never
                    // parsed as a category list.
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objCategoriesList = JsonConvert.DeserializeObject<List<Category>>(responseBody);
                }
            }

            if (objCategoriesList == null)
                return;

            // Sort then Reverse gives descending order by category name, given that ByCategoryName
            // orders ascending.
            objCategoriesList.Sort(CategoryBusinessLayer.ByCategoryName);
            objCategoriesList.Reverse();

            // The loop only copies each category's three fields into locals, showing how a caller
            // reads the sorted list.
            foreach (var objCategory in objCategoriesList)
            {
                var _categoryID = objCategory.CategoryID;
                var _categoryName = objCategory.CategoryName;
                var _description = objCategory.Description;
            }
        }

        private async void SelectAllWithSortExpression()
        {
            //arrange
            string sortBy = "CategoryID";
            var objCategoriesList = new List<Category>();


            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                // The sort column goes in as an extra path segment, giving
                // CategoryApi/SelectAllAsync/CategoryID. Unlike SelectAllAsync, the list starts
                // empty rather than null, so a failed call leaves an empty list.
                HttpResponseMessage response = await client.GetAsync("CategoryApi/SelectAllAsync/" + sortBy);
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objCategoriesList = JsonConvert.DeserializeObject<List<Category>>(responseBody);
                }
            }

        }

        private async void SelectByPrimaryKeyAsync()
        {
            //arrange
            int categoryIDSample = 1;
            Category? objCategory = null;

            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                // Key 1 becomes the last path segment, CategoryApi/SelectByPrimaryKey/1. On a
                // failure status objCategory stays null, and the null check below skips the reads.
                HttpResponseMessage response = await client.GetAsync("CategoryApi/SelectByPrimaryKey/" + categoryIDSample.ToString());
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objCategory = JsonConvert.DeserializeObject<Category>(responseBody);
                }
            }

            if (objCategory != null)
            {
                var _categoryID = objCategory.CategoryID;
                var _categoryName = objCategory.CategoryName;
                var _description = objCategory.Description;
            }
        }

        private async void SelectCategoryDropDownListDataAsync()
        {
            // Declared without a value, so it is assigned only when the call returns a success
            // status.
            List<Category> objCategoriesList;

            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("CategoryApi/SelectCategoryDropDownListDataAsync");
                if (response.IsSuccessStatusCode)
                {
                    string responseBody = response.Content.ReadAsStringAsync().Result;
                    objCategoriesList = JsonConvert.DeserializeObject<List<Category>>(responseBody);
                }
            }
        }

        private async void Insert()
        {
            // CategoryID is not set here, unlike UpdateAsync, where the value 1 goes out with the
            // body.
            Category objCategory = new Category();
            objCategory.CategoryName = "Beverages";
            objCategory.Description = "Soft drinks, coffees, teas, beers, and ales";

            var serializedModel = JsonConvert.SerializeObject(objCategory);

            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                // The model goes as a UTF-8 string body with content type application/json.
                HttpResponseMessage response = await client.PostAsync("CategoryApi/InsertAsync", new StringContent(serializedModel, System.Text.Encoding.UTF8, "application/json"));
                if (!response.IsSuccessStatusCode)
                {
                    // The message joins the status code, the reason phrase and the text of the
                    // request that HttpClient attached to this response, so a failure shows what
                    // was sent.
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
            }
        }

        private async void UpdateAsync()
        {
            Category objCategory = new Category();
            // Unlike Insert, the body carries CategoryID 1 alongside the name and description.
            objCategory.CategoryID = 1;
            objCategory.CategoryName = "Beverages";
            objCategory.Description = "Soft drinks, coffees, teas, beers, and ales";

            var serializedModel = JsonConvert.SerializeObject(objCategory);

            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                HttpResponseMessage response = await client.PostAsync("CategoryApi/UpdateAsync", new StringContent(serializedModel, System.Text.Encoding.UTF8, "application/json"));
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
            }
        }

        private async void DeleteAsync()
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                // The key 9 is appended as a path segment, giving CategoryApi/DeleteAsync/9.
                HttpResponseMessage response = await client.DeleteAsync("CategoryApi/DeleteAsync/" + (9.ToString()));
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
            }
        }

        private async void DeleteMultpleAsync()
        {
            // The ids travel as one comma-separated query value, so the request ends in ids=9, 9.
            string ids = "9, 9";

            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                HttpResponseMessage response = await client.DeleteAsync("CategoryApi/DeleteMultiple/?ids=" + ids);
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }
            }
        }

        private async void GetRecordCountAsync()
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(GetWebApiBaseAddress());
                HttpResponseMessage response = await client.GetAsync("CategoryApi/GetRecordCountAsync/");
                // Unlike the list reads, a failure status throws here before the body is read, so
                // the int parse below only sees bodies from successful calls.
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Error Status Code: " + response.StatusCode.ToString() + " Error Reason: " + response.ReasonPhrase + " Error Message: " + response.RequestMessage.ToString());
                }

                string responseBody = response.Content.ReadAsStringAsync().Result;
                // The body is expected to be a bare JSON number such as 42, which Json.NET turns
                // into the count.
                int totalRecordCount = JsonConvert.DeserializeObject<int>(responseBody);

            }
        }

        private async void GetRecordCountDynamicWhereAsync()
        {
            //arrange
            int? categoryID = null;
            string? categoryName = null;
            int totalRecordCount = 0;
            // Concatenating a null int? or a null string adds an empty string, so the request is
            // CategoryApi/GetRecordCountDynamicWhere/?categoryID=&categoryName=. The response is
            // parsed without an empty check, unlike the paged reads below.
            string responseBody = await HttpClientGetAsync("CategoryApi/GetRecordCountDynamicWhere/?categoryID=" + categoryID + "&categoryName=" + categoryName);
            totalRecordCount = JsonConvert.DeserializeObject<int>(responseBody);
        }

        private async void SelectSkipAndTakeAsync()
        {
            //arrange
            int numberOfRecordsToRetrieve = 10;
            int page = 1;
            string sortBy = "CategoryID";
            // With sortOrder empty, the query built below reads
            // rows=10&page=1&sidx=CategoryID&sord=, leaving sord with no value.
            string sortOrder = "";
            var objCategoriesList = new List<Category>();

            //act
            string responseBody = await HttpClientGetAsync("CategoryApi/SelectSkipAndTake/?rows=" + numberOfRecordsToRetrieve + "&page=" + page + "&sidx=" + sortBy + "&sord=" + sortOrder);
            // A null or empty body skips parsing, which leaves the empty list set above.
            if (string.IsNullOrEmpty(responseBody) == false)
            {
                objCategoriesList = JsonConvert.DeserializeObject<List<Category>>(responseBody);
            }

        }

        private async void SelectSkipAndTakeDynamicWhereAsync()
        {
            //arrange
            int startRetrievalFromRecordIndex = 0;
            int numberOfRecordsToRetrieve = 10;
            string sortBy = "CategoryID";
            int? categoryID = null;
            string? categoryName = null;
            var objCategoriesList = new List<Category>();

            // This call names the first record by a start index, 0, rather than by a page number,
            // together with rows=10. The null filters again become empty query values.
            string responseBody = await HttpClientGetAsync("CategoryApi/SelectSkipAndTakeDynamicWhere/?categoryID=" + categoryID + "&categoryName=" + categoryName + "&rows=" + numberOfRecordsToRetrieve + "&startRowIndex=" + startRetrievalFromRecordIndex + "&sortByExpression=" + sortBy);
            //act
            if (string.IsNullOrEmpty(responseBody) == false)
            {
                objCategoriesList = JsonConvert.DeserializeObject<List<Category>>(responseBody);
            }

        }

        private async void SelectAllDynamicWhereAsync()
        {
            //arrange
            int? categoryID = null;
            string? categoryName = null;
            var objCategoriesList = new List<Category>();
            // Both filters are null and so become empty query values, and the response is parsed
            // only when the body is not empty.
            string responseBody = await HttpClientGetAsync("CategoryApi/SelectAllDynamicWhere/?categoryID=" + categoryID + "&categoryName=" + categoryName);
            //act
            if (string.IsNullOrEmpty(responseBody) == false)
            {
                objCategoriesList = JsonConvert.DeserializeObject<List<Category>>(responseBody);
            }
        }


    }
}
