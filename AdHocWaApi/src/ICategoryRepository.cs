/*
 * Declares category data access for CategoryBusinessLayer. Reads come back as raw DataTables for
 * the business layer to map, counts and the new key come back as ints, and update and delete
 * return nothing.
 */
using AdHocWaApi.Models;
using System.Data;

namespace AdHocWaApi.DataRepository
{
    /// <summary>
    /// ICategoryRepository
    /// </summary>
    /// <remarks>
    /// The Categories table's data access, implemented by CategoryRepository.
    /// </remarks>
    public interface ICategoryRepository
    {
        Task<DataTable> SelectByPrimaryKeyAsync(int categoryID);

        Task<int> GetRecordCountAsync();

        Task<int> GetRecordCountDynamicWhereAsync(int? categoryID, string? categoryName);

        /// <summary>
        /// Paging arguments run sort, start, rows, the reverse of the business layer's rows-first
        /// order.
        /// </summary>
        Task<DataTable> SelectSkipAndTakeAsync(string sortByExpression, int startRowIndex, int rows);

        Task<DataTable> SelectSkipAndTakeDynamicWhereAsync(int? categoryID, string? categoryName, string sortByExpression, int startRowIndex, int rows);

        Task<DataTable> SelectAllAsync();

        Task<DataTable> SelectAllDynamicWhereAsync(int? categoryID, string? categoryName);

        Task<DataTable> SelectCategoryDropDownListDataAsync();

        Task DeleteAsync(int categoryID);

        Task<int> InsertAsync(Category objCategory);

        Task UpdateAsync(Category objCategory);
    }
}
