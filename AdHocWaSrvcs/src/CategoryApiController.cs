/*
 * Exposes Category records over HTTP as create, update, delete, count and paged or filtered list
 * endpoints, each handing its work to the injected ICategoryBusinessLayer. Sort input, whether
 * grid-style sidx and sord or a raw expression, passes through BuildSortExpression and
 * GetSortExpression, which accept only names of Category's public properties and otherwise sort by
 * CategoryID. Insert and Update share AddEditCategoryAsync, which fills the _category field before
 * saving it. The delete, insert and update paths turn exceptions into a 400 response carrying the
 * message, while the query endpoints let exceptions propagate.
 */
#pragma warning disable
using System;
using System.Linq;
using System.Dynamic;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

using Newtonsoft.Json;

using AdHocWaApi.Models;
using AdHocWaApi.Domain;
using AdHocWaApi.BusinessLayer;

namespace AdHocWaSrvcs.ApiControllers.Base
{
    [ApiController]
    public class CategoryApiController : ControllerBase
    {
        /// <summary>
        /// Replaced on every insert or update in AddEditCategoryAsync, so the injected instance
        /// only holds a value until the first such call.
        /// </summary>
        private Category _category;
        private readonly ICategoryBusinessLayer _categoryBusinessLayer;
		
        public CategoryApiController(Category category, ICategoryBusinessLayer categoryBusinessLayer)
        {
            _category = category;
            _categoryBusinessLayer = categoryBusinessLayer;
        }

        #region Web API Methods

        [Route("[controller]/insert")]
        [HttpPost]
        public async Task<IActionResult> Insert([FromBody] Category model,
            bool isForListInlineOrListCrud = false)
        {
            // Both Insert and Update return whatever AddEditCategoryAsync produces: 200 with no
            // body, or 400 with the error text.
            var result = await AddEditCategoryAsync(model, CrudOperation.Insert, isForListInlineOrListCrud);
            return result;
        }

        [Route("[controller]/update")]
        [HttpPost]
        public async Task<IActionResult> Update([FromBody] Category model,
            bool isForListInlineOrListCrud = false)
        {
            var result = await AddEditCategoryAsync(model, CrudOperation.Update, isForListInlineOrListCrud);
            return result;
        }

