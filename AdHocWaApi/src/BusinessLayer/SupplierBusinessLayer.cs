/*
 * Supplier reads, counts and writes are each passed to a SupplierRepository that the instance
 * creates for itself. Read results arrive as DataTables and are mapped by GetSuppliers, so keyed,
 * paged, filtered and drop-down reads all build Supplier objects the same way. Paging arguments
 * are reordered for the repository, and sorting the full list happens in memory. Multiple deletes
 * run one key at a time. Unlike the category and product layers, this class exposes no name
 * comparison.
 */
using AdHocWaApi.DataRepository;
using AdHocWaApi.Models;
using System.Data;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// SupplierBusinessLayer
    /// </summary>
    /// <remarks>
    /// Calls the SupplierRepository, made with the connection string, and turns its DataTables
    /// into Supplier models.
    /// </remarks>
    public class SupplierBusinessLayer : ISupplierBusinessLayer
    {
        /// <summary>
        /// Set once by the constructor; it is this instance's only route to the data.
        /// </summary>
        private readonly ISupplierRepository _supplierRepository;

        public SupplierBusinessLayer(string connectionString)
        {
            _supplierRepository = new SupplierRepository(connectionString);
        }

        /// <returns>The supplier, or null when no row has that key.</returns>
        public async Task<Supplier?> SelectByPrimaryKeyAsync(int supplierID)
        {
            // An empty table yields an empty list, so FirstOrDefault returns null for an unknown
            // key.
            return GetSuppliers(await _supplierRepository.SelectByPrimaryKeyAsync(supplierID)).FirstOrDefault();
        }

        public async Task<int> GetRecordCountAsync()
        {
            return await _supplierRepository.GetRecordCountAsync();
        }

        public async Task<int> GetRecordCountDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
            string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax)
        {
            // All eleven filters pass through in the same order, with region1 between city and
            // postalCode.
            return await _supplierRepository.GetRecordCountDynamicWhereAsync(supplierID, companyName, contactName, contactTitle, address, city, region1,
                postalCode, country, phone, fax);
        }

        public async Task<List<Supplier>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortByExpression)
        {
            // Reordered for the repository: rows 5, startRowIndex 0 and "CompanyName" become
            // ("CompanyName", 0, 5).
            return GetSuppliers(await _supplierRepository.SelectSkipAndTakeAsync(sortByExpression, startRowIndex, rows));
        }

        public async Task<List<Supplier>> SelectSkipAndTakeDynamicWhereAsync(int? supplierID, string? companyName, string? contactName,
            string? contactTitle, string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax,
            int rows, int startRowIndex, string sortByExpression)
        {
            // The filters keep their order, while sort, start and rows move to the end.
            return GetSuppliers(await _supplierRepository.SelectSkipAndTakeDynamicWhereAsync(supplierID, companyName, contactName, contactTitle, address,
                city, region1, postalCode, country, phone, fax, sortByExpression, startRowIndex, rows));
        }

        public async Task<List<Supplier>> SelectAllAsync()
        {
            return GetSuppliers(await _supplierRepository.SelectAllAsync());
        }

        /// <summary>
        /// All suppliers, sorted by the expression ("Column" or "Column desc").
        /// </summary>
        public async Task<List<Supplier>> SelectAllAsync(string sortByExpression)
        {
            // Loads every supplier unsorted, then sorts the whole list in memory with
            // BusinessLayerFunctions.SortBy.
            return BusinessLayerFunctions.SortBy(await SelectAllAsync(), sortByExpression);
        }

        public async Task<List<Supplier>> SelectAllDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
            string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax)
        {
            return GetSuppliers(await _supplierRepository.SelectAllDynamicWhereAsync(supplierID, companyName, contactName, contactTitle, address, city,
                region1, postalCode, country, phone, fax));
        }

        /// <summary>
        /// SupplierID and CompanyName of every supplier, by name.
        /// </summary>
        public async Task<List<Supplier>> SelectSupplierDropDownListDataAsync()
        {
            return GetSuppliers(await _supplierRepository.SelectSupplierDropDownListDataAsync());
        }

        /// <returns>The new SupplierID.</returns>
        public async Task<int> InsertAsync(Supplier supplier)
        {
            return await _supplierRepository.InsertAsync(supplier);
        }

        public async Task UpdateAsync(Supplier supplier)
        {
            await _supplierRepository.UpdateAsync(supplier);
        }

        public async Task DeleteAsync(int supplierID)
        {
            await _supplierRepository.DeleteAsync(supplierID);
        }

        /// <summary>
        /// Deletes each key in turn; a failure stops at that key.
        /// </summary>
        public async Task DeleteMultipleAsync(List<int> supplierIDList)
        {
            // Each delete finishes before the next starts, and nothing here wraps them in a
            // transaction, so keys before a failing one stay deleted. A repeated key is deleted
            // again.
            foreach (int supplierID in supplierIDList)
                await _supplierRepository.DeleteAsync(supplierID);
        }

        private static List<Supplier> GetSuppliers(DataTable dt)
        {
            // Every column is read by name through BusinessLayerFunctions.GetValue, as a string
            // except the int SupplierID. Only CompanyName is replaced by an empty string when
            // null, so the contact, address and HomePage fields may stay null.
            return dt.Rows.Cast<DataRow>().Select(row => new Supplier
            {
                SupplierID = BusinessLayerFunctions.GetValue<int>(row, "SupplierID"),
                CompanyName = BusinessLayerFunctions.GetValue<string>(row, "CompanyName") ?? string.Empty,
                ContactName = BusinessLayerFunctions.GetValue<string>(row, "ContactName"),
                ContactTitle = BusinessLayerFunctions.GetValue<string>(row, "ContactTitle"),
                Address = BusinessLayerFunctions.GetValue<string>(row, "Address"),
                City = BusinessLayerFunctions.GetValue<string>(row, "City"),
                Region1 = BusinessLayerFunctions.GetValue<string>(row, "Region1"),
                PostalCode = BusinessLayerFunctions.GetValue<string>(row, "PostalCode"),
                Country = BusinessLayerFunctions.GetValue<string>(row, "Country"),
                Phone = BusinessLayerFunctions.GetValue<string>(row, "Phone"),
                Fax = BusinessLayerFunctions.GetValue<string>(row, "Fax"),
                HomePage = BusinessLayerFunctions.GetValue<string>(row, "HomePage")
            }).ToList();
        }
    }
}
