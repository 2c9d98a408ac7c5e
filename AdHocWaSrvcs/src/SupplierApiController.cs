/*
 * Exposes supplier records over HTTP: each action binds route, query or body values, turns them
 * into arguments for ISupplierBusinessLayer and returns its result, while insert, update and
 * delete turn any exception into a 400 carrying the exception message. The grid reads convert a
 * 1-based page and page size into a skip offset. Every sort string they pass goes through
 * GetSortExpression, which falls back to SupplierID unless the string names a public Supplier
 * property, optionally followed by desc. Insert and Update share AddEditSupplierAsync, which
 * builds or loads an entity in the _supplier field, copies the posted fields onto it and then
 * inserts or updates it.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AdHocWaApi.BusinessLayer;
using Microsoft.AspNetCore.Authorization;
using AdHocWaApi.Models;
using AdHocWaApi.Domain;
using Newtonsoft.Json;
using System.Reflection;

namespace AdHocWaSrvcs.ApiControllers.Base
{
    [ApiController]
    public class SupplierApiController : ControllerBase
    {
        /// <summary>
        /// Starts as the injected instance, but AddEditSupplierAsync replaces it on every insert or
        /// update, so it only carries the entity being saved within that call.
        /// </summary>
        private Supplier _supplier;
        private readonly ISupplierBusinessLayer _supplierBusinessLayer;

        /// <summary>
        /// Both dependencies come from the DI container; the controller keeps no other state.
        /// </summary>
        public SupplierApiController(Supplier supplier, ISupplierBusinessLayer supplierBusinessLayer)
        {
            _supplier = supplier;
            _supplierBusinessLayer = supplierBusinessLayer;
        }

        #region -- Insert, Update and Delete --

        /// <summary>
        /// Sends the posted body through AddEditSupplierAsync as an add; isForListInlineOrListCrud
        /// is bound from the query string and forwarded.
        /// </summary>
        [Route("[controller]/insert")]
        [HttpPost()]
        public async Task<IActionResult> Insert([FromBody] Supplier model, bool isForListInlineOrListCrud = false)
        {
            return await AddEditSupplierAsync(model, CrudOperation.Add, isForListInlineOrListCrud);
        }

        /// <summary>
        /// Takes the same path as Insert but as an edit, so the record named by model.SupplierID is
        /// loaded first and then overwritten field by field.
        /// </summary>
        [Route("[controller]/update")]
        [HttpPost()]
        public async Task<IActionResult> Update([FromBody] Supplier model, bool isForListInlineOrListCrud = false)
        {
            return await AddEditSupplierAsync(model, CrudOperation.Edit, isForListInlineOrListCrud);
        }

        [Route("[controller]/delete")]
        [HttpDelete]
        public async Task<IActionResult> Delete(int id)
        {
            // Any exception from the business layer becomes a 400 whose body is the exception
            // message; success returns an empty 200.
            try
            {
                await _supplierBusinessLayer.DeleteAsync(id);
                return Ok();
            }
            catch (Exception ex)
            {
                return BadRequest("Error Message: " + ex.Message);
            }
        }

        [Route("[controller]/deletemultiple")]
        [HttpDelete]
        public async Task<IActionResult> DeleteMultiple(string ids)
        {
            try
            {
                // ids is a comma-separated list such as "3,7,12", giving [3, 7, 12]. A blank or
                // non-numeric entry makes int.Parse throw, and a null ids throws on Split; both
                // end in the 400 below before DeleteMultipleAsync is reached, so nothing is
                // deleted.
                List<int> supplierIDList = ids.Split(",").Select(int.Parse).ToList();
                await _supplierBusinessLayer.DeleteMultipleAsync(supplierIDList);
                return Ok();
            }
            catch (Exception ex)
            {
                return BadRequest("Error Message: " + ex.Message);
            }
        }
        #endregion

        #region -- SELECT/ JQGrids --

        [Route("[controller]/selectskipandtake")]
        [HttpGet]
        public async Task<List<Supplier>> SelectSkipAndTake(string sidx, string sord, int page, int rows)
        {
            // page is 1-based: page 3 with rows 10 gives startRowIndex 20, so the first 20 rows
            // are skipped and page 1 always starts at 0.
            int startRowIndex = (page * rows) - rows;
            // sidx and sord are first joined by BuildSortExpression and then checked by
            // GetSortExpression; for example sidx "City" with sord "ASC" becomes "City asc" and
            // then "City".
            List<Supplier> objSuppliersList = await _supplierBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(BuildSortExpression(sidx, sord)));
            return objSuppliersList;
        }

        [Route("[controller]/selectskipandtakewithfilters")]
        [HttpGet]
        public async Task<List<Supplier>> SelectSkipAndTakeWithFilters(string _search, string nd, int rows
            , int page, string sidx, string sord, string filters = "")
        {
            // Every filter starts as an empty string and supplierID as null, so any field without
            // a matching rule reaches the business layer with those values.
            int? supplierID = null;
            string companyName = string.Empty;
            string contactName = string.Empty;
            string contactTitle = string.Empty;
            string address = string.Empty;
            string city = string.Empty;
            string region1 = string.Empty;
            string postalCode = string.Empty;
            string country = string.Empty;
            string phone = string.Empty;
            string fax = string.Empty;

            // Filtering Code
            if (!string.IsNullOrEmpty(filters))
            {
                // filters is expected to be a JSON object with a "rules" array whose items carry
                // "field" and "data", e.g. {"rules":[{"field":"City","data":"Berlin"}]}. This
                // action has no catch, so malformed JSON or a missing "rules" key throws out of
                // it.
                Dictionary<string, dynamic> jsonResult = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(filters);
                foreach (var rule in jsonResult["rules"])
                {
                    // Field names are compared after lowering, so "City" and "city" both match.
                    // Unknown fields are ignored, and a repeated field keeps the last rule's data.
                    // Non-numeric supplierid data makes Convert.ToInt32 throw.
                    if (rule["field"].Value.ToLower() == "supplierid") { supplierID = Convert.ToInt32(rule["data"].Value); }
                    if (rule["field"].Value.ToLower() == "companyname") { companyName = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "contactname") { contactName = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "contacttitle") { contactTitle = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "address") { address = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "city") { city = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "region1") { region1 = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "postalcode") { postalCode = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "country") { country = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "phone") { phone = rule["data"].Value; }
                    if (rule["field"].Value.ToLower() == "fax") { fax = rule["data"].Value; }
                }

                // A supplierid of -1 is turned back into null, so it is passed on exactly as if no
                // supplierid rule had been sent.
                if (supplierID == -1)
                    supplierID = null;
            }

            // Uses the same 1-based paging as SelectSkipAndTake: page 1 with rows 25 gives 0, page
            // 2 gives 25.
            int startRowIndex = (page * rows) - rows;

            List<Supplier> objSuppliersList = await _supplierBusinessLayer.SelectSkipAndTakeDynamicWhereAsync(supplierID,
                                                    companyName,
                                                    contactName,
                                                    contactTitle,
                                                    address,
                                                    city,
                                                    region1,
                                                    postalCode,
                                                    country,
                                                    phone,
                                                    fax, rows, startRowIndex, GetSortExpression(BuildSortExpression(sidx, sord)));

            return objSuppliersList;
        }

        [Route("[controller]/selectskipandtakewithtotals")]
        [HttpGet]
        public async Task<List<Supplier>> SelectSkipAndTakeWithTotals(string sidx, string sord, int page, int rows)
        {
            // Makes the same business-layer call as SelectSkipAndTake, so it returns only the
            // requested page of suppliers.
            int startRowIndex = (page * rows) - rows;
            List<Supplier> objSuppliersList = await _supplierBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, GetSortExpression(BuildSortExpression(sidx, sord)));
            return objSuppliersList;
        }

        [Route("[controller]/selectbyprimarykey")]
        [HttpGet]
        public async Task<Supplier> SelectByPrimaryKey(int id)
        {
            // Returns whatever the business layer yields for the id, with no separate not-found
            // handling in this action.
            Supplier objSupplier = await _supplierBusinessLayer.SelectByPrimaryKeyAsync(id);
            return objSupplier;
        }

        [Route("[controller]/getrecordcount")]
        [HttpGet]
        public async Task<int> GetRecordCount()
        {
            return await _supplierBusinessLayer.GetRecordCountAsync();
        }

        [Route("[controller]/getrecordcountdynamicwhere")]
        [HttpGet]
        public async Task<int> GetRecordCountDynamicWhere(int? supplierID, string companyName,
                                                                                 string contactName,
                                                                                 string contactTitle,
                                                                                 string address,
                                                                                 string city,
                                                                                 string region1,
                                                                                 string postalCode,
                                                                                 string country,
                                                                                 string phone,
                                                                                 string fax)
        {
            // Passes the filter values through unchanged; unlike SelectSkipAndTakeWithFilters, a
            // supplierID of -1 is not turned into null here.
            return await _supplierBusinessLayer.GetRecordCountDynamicWhereAsync(supplierID,
                                                                                 companyName,
                                                                                 contactName,
                                                                                 contactTitle,
                                                                                 address,
                                                                                 city,
                                                                                 region1,
                                                                                 postalCode,
                                                                                 country,
                                                                                 phone,
                                                                                 fax);
        }

        [Route("[controller]/selectskipandtakebysortexprsn")]
        [HttpGet]
        public async Task<List<Supplier>> SelectSkipAndTakeBySortExprsn(int rows,
                                                                         int startRowIndex,
                                                                         string sortByExpression)
        {
            // The caller supplies startRowIndex directly, and the sort string skips
            // BuildSortExpression, so it must already be "Column", "Column asc" or "Column desc".
            // "City ASC" is not matched by the case-sensitive " asc" strip and falls back to
            // SupplierID.
            sortByExpression = GetSortExpression(sortByExpression);
            return await _supplierBusinessLayer.SelectSkipAndTakeAsync(rows, startRowIndex, sortByExpression);
        }

        [Route("[controller]/selectskipandtakedynamicwhere")]
        [HttpGet]
        public async Task<List<Supplier>> SelectSkipAndTakeDynamicWhere(int? supplierID,
                                                                                string companyName,
                                                                                string contactName,
                                                                                string contactTitle,
                                                                                string address,
                                                                                string city,
                                                                                string region1,
                                                                                string postalCode,
                                                                                string country,
                                                                                string phone,
                                                                                string fax,
                                                                                int rows,
                                                                                int startRowIndex,
                                                                                string sortByExpression)
        {
            // The raw sort string gets the same check as in the other actions, so anything that is
            // not a Supplier property name plus an optional desc becomes SupplierID.
            sortByExpression = GetSortExpression(sortByExpression);

            List<Supplier> objSuppliersList = await _supplierBusinessLayer.SelectSkipAndTakeDynamicWhereAsync(supplierID,
                                                    companyName,
                                                    contactName,
                                                    contactTitle,
                                                    address,
                                                    city,
                                                    region1,
                                                    postalCode,
                                                    country,
                                                    phone,
                                                    fax, rows, startRowIndex, sortByExpression);
            return objSuppliersList;
        }

        /// <summary>
        /// Selects all records
        /// </summary>
        /// <param name="sortByExpression"></param>
        /// <returns></returns>
        [Route("[controller]/selectall")]
        [HttpGet()]
        public async Task<List<Supplier>> SelectAll(string sortByExpression = null)
        {
            List<Supplier> objSuppliersList;
            // With no sort string, the overload without a sort argument is used; otherwise the
            // string is checked first and may become SupplierID.
            if (string.IsNullOrEmpty(sortByExpression))
            {
                objSuppliersList = await _supplierBusinessLayer.SelectAllAsync();
            }
            else
            {
                sortByExpression = GetSortExpression(sortByExpression);
                objSuppliersList = await _supplierBusinessLayer.SelectAllAsync(sortByExpression);
            }

            return objSuppliersList;
        }

        /// <summary>
        /// Selects all records
        /// </summary>
        /// <param name="supplierID"></param>
        /// <param name="companyName"></param>
        /// <param name="contactName"></param>
        /// <param name="contactTitle"></param>
        /// <param name="address"></param>
        /// <param name="city"></param>
        /// <param name="region1"></param>
        /// <param name="postalCode"></param>
        /// <param name="country"></param>
        /// <param name="phone"></param>
        /// <param name="fax"></param>
        /// <returns></returns>
        [Route("[controller]/selectalldynamicwhere")]
        [HttpGet()]
        public async Task<List<Supplier>> SelectAllDynamicWhere(int? supplierID, string companyName,
                                                                                 string contactName,
                                                                                 string contactTitle,
                                                                                 string address,
                                                                                 string city,
                                                                                 string region1,
                                                                                 string postalCode,
                                                                                 string country,
                                                                                 string phone,
                                                                                 string fax)
        {
            // Returns every matching row, with no paging or sort applied in this action.
            List<Supplier> objSuppliersList = await _supplierBusinessLayer.SelectAllDynamicWhereAsync(supplierID,
                                                    companyName,
                                                    contactName,
                                                    contactTitle,
                                                    address,
                                                    city,
                                                    region1,
                                                    postalCode,
                                                    country,
                                                    phone,
                                                    fax);
            return objSuppliersList;
        }

        /// <summary>
        /// Supplier DropDown List Data
        /// </summary>
        /// <returns></returns>
        [Route("[controller]/selectsupplierdropdownlistdata")]
        [HttpGet]
        public async Task<List<Supplier>> SelectSupplierDropDownListData()
        {
            // Passes straight through; which rows and fields make up the dropdown data is decided
            // by the business layer.
            List<Supplier> objSuppliersList = await _supplierBusinessLayer.SelectSupplierDropDownListDataAsync();
            return objSuppliersList;
        }
        #endregion

        #region -- Private Methods --

        /// <summary>
        /// Returns "Column" or "Column desc" for a public Supplier property, and "SupplierID"
        /// otherwise. Empty input, or the bare " asc" that BuildSortExpression yields for an
        /// unknown column, becomes SupplierID. Otherwise every " asc" is removed, leaving the plain
        /// column name for ascending order. Traces: "CompanyName desc" passes unchanged, "City asc"
        /// becomes "City", and "Foo desc" becomes SupplierID because Foo is not a property.
        /// </summary>
        private string GetSortExpression(string sortByExpression)
        {
            if (string.IsNullOrEmpty(sortByExpression) || sortByExpression == " asc")
                sortByExpression = "SupplierID";
            else
            if (sortByExpression.Contains(" asc"))
                sortByExpression = sortByExpression.Replace(" asc", "");

            // Splitting on spaces with empty entries dropped means "City " (from a null sord)
            // still counts as one part. The check accepts one part, or two where the second is
            // desc in any case, so "City desc extra" falls back.
            string[] parts = sortByExpression.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool isValid = parts.Length >= 1 && parts.Length <= 2
                && IsSortableColumn(parts[0])
                && (parts.Length == 1 || string.Equals(parts[1], "desc", StringComparison.OrdinalIgnoreCase));

            if (!isValid)
                sortByExpression = "SupplierID";
            return sortByExpression;
        }

        /// <summary>
        /// Checks the name against Supplier's public instance properties by reflection, ignoring
        /// case, so the accepted sort columns follow the model's properties; null or empty is
        /// rejected.
        /// </summary>
        private static bool IsSortableColumn(string name)
        {
            return !string.IsNullOrEmpty(name)
                && typeof(Supplier).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Joins a grid column and direction into "column direction". An unknown sidx becomes
        /// empty, and any non-empty sord other than desc becomes asc. E.g. ("Country", " DESC ")
        /// gives "Country desc", while ("Nope", "desc") gives " desc", which GetSortExpression
        /// turns into SupplierID because "desc" is not a property.
        /// </summary>
        private static string BuildSortExpression(string sidx, string sord)
        {
            string column = IsSortableColumn(sidx) ? sidx : string.Empty;
            string direction = sord;
            if (!string.IsNullOrEmpty(sord))
                direction = string.Equals(sord.Trim(), "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
            return column + " " + direction;
        }

        /// <summary>
        /// Add starts from a new Supplier, while Edit loads the stored record by model.SupplierID,
        /// so any properties not copied below keep their stored values. If that lookup yields null,
        /// the first assignment throws and the catch returns a 400.
        /// </summary>
        private async Task<IActionResult> AddEditSupplierAsync(Supplier model, CrudOperation operation, bool isForListInlineOrListCrud = false)
        {
            try
            {
                if (operation == CrudOperation.Add)
                    _supplier = new Supplier();
                else
                    _supplier = await this._supplierBusinessLayer.SelectByPrimaryKeyAsync(model.SupplierID);

                // SupplierID is copied on Add as well, so an insert carries whatever id the client
                // posted.
                _supplier.SupplierID = model.SupplierID;
                _supplier.CompanyName = model.CompanyName;
                _supplier.ContactName = model.ContactName;
                _supplier.ContactTitle = model.ContactTitle;
                _supplier.Address = model.Address;
                _supplier.City = model.City;
                _supplier.Region1 = model.Region1;
                _supplier.PostalCode = model.PostalCode;
                _supplier.Country = model.Country;
                _supplier.Phone = model.Phone;
                _supplier.Fax = model.Fax;
                _supplier.HomePage = model.HomePage;


                // The operation is checked again so that the same copied entity goes to
                // InsertAsync for Add and to UpdateAsync for Edit.
                if (operation == CrudOperation.Add)
                    await _supplierBusinessLayer.InsertAsync(_supplier);
                else
                    await _supplierBusinessLayer.UpdateAsync(_supplier);

                return Ok();
            }
            catch (Exception ex)
            {
                // Failures anywhere in the load, copy or save become a 400 with the exception
                // message; nothing is rethrown to the caller.
                return BadRequest("Error Message: " + ex.Message);
            }

        }


        #endregion
    }
}