        [Route("[controller]/delete")]
        [HttpDelete]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                await _categoryBusinessLayer.DeleteAsync(id);
                return Ok();
            }
            catch (Exception ex)
            {
                // The exception message is returned in the response body.
                return BadRequest($"Error Message: {ex.Message}");
            }
        }

        [Route("[controller]/deletemultiple")]
        [HttpDelete]
        public async Task<IActionResult> DeleteMultiple(string ids)
        {
            try
            {
                // A comma-separated list such as "3,5,9" becomes [3, 5, 9]. Any piece that is not
                // an integer, an empty string or a null ids value throws here, before
                // DeleteMultipleAsync runs, and ends as a 400.
                var categoryIDList = ids.Split(",").Select(int.Parse).ToList();
                await _categoryBusinessLayer.DeleteMultipleAsync(categoryIDList);
                return Ok();
            }
            catch (Exception ex)
            {
                return BadRequest($"Error Message: {ex.Message}");
            }
        }

        [Route("[controller]/selectskipandtake")]
        [HttpGet]
        public async Task<List<Category>> SelectSkipAndTake(string sidx, string sord, int page, int rows)
        {
            // Pages are counted from 1: page 3 with 10 rows gives start index 20, and page 1 gives
            // 0.
            int startRowIndex = ((page * rows) - rows);

            var objCategoriesList = await _categoryBusinessLayer.SelectSkipAndTakeAsync
                (rows, startRowIndex, GetSortExpression(BuildSortExpression(sidx, sord)));

            return objCategoriesList;
        }

        [Route("[controller]/selectskipandtakewithfilters")]
        [HttpGet]
        public async Task<List<Category>> SelectSkipAndTakeWithFilters(string _search, string nd,
            int rows, int page, string sidx, string sord, string filters = "")
        {
            int? categoryID = default(int?);
            string categoryName = string.Empty;

            if (!string.IsNullOrEmpty(filters))
            {
                // filters is a JSON object whose "rules" array holds objects with "field" and
                // "data"; the values are read as dynamic tokens through .Value.
                var jsonResult = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(filters);
                foreach (var rule in jsonResult["rules"])
                {
                    // Field names match case-insensitively. If a field appears more than once, the
                    // last rule wins, and non-numeric data for categoryid throws an exception that
                    // this method does not catch.
                    if (rule["field"].Value.ToLower() == "categoryid")
                        categoryID = Convert.ToInt32(rule["data"].Value);

                    if (rule["field"].Value.ToLower() == "categoryname")
                        categoryName = rule["data"].Value;
                }

                // A CategoryID of -1 is treated as "no filter" and sent on as null.
                if (categoryID == -1) categoryID = default(int?);
            }

            int startRowIndex = ((page * rows) - rows);

            var objCategoriesList = await _categoryBusinessLayer.SelectSkipAndTakeDynamicWhereAsync(categoryID,
                categoryName, rows, startRowIndex, GetSortExpression(BuildSortExpression(sidx, sord)));

            return objCategoriesList;
        }

        [Route("[controller]/selectskipandtakewithtotals")]
        [HttpGet]
        public async Task<List<Category>> SelectSkipAndTakeWithTotals(string sidx, string sord, int page, int rows)
        {
            int startRowIndex = ((page * rows) - rows);
            
            List<Category> objCategoriesList = await _categoryBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex,
                GetSortExpression(BuildSortExpression(sidx, sord)));
            
            return objCategoriesList;
        }

        [Route("[controller]/selectbyprimarykey")]
        [HttpGet]
        public async Task<Category> SelectByPrimaryKey(int id)
        {
            var objCategory = await _categoryBusinessLayer.SelectByPrimaryKeyAsync(id);
            return objCategory;
        }

        [Route("[controller]/getrecordcount")]
        [HttpGet]
        public async Task<int> GetRecordCount()
        {
            var objCategoriesCount = await _categoryBusinessLayer.GetRecordCountAsync();
            return objCategoriesCount;
        }

        [Route("[controller]/getrecordcountdynamicwhere")]
        [HttpGet]
        public async Task<int> GetRecordCountDynamicWhere(int? categoryID, string categoryName)
        {
            // Takes the same two filters as SelectAllDynamicWhere and
            // SelectSkipAndTakeDynamicWhere, so a count can be paired with a filtered list.
            var objCategoriesCount = await _categoryBusinessLayer.GetRecordCountDynamicWhereAsync(categoryID, categoryName);
            return objCategoriesCount;
        }
        
        [Route("[controller]/selectskipandtakebysortexprsn")]
        [HttpGet]
        public async Task<List<Category>> SelectSkipAndTakeBySortExprsn(int rows, int startRowIndex, string sortByExpression)
        {
            // These take a raw sort expression, not the grid's sidx and sord; it is normalized
            // before use too.
            sortByExpression = GetSortExpression(sortByExpression);

            var objCategoriesList = await _categoryBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, sortByExpression);

            return objCategoriesList;
        }

        [Route("[controller]/selectskipandtakedynamicwhere")]
        [HttpGet]
        public async Task<List<Category>> SelectSkipAndTakeDynamicWhere(int? categoryID, string categoryName, int rows,
            int startRowIndex, string sortByExpression)
        {
            sortByExpression = GetSortExpression(sortByExpression);

            var objCategoriesList = await _categoryBusinessLayer.SelectSkipAndTakeDynamicWhereAsync(categoryID,
                categoryName, rows, startRowIndex, sortByExpression);

            return objCategoriesList;
        }

        [Route("[controller]/selectall")]
        [HttpGet]
        public async Task<List<Category>> SelectAll(string sortByExpression = null)
        {
            List<Category> objCategoriesList;
            
            // With no sort given, the overload without a sort argument is called; any other value
            // is normalized first.
            if (string.IsNullOrEmpty(sortByExpression))
            {
                objCategoriesList = await _categoryBusinessLayer.SelectAllAsync();
            }
            else
            {
                sortByExpression = GetSortExpression(sortByExpression);
                
                objCategoriesList = await _categoryBusinessLayer.SelectAllAsync(sortByExpression);
            }

            return objCategoriesList;
        }

        [Route("[controller]/selectalldynamicwhere")]
        [HttpGet]
        public async Task<List<Category>> SelectAllDynamicWhere(int? categoryID, string categoryName)
        {
            var objCategoriesList = await _categoryBusinessLayer.SelectAllDynamicWhereAsync(categoryID, categoryName);

            return objCategoriesList;
        }
        
        [Route("[controller]/selectcategorydropdownlistdata")]
        [HttpGet]
        public async Task<List<Category>> SelectCategoryDropDownListData()
        {
            var objCategoriesList = await _categoryBusinessLayer.SelectCategoryDropDownListDataAsync();
            return objCategoriesList;
        }
        #endregion

        #region non-api methods
        /// <summary>
        /// Normalizes a sort expression to "Column" or "Column desc" using the property's own
        /// casing. Traces: null, "" or " asc" give "CategoryID"; "categoryname asc" has " asc"
        /// removed, leaving "categoryname", which becomes "CategoryName"; "categoryname DESC"
        /// becomes "CategoryName desc". An unknown column or more than two words falls back to
        /// "CategoryID", and a second word other than desc sorts ascending.
        /// </summary>
        private string GetSortExpression(string sortByExpression)
        {
            if (string.IsNullOrEmpty(sortByExpression) || sortByExpression == " asc")
                sortByExpression = "CategoryID";
            else if (sortByExpression.Contains(" asc"))
                sortByExpression = sortByExpression.Replace(" asc", "");

            var parts = sortByExpression.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string column = (parts.Length == 1 || parts.Length == 2) ? GetSortColumn(parts[0]) : null;

            if (column == null)
                return "CategoryID";

            bool descending = parts.Length == 2 && string.Equals(parts[1], "desc", StringComparison.OrdinalIgnoreCase);
            return descending ? column + " desc" : column;
        }

        /// <summary>
        /// Joins the grid's column and direction into one expression, with any direction other than
        /// desc (case-insensitive) read as asc. For example, sidx "categoryname" and sord "DESC"
        /// give "CategoryName desc". A blank or unknown sidx leaves only " asc" or " desc", and
        /// GetSortExpression then resolves that.
        /// </summary>
        private static string BuildSortExpression(string sidx, string sord)
        {
            string direction = string.Equals(sord?.Trim(), "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
            string column = GetSortColumn(sidx);
            return column == null ? $" {direction}" : $"{column} {direction}";
        }

        /// <summary>
        /// Resolves a client-supplied name against Category's public property names, ignoring case
        /// and surrounding spaces, and returns the property's declared name. Blank or unmatched
        /// input returns null, so only real property names reach a sort expression.
        /// </summary>
        private static string GetSortColumn(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            return typeof(Category).GetProperties()
                .Select(p => p.Name)
                .FirstOrDefault(n => string.Equals(n, name.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// For an insert, a new Category is built. For an update, the stored record is loaded by
        /// model.CategoryID so that properties other than the three copied below keep their stored
        /// values. If the lookup yields no object, the first assignment throws and the catch
        /// returns 400.
        /// </summary>
        private async Task<IActionResult> AddEditCategoryAsync(Category model,
            CrudOperation operation, bool isForListInlineOrListCrud = false)
        {
            try
            {
                if (operation.Equals(CrudOperation.Insert))
                    _category = new Category();
                else
                    _category = await _categoryBusinessLayer.SelectByPrimaryKeyAsync(model.CategoryID);

                // CategoryID is copied on insert as well, so the model's id is passed on to
                // InsertAsync as given.
                _category.CategoryID = model.CategoryID;
                _category.CategoryName = model.CategoryName;
                _category.Description = model.Description;

                if (operation.Equals(CrudOperation.Insert))
                    await _categoryBusinessLayer.InsertAsync(_category);
                else
                    await _categoryBusinessLayer.UpdateAsync(_category);

                return Ok();
            }
            catch (Exception ex)
            {
                return BadRequest($"Error Message: {ex.Message}");
            }
        }

        #endregion
    }
}
