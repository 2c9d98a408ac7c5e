/*
 * Declares the supplier operations: reads by key, by an eleven-column filter, by page or in full,
 * record counts, drop-down data, and insert, update and delete. Unlike the product operations,
 * there are no reads or counts restricted to a foreign key.
 */
using AdHocWaApi.Models;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// ISupplierBusinessLayer
    /// </summary>
    /// <remarks>
    /// What SupplierApiController calls, implemented by SupplierBusinessLayer.
    /// </remarks>
    public interface ISupplierBusinessLayer
    {
        Task<Supplier?> SelectByPrimaryKeyAsync(int supplierID);

        Task<int> GetRecordCountAsync();

        /// <summary>
        /// Each filter is nullable, and the implementation passes them on unchanged in this order,
        /// region1 included.
        /// </summary>
        Task<int> GetRecordCountDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle, string? address,
            string? city, string? region1, string? postalCode, string? country, string? phone, string? fax);

        Task<List<Supplier>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortByExpression);

        /// <summary>
        /// The paging arguments follow the eleven filters and keep the rows, startRowIndex,
        /// sortByExpression order used by SelectSkipAndTakeAsync.
        /// </summary>
        Task<List<Supplier>> SelectSkipAndTakeDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
            string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax, int rows,
            int startRowIndex, string sortByExpression);

        Task<List<Supplier>> SelectAllAsync();

        Task<List<Supplier>> SelectAllAsync(string sortByExpression);

        Task<List<Supplier>> SelectAllDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
            string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax);

        Task<List<Supplier>> SelectSupplierDropDownListDataAsync();

        Task<int> InsertAsync(Supplier supplier);

        Task UpdateAsync(Supplier supplier);

        Task DeleteAsync(int supplierID);

        Task DeleteMultipleAsync(List<int> supplierIDList);
    }
}
