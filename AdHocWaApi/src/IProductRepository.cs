/*
 * Declares product data access. Reads return DataTables that ProductBusinessLayer maps into
 * Product objects, counts return ints, and InsertAsync returns the new key. Alongside whole-table
 * and filtered reads, it offers counting and paging restricted to one supplier or one category.
 */
using AdHocWaApi.Models;
using System.Data;

namespace AdHocWaApi.DataRepository
{
    /// <summary>
    /// IProductRepository
    /// </summary>
    /// <remarks>
    /// The Products table's data access, implemented by ProductRepository.
    /// </remarks>
    public interface IProductRepository
    {
        Task<DataTable> SelectByPrimaryKeyAsync(int productID);

        Task<int> GetRecordCountAsync();

        /// <summary>
        /// The key is nullable; how a null is matched is left to the implementation.
        /// </summary>
        Task<int> GetRecordCountBySupplierIDAsync(int? supplierID);

        Task<int> GetRecordCountByCategoryIDAsync(int? categoryID);

        Task<int> GetRecordCountDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID, string? quantityPerUnit,
            decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued);

        /// <summary>
        /// Sort expression first, then start index, then row count; ProductBusinessLayer reorders
        /// its arguments to fit.
        /// </summary>
        Task<DataTable> SelectSkipAndTakeAsync(string sortByExpression, int startRowIndex, int rows);

        /// <summary>
        /// Same order as SelectSkipAndTakeAsync, with the supplier key appended last.
        /// </summary>
        Task<DataTable> SelectSkipAndTakeBySupplierIDAsync(string sortByExpression, int startRowIndex, int rows, int? supplierID);

        Task<DataTable> SelectSkipAndTakeByCategoryIDAsync(string sortByExpression, int startRowIndex, int rows, int? categoryID);

        /// <summary>
        /// The ten filters come before the paging arguments and match
        /// GetRecordCountDynamicWhereAsync, so a page and its total can use the same filter.
        /// </summary>
        Task<DataTable> SelectSkipAndTakeDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
            string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued,
            string sortByExpression, int startRowIndex, int rows);

        Task<DataTable> SelectAllAsync();

        Task<DataTable> SelectAllDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID, string? quantityPerUnit,
            decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued);

        Task<DataTable> SelectProductDropDownListDataAsync();

        Task DeleteAsync(int productID);

        Task<int> InsertAsync(Product objProduct);

        Task UpdateAsync(Product objProduct);
    }
}
