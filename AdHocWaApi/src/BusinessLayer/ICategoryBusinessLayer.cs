/*
 * Declares the asynchronous category operations: reads by key, filter or page, record counts,
 * drop-down data, and insert, update and single or multiple delete. The implementation hands any
 * filter argument left null to the repository unchanged.
 */
using AdHocWaApi.Models;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// ICategoryBusinessLayer
    /// </summary>
    /// <remarks>
    /// What CategoryApiController calls, implemented by CategoryBusinessLayer.
    /// </remarks>
    public interface ICategoryBusinessLayer
    {
        Task<Category?> SelectByPrimaryKeyAsync(int categoryID);

        Task<int> GetRecordCountAsync();

        Task<int> GetRecordCountDynamicWhereAsync(int? categoryID, string? categoryName);

        /// <summary>
        /// Takes rows before startRowIndex, the reverse of ICategoryRepository's order, which the
        /// implementation swaps.
        /// </summary>
        Task<List<Category>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortByExpression);

        Task<List<Category>> SelectSkipAndTakeDynamicWhereAsync(int? categoryID, string? categoryName, int rows, int startRowIndex, string sortByExpression);

        Task<List<Category>> SelectAllAsync();

        Task<List<Category>> SelectAllAsync(string sortByExpression);

        Task<List<Category>> SelectAllDynamicWhereAsync(int? categoryID, string? categoryName);

        Task<List<Category>> SelectCategoryDropDownListDataAsync();

        Task<int> InsertAsync(Category category);

        Task UpdateAsync(Category category);

        Task DeleteAsync(int categoryID);

        Task DeleteMultipleAsync(List<int> categoryIDList);
    }
}
