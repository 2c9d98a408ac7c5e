/*
 * Declares the product operations: reads by key, by filter, by supplier or by category, paged or
 * whole. It also covers record counts for each of those read paths, drop-down data, and insert,
 * update and delete. Each paged read is paired with a count method that takes the same filter.
 */
using AdHocWaApi.Models;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// IProductBusinessLayer
    /// </summary>
    /// <remarks>
    /// What ProductApiController calls, implemented by ProductBusinessLayer.
    /// </remarks>
    public interface IProductBusinessLayer
    {
        Task<Product?> SelectByPrimaryKeyAsync(int productID);

        Task<int> GetRecordCountAsync();

        /// <summary>
        /// supplierID is nullable; the implementation hands null on unchanged, leaving its meaning
        /// to the repository.
        /// </summary>
        Task<int> GetRecordCountBySupplierIDAsync(int? supplierID);

        Task<int> GetRecordCountByCategoryIDAsync(int? categoryID);

        /// <summary>
        /// The same ten optional filters appear in the count, paged and full dynamic-where methods,
        /// always in this order.
        /// </summary>
        Task<int> GetRecordCountDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID, string? quantityPerUnit,
            decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued);

        Task<List<Product>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortByExpression);

        Task<List<Product>> SelectSkipAndTakeBySupplierIDAsync(int rows, int startRowIndex, string sortByExpression, int? supplierID);

        Task<List<Product>> SelectSkipAndTakeByCategoryIDAsync(int rows, int startRowIndex, string sortByExpression, int? categoryID);

        /// <summary>
        /// The ten filters come first and the paging arguments last, in rows, startRowIndex,
        /// sortByExpression order.
        /// </summary>
        Task<List<Product>> SelectSkipAndTakeDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
            string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, int rows,
            int startRowIndex, string sortByExpression);

        Task<List<Product>> SelectAllAsync();

        Task<List<Product>> SelectAllAsync(string sortByExpression);

        Task<List<Product>> SelectAllDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID, string? quantityPerUnit,
            decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued);

        Task<List<Product>> SelectProductDropDownListDataAsync();

        Task<int> InsertAsync(Product product);

        Task UpdateAsync(Product product);

        Task DeleteAsync(int productID);

        Task DeleteMultipleAsync(List<int> productIDList);
    }
}
