using AdHocWaApi.Models;

namespace AdHocWaApi.ViewModels
{
    /// <summary>
    /// SupplierForeachViewModel
    /// </summary>
    /// <remarks>
    /// One page of suppliers rendered on the server, with its sort and pager figures.
    /// SupplierFieldNames[n, 0] is the sort key of column n and SupplierFieldNames[n, 1] its
    /// display name.
    /// </remarks>
    public class SupplierForeachViewModel
    {
        public List<Supplier>? SupplierData { get; set; }

        public string[,]? SupplierFieldNames { get; set; }

        public int TotalPages { get; set; }

        public int CurrentPage { get; set; }

        public string? FieldToSort { get; set; }

        public string? FieldSortOrder { get; set; }

        public string? FieldToSortWithOrder { get; set; }

        public int NumberOfPagesToShow { get; set; }

        public int StartPage { get; set; }

        public int EndPage { get; set; }

        public List<string>? UnsortableFields { get; set; }
    }
}
