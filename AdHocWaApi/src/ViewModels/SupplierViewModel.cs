using AdHocWaApi.Domain;
using AdHocWaApi.Models;

namespace AdHocWaApi.ViewModels
{
    /// <summary>
    /// SupplierViewModel
    /// </summary>
    /// <remarks>
    /// The Supplier shown or posted by a page, with the operation and the view names that
    /// SupplierController sets for it.
    /// </remarks>
    public class SupplierViewModel
    {
        public Supplier? Supplier { get; set; }

        public CrudOperation Operation { get; set; }

        public string? ViewControllerName { get; set; }

        public string? ViewActionName { get; set; }

        public string? ViewReturnUrl { get; set; }
    }
}
