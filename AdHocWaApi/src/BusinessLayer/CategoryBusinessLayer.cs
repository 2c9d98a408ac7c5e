/*
 * Category reads, counts and writes for the API layer are each handed to a repository that this
 * instance owns privately. Read methods get a DataTable back and pass it through GetCategories, so
 * single results and lists are built the same way. Counts, insert, update and delete return the
 * repository's values unchanged. Paging arguments are reordered on the way down. The sorted
 * SelectAllAsync loads every row and sorts in memory instead of asking the database. Instances
 * share nothing except the static ByCategoryName comparison.
 */
using AdHocWaApi.DataRepository;
using AdHocWaApi.Models;
using System.Data;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// CategoryBusinessLayer
    /// </summary>
    /// <remarks>
    /// Calls the CategoryRepository, made with the connection string, and turns its DataTables
    /// into Category models.
    /// </remarks>
    public class CategoryBusinessLayer : ICategoryBusinessLayer
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every call on one instance goes
        /// through the same repository object.
        /// </summary>
        private readonly ICategoryRepository _categoryRepository;

        /// <summary>
        /// Compares two categories by CategoryName, ascending.
        /// </summary>
        public static readonly Comparison<Category> ByCategoryName = (x, y) => string.Compare(x.CategoryName, y.CategoryName);

        /// <summary>
        /// No repository can be injected; using a different ICategoryRepository would mean changing
        /// this constructor.
        /// </summary>
        public CategoryBusinessLayer(string connectionString)
        {
            _categoryRepository = new CategoryRepository(connectionString);
        }

        /// <returns>The category, or null when no row has that key.</returns>
        public async Task<Category?> SelectByPrimaryKeyAsync(int categoryID)
        {
            // An empty table maps to an empty list, and FirstOrDefault then gives null; if several
            // rows came back, only the first would be kept.
            return GetCategories(await _categoryRepository.SelectByPrimaryKeyAsync(categoryID)).FirstOrDefault();
        }

        public async Task<int> GetRecordCountAsync()
        {
            return await _categoryRepository.GetRecordCountAsync();
        }

        public async Task<int> GetRecordCountDynamicWhereAsync(int? categoryID, string? categoryName)
        {
            return await _categoryRepository.GetRecordCountDynamicWhereAsync(categoryID, categoryName);
        }

        public async Task<List<Category>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortByExpression)
        {
            // The repository takes sort, start and count in that order, so rows 10, startRowIndex
            // 20 and "CategoryName" reach it as ("CategoryName", 20, 10).
            return GetCategories(await _categoryRepository.SelectSkipAndTakeAsync(sortByExpression, startRowIndex, rows));
        }

        public async Task<List<Category>> SelectSkipAndTakeDynamicWhereAsync(int? categoryID, string? categoryName, int rows, int startRowIndex,
            string sortByExpression)
        {
            return GetCategories(await _categoryRepository.SelectSkipAndTakeDynamicWhereAsync(categoryID, categoryName, sortByExpression, startRowIndex, rows));
        }

        public async Task<List<Category>> SelectAllAsync()
        {
            return GetCategories(await _categoryRepository.SelectAllAsync());
        }

        /// <summary>
        /// All categories, sorted by the expression ("Column" or "Column desc").
        /// </summary>
        public async Task<List<Category>> SelectAllAsync(string sortByExpression)
        {
            // Loads every category through the unsorted overload, then sorts the whole list in
            // memory, so the cost grows with the table.
            return BusinessLayerFunctions.SortBy(await SelectAllAsync(), sortByExpression);
        }

        public async Task<List<Category>> SelectAllDynamicWhereAsync(int? categoryID, string? categoryName)
        {
            return GetCategories(await _categoryRepository.SelectAllDynamicWhereAsync(categoryID, categoryName));
        }

        /// <summary>
        /// CategoryID and CategoryName of every category, by name.
        /// </summary>
        public async Task<List<Category>> SelectCategoryDropDownListDataAsync()
        {
            return GetCategories(await _categoryRepository.SelectCategoryDropDownListDataAsync());
        }

        /// <returns>The new CategoryID.</returns>
        public async Task<int> InsertAsync(Category category)
        {
            return await _categoryRepository.InsertAsync(category);
        }

        public async Task UpdateAsync(Category category)
        {
            await _categoryRepository.UpdateAsync(category);
        }

        public async Task DeleteAsync(int categoryID)
        {
            await _categoryRepository.DeleteAsync(categoryID);
        }

        /// <summary>
        /// Deletes each key in turn; a failure stops at that key.
        /// </summary>
        public async Task DeleteMultipleAsync(List<int> categoryIDList)
        {
            // Each delete is awaited before the next starts. Nothing here wraps them in a
            // transaction, so keys before a failing one stay deleted. An empty list does nothing,
            // and a repeated key is deleted again.
            foreach (int categoryID in categoryIDList)
                await _categoryRepository.DeleteAsync(categoryID);
        }

        /// <summary>
        /// Columns are read by name through BusinessLayerFunctions.GetValue; a null CategoryName
        /// becomes an empty string, while Description may stay null.
        /// </summary>
        private static List<Category> GetCategories(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(row => new Category
            {
                CategoryID = BusinessLayerFunctions.GetValue<int>(row, "CategoryID"),
                CategoryName = BusinessLayerFunctions.GetValue<string>(row, "CategoryName") ?? string.Empty,
                Description = BusinessLayerFunctions.GetValue<string>(row, "Description")
            }).ToList();
        }
    }
}
