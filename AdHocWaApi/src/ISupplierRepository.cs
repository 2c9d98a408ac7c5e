/*
 * Declares supplier data access: DataTable reads that SupplierBusinessLayer maps into Supplier
 * objects, int counts and new keys, and updates and deletes that return nothing.
 */
using AdHocWaApi.Models;
using System.Data;

namespace AdHocWaApi.DataRepository
{
    /// <summary>
    /// ISupplierRepository
    /// </summary>
    /// <remarks>
    /// The Suppliers table's data access, implemented by SupplierRepository.
    /// </remarks>
    public interface ISupplierRepository
    {
        Task<DataTable> SelectByPrimaryKeyAsync(int supplierID);

        Task<int> GetRecordCountAsync();

        /// <summary>
        /// Eleven nullable filters, in the same order the business layer passes them.
        /// </summary>
        Task<int> GetRecordCountDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle, string? address,
            string? city, string? region1, string? postalCode, string? country, string? phone, string? fax);

        /// <summary>
        /// Sort, start index and row count, in that order, unlike the business layer's rows-first
        /// signature.
        /// </summary>
        Task<DataTable> SelectSkipAndTakeAsync(string sortByExpression, int startRowIndex, int rows);

        /// <summary>
        /// The filters come before the paging arguments, which keep the SelectSkipAndTakeAsync
        /// order.
        /// </summary>
        Task<DataTable> SelectSkipAndTakeDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
            string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax, string sortByExpression,
            int startRowIndex, int rows);

        Task<DataTable> SelectAllAsync();

        Task<DataTable> SelectAllDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle, string? address,
            string? city, string? region1, string? postalCode, string? country, string? phone, string? fax);

        Task<DataTable> SelectSupplierDropDownListDataAsync();

        Task DeleteAsync(int supplierID);

        Task<int> InsertAsync(Supplier objSupplier);

        Task UpdateAsync(Supplier objSupplier);

        string ExampleRepositoryMember();
    }
}
