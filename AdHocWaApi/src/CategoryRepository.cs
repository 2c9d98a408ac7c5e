using AdHocWaApi.DataRepository.Helper;
using AdHocWaApi.Models;
using System.Data;
using System.Data.SqlClient;

namespace AdHocWaApi.DataRepository
{
    /// <summary>
    /// CategoryRepository
    /// </summary>
    /// <remarks>
    /// Do not change the accessor of the class below
    /// </remarks>
    public class CategoryRepository : ICategoryRepository
    {
        #region Properties

        /// <summary>
        /// CommandType
        /// </summary>
        private const CommandType _commandType = CommandType.Text;

        /// <summary>
        /// SqlConnection String
        /// </summary>
        private readonly string _connectionString;

        #endregion

        #region Constructors

        /// <summary>
        /// CategoryRepository
        /// </summary>
        /// <param name="connectionString"></param>
        /// <remarks>
        /// Do not change the accessor of the constructor below
        /// </remarks>
        internal CategoryRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        #endregion

        #region Methods

        /// <summary>
        /// SelectByPrimaryKey
        /// </summary>
        /// <param name="categoryID">An object of type int that represents the CategoryID column of the Category table.</param>
        /// <returns>A DataTable</returns>
        async Task<DataTable> ICategoryRepository.SelectByPrimaryKeyAsync(int categoryID)
        {
            string sql = CategorySql.SelectByPrimaryKey();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", categoryID);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        ///  GetRecordCount
        /// </summary>
        /// <returns>An integer value indicating record count</returns>
        async Task<int> ICategoryRepository.GetRecordCountAsync()
        {
            string sql = CategorySql.GetRecordCount();
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, sql, new List<SqlParameter>(), _commandType);
        }

        /// <summary>
        ///  GetRecordCountDynamicWhere
        /// </summary>
        /// <returns>An integer value indicating record count</returns>
        async Task<int> ICategoryRepository.GetRecordCountDynamicWhereAsync(int? categoryID, string? categoryName)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = CategorySql.GetRecordCountDynamicWhere();
            AddSearchCommandParamsShared(sqlParamList, categoryID, categoryName);
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSkipAndTakeAsync
        /// </summary>
        /// <param name="sortByExpression">A object of type string that represents a SQL Order By clause.</param>
        /// <param name="startRowIndex">An object of type int that represents the StartRowIndex.</param>
        /// <param name="rows">An object of type int that represents Rows to Return.</param>
        /// <returns>A Task of type DataTable.</returns>
        async Task<DataTable> ICategoryRepository.SelectSkipAndTakeAsync(string sortByExpression, int startRowIndex, int rows)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = CategorySql.SelectSkipAndTake();
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSkipAndTakeDynamicWhere
        /// </summary>
        /// <returns>A Task of type DataTable.</returns>
        async Task<DataTable> ICategoryRepository.SelectSkipAndTakeDynamicWhereAsync(int? categoryID, string? categoryName, string sortByExpression,
int startRowIndex, int rows)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = CategorySql.SelectSkipAndTakeDynamicWhere();
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            AddSearchCommandParamsShared(sqlParamList, categoryID, categoryName);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectAllAsync
        /// </summary>
        /// <returns>A Task of type DataTable</returns>
        async Task<DataTable> ICategoryRepository.SelectAllAsync()
        {
            string sql = CategorySql.SelectAll();
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, new List<SqlParameter>(), _commandType);
        }

        /// <summary>
        /// SelectAllDynamicWhereAsync
        /// </summary>
        /// <returns>A Task of type DataTable</returns>
        async Task<DataTable> ICategoryRepository.SelectAllDynamicWhereAsync(int? categoryID, string? categoryName)
        {
            string sql = CategorySql.SelectAllDynamicWhere();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            AddSearchCommandParamsShared(sqlParamList, categoryID, categoryName);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectCategoryDropDownListData
        /// </summary>
        /// <returns>A DataTable</returns>
        async Task<DataTable> ICategoryRepository.SelectCategoryDropDownListDataAsync()
        {
            string sql = CategorySql.SelectCategoryDropDownListData();
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, new List<SqlParameter>(), _commandType);
        }

        /// <summary>
        /// DeleteAsync
        /// </summary>
        /// <param name="categoryID">An object of type int that represents the CategoryID column of the Category table.</param>
        /// <returns>A Task</returns>
        async Task ICategoryRepository.DeleteAsync(int categoryID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = CategorySql.Delete();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", categoryID);
            await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Delete);
        }

        /// <summary>
        /// Inserts A Category
        /// </summary>
        /// <param name="objCategory">An object of type Category that represents the Category table.</param>
        /// <returns>A Task of type int</returns>
        async Task<int> ICategoryRepository.InsertAsync(Category objCategory)
        {
            return await InsertUpdateAsync(objCategory, DatabaseOperationType.Create);
        }

        /// <summary>
        /// Updates a Category
        /// </summary>
        /// <param name="objCategory">An object of type Category that represents the Category table.</param>
        /// <returns>A Task</returns>
        async Task ICategoryRepository.UpdateAsync(Category objCategory)
        {
            await InsertUpdateAsync(objCategory, DatabaseOperationType.Update);
        }

        /// <summary>
        /// InsertUpdateAsync
        /// </summary>
        /// <param name="objCategory">An object of type Category that represents the Category table.</param>
        /// <param name="operationType">A DatabaseOperationType enum: Create or Update.</param>
        /// <returns>A Task of type int that represents the newly created CategoryID (primary key).</returns>
        private async Task<int> InsertUpdateAsync(Category objCategory, DatabaseOperationType operationType)
        {
            if (operationType == DatabaseOperationType.RetrieveDataTable || operationType == DatabaseOperationType.Delete)
                throw new
ArgumentException("Invalid DatabaseOperationType!  Acceptable operation types are: Create or Update only.", "operationType: " + operationType.ToString());
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            int newlyCreatedCategoryID = objCategory.CategoryID;
            string sql;
            if (operationType == DatabaseOperationType.Update)
                sql = CategorySql.Update();
            else
                sql = CategorySql.Insert();

            // An empty Description is stored as a database NULL.
            object? description = objCategory.Description;
            if (string.IsNullOrEmpty(objCategory.Description)) description = DBNull.Value;

            if (operationType == DatabaseOperationType.Update)
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", objCategory.CategoryID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryName", objCategory.CategoryName);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@description", description);
            if (operationType == DatabaseOperationType.Update)
                await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Update);
            else
                newlyCreatedCategoryID = (int)await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Create, false);
            return newlyCreatedCategoryID;
        }

        /// <summary>
        /// AddSearchCommandParamsShared
        /// </summary>
        /// <param name="sqlParamList">A List of type SqlParameter.</param>
        /// <param name="categoryID">The categoryID being used in your search.</param>
        /// <param name="categoryName">The categoryName being used in your search.</param>
        /// <remarks>
        /// Every search parameter is always added; a missing or empty filter is sent as NULL, which
        /// matches every row.
        /// </remarks>
        private void AddSearchCommandParamsShared(List<SqlParameter> sqlParamList, int? categoryID, string? categoryName)
        {
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", categoryID);
            if (!string.IsNullOrEmpty(categoryName))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryName", categoryName);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryName", DBNull.Value);
        }

        #endregion
    }
}
