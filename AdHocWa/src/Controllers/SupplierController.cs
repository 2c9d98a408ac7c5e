/*
 * Serves the supplier pages of an MVC front end that holds no data of its own. Every read, count,
 * save and delete is an HTTP call through Functions to a SupplierApi endpoint, with request bodies
 * and results carried as JSON. The form actions (Add, Update, Unbound) bind a SupplierViewModel,
 * and ValidateAndSave sends it through AddEditSupplierAsync, then either redirects or shows the
 * form again with errors. The grid and list actions answer scripts with JSON or BadRequest, while
 * ListForeach builds a server-paged table. The injected Supplier and view-model objects are shared
 * fields that GetViewModel and FillModelByPrimaryKeyAsync overwrite before each view is returned.
 */
using AdHocWaApi;
using AdHocWaApi.Domain;
using AdHocWaApi.Models;
using AdHocWaApi.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AdHocWa.Controllers
{
  public class SupplierController : Controller
  {
    /// <summary>
    /// FillModelByPrimaryKeyAsync fills this object field by field, and the ListCrud post replaces
    /// it with the deserialized record. The Details and Update views are built from it.
    /// </summary>
    private Supplier _supplier;
    /// <summary>
    /// A single view model is reused by every action. GetViewModel resets its Supplier, operation,
    /// controller, action and return URL each time, so these five fields never carry over from an
    /// earlier call.
    /// </summary>
    private SupplierViewModel _supplierViewModel;
    /// <summary>
    /// ListForeach fills this with the page of rows, the column names, the sort state and the pager
    /// bounds before rendering.
    /// </summary>
    private SupplierForeachViewModel _supplierForEachViewModel;

    /// <summary>
    /// All three objects come from dependency injection. The controller keeps and mutates them
    /// rather than creating its own.
    /// </summary>
    public SupplierController(Supplier supplier, 
                             SupplierViewModel supplierViewModel,
                             SupplierForeachViewModel supplierForeachViewModel)
    {
      _supplier = supplier;
      _supplierViewModel = supplierViewModel;
      _supplierForEachViewModel = supplierForeachViewModel;
    }

    public IActionResult Index() 
    { 
      return View(); 
    }

    /// <summary>
    /// Shows the form for a new supplier. urlReferrer becomes the form's return URL, and the
    /// ListCrudRedirect page is used when it is absent.
    /// </summary>
    public IActionResult Add(string urlReferrer = null) 
    {
      return GetAddViewModel(urlReferrer);
    }

    /// <summary>
    /// The antiforgery token is checked first. Validation, saving and the choice between
    /// redirecting and showing the form again all happen in ValidateAndSave.
    /// </summary>
    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> Add(SupplierViewModel viewModel, string returnUrl) 
    {
      return await 
          ValidateAndSave(CrudOperation.Add, viewModel, returnUrl);
    }
    
    /// <summary>
    /// Loads the supplier by id from the API before the edit form is shown.
    /// </summary>
    public async Task<IActionResult> Update(int id, string urlReferrer = null) 
    { 
      return await GetUpdateViewModelAsync(id, urlReferrer);
    }

    [HttpPost, ValidateAntiForgeryToken]
    public async Task<IActionResult> Update(int id, SupplierViewModel viewModel, string returnUrl) 
    {
      // ValidateAndSave checks ModelState again. This earlier test sends a post that failed
      // binding straight back to the form, which is rebuilt from the record reloaded by id.
      if (ModelState.IsValid)
        return await 
          ValidateAndSave(CrudOperation.Update, viewModel, returnUrl, id);

      return await GetUpdateViewModelAsync(id, returnUrl);      
    }

    /// <summary>
    /// The record is fetched by id, and urlReferrer is passed through unchanged as the view's
    /// return URL.
    /// </summary>
    public async Task<IActionResult> Details(int id, string urlReferrer) 
    {
      await FillModelByPrimaryKeyAsync(id);
      _supplierViewModel = GetViewModel("Details", "Supplier", urlReferrer, _supplier);
      return View(_supplierViewModel);
    }

    public IActionResult ListCrudRedirect() { return View(); }

    public IActionResult ListReadOnly() { return View(); }

    /// <summary>
    /// Sets the shared view model's action and controller names. The view is rendered without a
    /// model argument.
    /// </summary>
    public IActionResult ListCrud() 
    {
      _supplierViewModel = GetViewModel("ListCrud", "Supplier");
      return View(); 
    }
    
    /// <summary>
    /// Saves from the ListCrud grid script. serializedData is a JSON Supplier. An inputSubmit of
    /// exactly "Update" chooses an update; any other value, including null, means an insert.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> ListCrud(string inputSubmit, string serializedData) 
    {
      _supplier = JsonConvert.DeserializeObject<Supplier>(serializedData);
      _supplierViewModel.Supplier = _supplier;
      
      if (ModelState.IsValid)
      {
        var operation = CrudOperation.Add;
        if (inputSubmit == "Update") operation = CrudOperation.Update;
        
        try
        {
          var result = await AddEditSupplierAsync(_supplierViewModel, operation, true);
          // AddEditSupplierAsync returns Ok only on a success status. A BadRequest carrying the
          // API's reason phrase is passed straight back to the script.
          if (!(result is OkResult)) return result;
        }
        catch (Exception ex)
        {
          // An exception thrown while saving becomes a model-level error, which the check below
          // returns as a 400 with the ModelState contents.
          ModelState.AddModelError("", ex.Message);
        }
      }

      if (!ModelState.IsValid) return BadRequest(ModelState);
      // The script receives true only when binding was valid and the API accepted the record.
      return Json(true);
    }

    public IActionResult ListSearch()
    {
      _supplierViewModel = GetViewModel("ListSearch", "Supplier");
      return View();
    }

    public IActionResult ListScrollLoad() { return View(); }
    
    public IActionResult ListInline() 
    {
      _supplierViewModel = GetViewModel("ListInline", "Supplier");
      return View(); 
    }
    
    [HttpPost]
    public async Task<IActionResult> ListInlineAdd([FromBody] string modelString) 
    {
      return await ListInlineAddOrUpdate(modelString, CrudOperation.Add);
    }
    
    [HttpPost]
    public async Task<IActionResult> ListInlineUpdate([FromBody] string modelString) 
    {
      return await ListInlineAddOrUpdate(modelString, CrudOperation.Update);
    }

    /// <summary>
    /// page defaults to 1 when missing. sidx names the sort column and sord the direction; both are
    /// escaped for the API, and null becomes an empty value.
    /// </summary>
    public async Task<IActionResult> ListForeach(string sidx, string sord, int? page) 
    {
      // The page size and the number of page links in the pager come from Functions' shared grid
      // settings.
      var rows = Functions.GetGridNumberOfRows();
      int numberOfPagesToShow = Functions.GetGridNumberOfPagesToShow();

      var currentPage = page == null ? 1 : Convert.ToInt32(page);

      string responseBody = await Functions.HttpClientGetAsync(
                              "SupplierApi/GetRecordCount/");
      // The total count is fetched first because GetStartRowIndexAndTotalPages needs it to work
      // out the page count for the pager.
      int totalRecords = JsonConvert.DeserializeObject<int>(responseBody);
      (int startRowIndex, int totalPages) = 
        Functions.GetStartRowIndexAndTotalPages(currentPage, rows, totalRecords);

      // Get the data for the current page and sort.
      List<Supplier> objSuppliersList = null;
      // This endpoint pages by page number rather than by start row. It receives rows, page, and
      // the sort column and direction.
      string responseBody2 = await Functions.HttpClientGetAsync(
                              "SupplierApi/SelectSkipAndTake/?rows=" + 
                              rows.ToString() + "&page=" + currentPage.ToString() + 
                              "&sidx=" + EncodeQueryValue(sidx) + "&sord=" + EncodeQueryValue(sord));

      // An empty body leaves the list null, and the view model receives it as it is.
      if (!String.IsNullOrEmpty(responseBody2))
        objSuppliersList = JsonConvert.DeserializeObject<List<Supplier>>(responseBody2);

      // Get field names; format is fieldNames[n, 0] for sorting key and fieldNames[n, 1] for display name
      var fieldNames = new string[,] { { "SupplierID", "Supplier ID" }, 
        { "CompanyName", "Company Name" }, { "ContactName", "Contact Name" }, 
        { "ContactTitle", "Contact Title" }, { "Address", "Address" }, 
        { "City", "City" }, { "Region1", "Region1" }, 
        { "PostalCode", "Postal Code" }, { "Country", "Country" }, 
        { "Phone", "Phone" }, { "Fax", "Fax" }, 
        { "HomePage", "Home Page" } };

      // Column keys added here reach the view as UnsortableFields. HomePage is the only one.
      var unsortableFields = new List<string>();

      // Make sure to add any image or unsortable fields to field name list unsortableFields.
      unsortableFields.Add("HomePage");   
      
      _supplierForEachViewModel.SupplierData = objSuppliersList;
      _supplierForEachViewModel.SupplierFieldNames = fieldNames;
      _supplierForEachViewModel.TotalPages = totalPages;
      _supplierForEachViewModel.CurrentPage = currentPage;
      // With no sort requested, the defaults are SupplierID ascending. FieldToSortWithOrder joins
      // column and direction and then trims, so sidx "City" with a null sord gives "City", and
      // with sord "desc" it gives "City desc".
      _supplierForEachViewModel.FieldToSort = String.IsNullOrEmpty(sidx) ? "SupplierID" : sidx;
      _supplierForEachViewModel.FieldSortOrder = String.IsNullOrEmpty(sord) ? "asc" : sord;
      _supplierForEachViewModel.FieldToSortWithOrder = 
                      String.IsNullOrEmpty(sidx) ? "SupplierID" : (sidx + " " + sord).Trim();
      _supplierForEachViewModel.NumberOfPagesToShow = numberOfPagesToShow;
      // Functions computes the first and last visible page links, and totalPages bounds the last
      // one.
      _supplierForEachViewModel.StartPage = Functions.GetPagerStartPage(currentPage, numberOfPagesToShow);
      _supplierForEachViewModel.EndPage = Functions.GetPagerEndPage(
                     _supplierForEachViewModel.StartPage, numberOfPagesToShow, totalPages);
      _supplierForEachViewModel.UnsortableFields = unsortableFields;

      return View(_supplierForEachViewModel);
    }
    
    public IActionResult ListMultipleDelete() { return View(); }

    /// <summary>
    /// This form is not tied to a stored record. It has no Supplier and no operation, and it
    /// returns to /Home.
    /// </summary>
    public IActionResult Unbound() 
    { 
      _supplierViewModel = GetViewModel("Unbound", "Supplier", "/Home");
      return View(_supplierViewModel); 
    }
    
    [HttpPost, ValidateAntiForgeryToken]
    public IActionResult Unbound(SupplierViewModel viewModel, string returnUrl) 
    {
      // A valid post saves nothing. It redirects to returnUrl only when Url.IsLocalUrl accepts it,
      // and otherwise to Home/Index. An invalid post shows the form again.
      if (ModelState.IsValid) 
      {
        if (Url.IsLocalUrl(returnUrl))
        { 
          return Redirect(returnUrl);
        }
        else
        {
          return RedirectToAction(nameof(Index), "Home");
        }
      }

      _supplierViewModel = GetViewModel("Unbound", "Supplier", "/Home");
      return View(_supplierViewModel);      
    }

    /// <summary>
    /// Deletes one supplier through the API. The script gets true on a success status, a 400 with
    /// the API's reason phrase on failure, or a bare 400 when no response object came back.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> Delete(int id)
    {
      var response = await Functions.HttpClientDeleteAsync("SupplierApi/Delete/?id=" + id.ToString());

      if (response != null)
      {
        if (response.IsSuccessStatusCode) return Json(true);
        return BadRequest(response.ReasonPhrase);
      }

      return BadRequest();
    }

    [HttpPost]
    public async Task<IActionResult> DeleteMultiple(string ids)
    {
      // ids goes to the API as a single escaped query value, in whatever format
      // SupplierApi/DeleteMultiple expects.
      var response = await Functions.HttpClientDeleteAsync(
        "SupplierApi/DeleteMultiple?ids=" + EncodeQueryValue(ids));

      if (response != null)
      {
        if (response.IsSuccessStatusCode) return Json(true);
        return BadRequest(response.ReasonPhrase);
      }

      return BadRequest();
    }

    private IActionResult GetAddViewModel(string returnUrl = null)
    {
      // An empty string is treated like null, so both fall back to the ListCrudRedirect page.
      var urlReferrer = string.IsNullOrEmpty(returnUrl) ? "/Supplier/ListCrudRedirect" : returnUrl;
      _supplierViewModel = GetViewModel("Add", "Supplier", urlReferrer, null, CrudOperation.Add);
      return View(_supplierViewModel);
    }

    private async Task<IActionResult> GetUpdateViewModelAsync(int id, 
                                                              string urlReferrer)
    {
      // Reloads _supplier from the API and shows the edit form built from it, along with any model
      // errors already recorded.
      await FillModelByPrimaryKeyAsync(id);
      _supplierViewModel = GetViewModel("Update", "Supplier", urlReferrer, 
                                        _supplier, CrudOperation.Update);
      return View(_supplierViewModel);
    }

    // Called by Add and Update (including List inline).
    private async Task<IActionResult> AddEditSupplierAsync(
      SupplierViewModel viewModel, 
      CrudOperation operation,
      bool isForListInlineOrListCrud = false)

    {
      // Posts the Supplier as a JSON body to either Insert or Update. isForListInlineOrListCrud is
      // sent as "True" or "False", the text that bool.ToString produces.
      var model = viewModel.Supplier;

      // Serialize Supplier object for Http Body.
      string serializedModel = JsonConvert.SerializeObject(model);

      // Call Web Api url to save.
      var webApiUrl = "SupplierApi/Insert?isForListInlineOrListCrud=" + isForListInlineOrListCrud.ToString();
      if (operation == CrudOperation.Update) webApiUrl = 
        "SupplierApi/Update?isForListInlineOrListCrud=" + isForListInlineOrListCrud.ToString();

      var response = await Functions.HttpClientPostAsync(webApiUrl, serializedModel);

      // There are three outcomes: Ok on a success status, BadRequest with the API's reason phrase
      // on a failure status, and a bare BadRequest when Functions returns no response. Callers
      // test for OkResult to detect success.
      if (response != null)
      {
        if (response.IsSuccessStatusCode) return Ok(); 
        return BadRequest(response.ReasonPhrase);
      }

      return BadRequest();

    }

    /// <summary>
    /// Resets every view field of the shared view model and returns that same instance, so callers
    /// that assign the result to _supplierViewModel keep one object. Arguments left out clear their
    /// fields: Supplier becomes null, Operation becomes None and the return URL becomes null.
    /// </summary>
    private SupplierViewModel GetViewModel(string actionName, 
                                            string controllerName = "Supplier", 
                                            string returnUrl = null,
                                            Supplier objSupplier = null,
                                            CrudOperation operation = CrudOperation.None)
    {
      _supplierViewModel.Supplier = objSupplier;
      _supplierViewModel.Operation = operation;
      _supplierViewModel.ViewControllerName = controllerName;
      _supplierViewModel.ViewActionName = actionName;
      _supplierViewModel.ViewReturnUrl = returnUrl;
      return _supplierViewModel;
    }

    /// <summary>
    /// Used by the Add and Update posts. Only Add and Update are accepted, and None throws at once.
    /// id is needed only for Update, where it reloads the record if the form has to be shown again.
    /// </summary>
    private async Task<IActionResult> ValidateAndSave(CrudOperation operation,
                                                      SupplierViewModel supplierViewModel,
                                                      string returnUrl,
                                                      int? id = null)
    {
      if (operation == CrudOperation.None)
        throw new ArgumentException("operation = CrudOperation.None is not valid for the ValidateAndSave method.");

      if (ModelState.IsValid)
      {
        try
        {
          var result = await AddEditSupplierAsync(supplierViewModel, operation);
          // A non-Ok result is turned into an exception so a single catch handles every failure.
          // ObjectResult.Value carries the reason phrase. A bare BadRequest is not an
          // ObjectResult, so the message then ends right after the colon.
          if (!(result is OkResult))
            throw new Exception("The supplier was not saved: " + (result as ObjectResult)?.Value);

          // Only a local returnUrl is followed. Anything else, including null, goes to
          // ListCrudRedirect.
          if (Url.IsLocalUrl(returnUrl))
          {
            return Redirect(returnUrl);
          }
          else
          {
            return RedirectToAction(nameof(ListCrudRedirect), "Supplier");
          }
        }
        catch (Exception ex)
        {
          // The inner exception's message is used when there is one, and the outer message
          // otherwise.
          if (ex.InnerException != null) ModelState.AddModelError("", ex.InnerException.Message);
            else ModelState.AddModelError("", ex.Message);
        }
      }

      // Reached when the model was invalid or saving failed. The form is rebuilt for the same
      // operation, and returnUrl is kept.
      if (operation == CrudOperation.Add) 
        return GetAddViewModel(returnUrl);
        
      return await GetUpdateViewModelAsync(id.Value, returnUrl);
    }

    private async Task FillModelByPrimaryKeyAsync(int supplierID)
    {
      string responseBody = await Functions.HttpClientGetAsync(
                              "SupplierApi/SelectByPrimaryKey/?id=" + supplierID.ToString());
      var objSupplier = JsonConvert.DeserializeObject<Supplier>(responseBody);
      // Each property of the API's record is copied into the injected _supplier rather than
      // replacing the object, so the field keeps referring to the same instance.
      _supplier.SupplierID = objSupplier.SupplierID;
      _supplier.CompanyName = objSupplier.CompanyName;
      _supplier.ContactName = objSupplier.ContactName;
      _supplier.ContactTitle = objSupplier.ContactTitle;
      _supplier.Address = objSupplier.Address;
      _supplier.City = objSupplier.City;
      _supplier.Region1 = objSupplier.Region1;
      _supplier.PostalCode = objSupplier.PostalCode;
      _supplier.Country = objSupplier.Country;
      _supplier.Phone = objSupplier.Phone;
      _supplier.Fax = objSupplier.Fax;
      _supplier.HomePage = objSupplier.HomePage;
    }
    
    private async Task<IActionResult> ListInlineAddOrUpdate(string modelString,
                                                            CrudOperation operation)
    {
      // Add brackets since DeserializeObject by itself will not work. 
      _supplierViewModel.Supplier = 
        JsonConvert.DeserializeObject<Supplier>("{" + modelString + "}");
      
      var result = await AddEditSupplierAsync(_supplierViewModel, operation, true);
      // A failed save returns AddEditSupplierAsync's BadRequest as it is. Success answers true.
      if (!(result is OkResult)) return result;

      return Json(true);
    }

    private static string EncodeQueryValue(string value)
    {
      // Null becomes an empty string, so the query keeps the parameter with no value. Other text
      // is percent-escaped; for example, "a b&c" becomes "a%20b%26c".
      return value == null ? String.Empty : Uri.EscapeDataString(value);
    }
    
    /// <summary>
    /// Shapes a page of suppliers for the grid script. total is the page count, page is the current
    /// page and records is the total row count. Each row is {i, cell}, where i is the SupplierID
    /// and cell holds the twelve columns as strings, in the same order as ListForeach's field
    /// names.
    /// </summary>
    private JsonResult GetJsonData(List<Supplier> objSuppliersList, 
                              int totalPages,
                              int page,
                              int totalRecords)
    {
      // A null list, which comes from an empty API body, yields zero counts and null rows whatever
      // the other arguments are.
      if (objSuppliersList == null)
      {
        return Json(new { total = 0, page = 0, records = 0, rows = (object)null });
      }

      var rowData = new {total = totalPages, page, records = totalRecords, 
        rows = (from objSupplier 
               in objSuppliersList 
               select 
               new {i = objSupplier.SupplierID, cell = new string[] {
                  objSupplier.SupplierID.ToString(), objSupplier.CompanyName, objSupplier.ContactName, 
                  objSupplier.ContactTitle, objSupplier.Address, 
                  objSupplier.City, objSupplier.Region1, 
                  objSupplier.PostalCode, objSupplier.Country, 
                  objSupplier.Phone, objSupplier.Fax, 
                  objSupplier.HomePage 
               }
        }).ToArray()
      };

      return Json(rowData);                                 
    }

    public async Task<IActionResult> GridData(string sidx, 
                                              string sord, 
                                              int page, 
                                              int rows)
    {
      // This is the unfiltered grid feed. It gets the count first, then the requested page by rows
      // and page number, and returns both through GetJsonData.
      string responseBody = await Functions.HttpClientGetAsync(
                              "SupplierApi/GetRecordCount/");
      int totalRecords = JsonConvert.DeserializeObject<int>(responseBody);
      (int startRowIndex, int totalPages) = 
        Functions.GetStartRowIndexAndTotalPages(page, rows, totalRecords);

      // Get the data for the current page and sort.
      List<Supplier> objSuppliersList = null;
      string responseBody2 = await Functions.HttpClientGetAsync(
                              "SupplierApi/SelectSkipAndTake/?rows=" + 
                              rows.ToString() + "&page=" + page.ToString() + 
                              "&sidx=" + EncodeQueryValue(sidx) + "&sord=" + EncodeQueryValue(sord));

      if (!String.IsNullOrEmpty(responseBody2))
        objSuppliersList = JsonConvert.DeserializeObject<List<Supplier>>(responseBody2);

      return GetJsonData(objSuppliersList, totalPages, page, totalRecords);
    }

    public async Task<IActionResult> GridDataWithFilters(
      string _search, string nd, int rows, int page, 
      string sidx, string sord, string filters = "")
    {
      // Each filter starts out unset: a null ID and empty strings for the text columns.
      int? supplierID = null;
      string companyName = String.Empty;
      string contactName = String.Empty;
      string contactTitle = String.Empty;
      string address = String.Empty;
      string city = String.Empty;
      string region1 = String.Empty;
      string postalCode = String.Empty;
      string country = String.Empty;
      string phone = String.Empty;
      string fax = String.Empty;

      // Each rule whose lowercased field names a column sets that column's filter. Unknown fields
      // are ignored, and a later rule for the same field wins. For example,
      // {"rules":[{"field":"City","data":"Paris"}]} sets only city.
      if (!String.IsNullOrEmpty(filters))
      { 
        var jsonResult = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(filters);         
        foreach (var rule in jsonResult["rules"])
        {
          if (rule["field"].Value.ToLower()=="supplierid") 
            supplierID = Convert.ToInt32(rule["data"].Value);             
          if (rule["field"].Value.ToLower()=="companyname") 
            companyName = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="contactname") 
            contactName = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="contacttitle") 
            contactTitle = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="address") 
            address = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="city") 
            city = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="region1") 
            region1 = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="postalcode") 
            postalCode = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="country") 
            country = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="phone") 
            phone = rule["data"].Value;             
          if (rule["field"].Value.ToLower()=="fax") 
            fax = rule["data"].Value;             
        }                

        // -1 means no supplier-ID filter. It becomes null, which is then concatenated into the
        // query as an empty value.
        if (supplierID == -1) supplierID = null; // Clears grid search toolbar default.
      }

      int totalRecords = 0;
      // The count uses exactly the same filters as the page query below, so totalPages matches the
      // filtered rows.
      string responseBody = await Functions.HttpClientGetAsync(
        "SupplierApi/GetRecordCountDynamicWhere/?supplierID=" + supplierID + 
        "&companyName=" + EncodeQueryValue(companyName) + 
        "&contactName=" + EncodeQueryValue(contactName) + 
        "&contactTitle=" + EncodeQueryValue(contactTitle) + 
        "&address=" + EncodeQueryValue(address) + 
        "&city=" + EncodeQueryValue(city) + 
        "&region1=" + EncodeQueryValue(region1) + 
        "&postalCode=" + EncodeQueryValue(postalCode) + 
        "&country=" + EncodeQueryValue(country) + 
        "&phone=" + EncodeQueryValue(phone) + 
        "&fax=" + EncodeQueryValue(fax));
      totalRecords = JsonConvert.DeserializeObject<int>(responseBody);

      (int startRowIndex, int totalPages) = 
        Functions.GetStartRowIndexAndTotalPages(page, rows, totalRecords);

      // Get the data for the current page and sort.
      List<Supplier> objSuppliersList = null;
      // Unlike GridData, this endpoint pages by startRowIndex from GetStartRowIndexAndTotalPages
      // and takes one sort expression: sidx and sord joined by a space and escaped as one value,
      // as in "City desc".
      string responseBody2 = await Functions.HttpClientGetAsync(
        "SupplierApi/SelectSkipAndTakeDynamicWhere/?supplierID=" + supplierID + 
      "&companyName=" + EncodeQueryValue(companyName) + 
      "&contactName=" + EncodeQueryValue(contactName) + 
      "&contactTitle=" + EncodeQueryValue(contactTitle) + 
      "&address=" + EncodeQueryValue(address) + 
      "&city=" + EncodeQueryValue(city) + 
      "&region1=" + EncodeQueryValue(region1) + 
      "&postalCode=" + EncodeQueryValue(postalCode) + 
      "&country=" + EncodeQueryValue(country) + 
      "&phone=" + EncodeQueryValue(phone) + 
      "&fax=" + EncodeQueryValue(fax) + 
        "&rows=" + rows.ToString() + "&startRowIndex=" + startRowIndex.ToString() +  
        "&sortByExpression=" + EncodeQueryValue(sidx + " " + sord));

      if (!String.IsNullOrEmpty(responseBody2))
        objSuppliersList = JsonConvert.DeserializeObject<List<Supplier>>(responseBody2);

      return GetJsonData(objSuppliersList, totalPages, page, totalRecords);
    }
  }
}
