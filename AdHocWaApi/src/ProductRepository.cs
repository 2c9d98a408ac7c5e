using AdHocWaApi.DataRepository.Helper;
using AdHocWaApi.Models;
using System.Data;
using System.Data.SqlClient;

namespace AdHocWaApi.DataRepository
{
    /// <summary>
    /// ProductRepository
    /// </summary>
    /// <remarks>
    /// Do not change the accessor of the class below
    /// </remarks>
    public class ProductRepository : IProductRepository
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
        /// ProductRepository
        /// </summary>
        /// <param name="connectionString"></param>
        /// <remarks>
        /// Do not change the accessor of the constructor below
        /// </remarks>
        internal ProductRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        #endregion

        #region Methods

        /// <summary>
        /// SelectByPrimaryKey
        /// </summary>
        /// <param name="productID">An object of type int that represents the ProductID column of the Product table.</param>
        /// <returns>A DataTable</returns>
        async Task<DataTable> IProductRepository.SelectByPrimaryKeyAsync(int productID)
        {
            string sql = ProductSql.SelectByPrimaryKey();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@productID", productID);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        ///  GetRecordCount
        /// </summary>
        /// <returns>An integer value indicating record count</returns>
        async Task<int> IProductRepository.GetRecordCountAsync()
        {
            string sql = ProductSql.GetRecordCount();
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, sql, new List<SqlParameter>(), _commandType);
        }

        /// <summary>
        ///  GetRecordCountBySupplierID
        /// </summary>
        /// <returns>An integer value indicating record count; a null supplierID counts every product.</returns>
        async Task<int> IProductRepository.GetRecordCountBySupplierIDAsync(int? supplierID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", supplierID);
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, ProductSql.GetRecordCountBySupplierID(), sqlParamList, _commandType);
        }

        /// <summary>
        ///  GetRecordCountByCategoryID
        /// </summary>
        /// <returns>An integer value indicating record count; a null categoryID counts every product.</returns>
        async Task<int> IProductRepository.GetRecordCountByCategoryIDAsync(int? categoryID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", categoryID);
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, ProductSql.GetRecordCountByCategoryID(), sqlParamList, _commandType);
        }

        /// <summary>
        ///  GetRecordCountDynamicWhere
        /// </summary>
        /// <returns>An integer value indicating record count</returns>
        async Task<int> IProductRepository.GetRecordCountDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = ProductSql.GetRecordCountDynamicWhere();
            AddSearchCommandParamsShared(sqlParamList, productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock,
unitsOnOrder, reorderLevel, discontinued);
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSkipAndTakeAsync
        /// </summary>
        /// <param name="sortByExpression">A object of type string that represents a SQL Order By clause.</param>
        /// <param name="startRowIndex">An object of type int that represents the StartRowIndex.</param>
        /// <param name="rows">An object of type int that represents Rows to Return.</param>
        /// <returns>A Task of type DataTable.</returns>
        async Task<DataTable> IProductRepository.SelectSkipAndTakeAsync(string sortByExpression, int startRowIndex, int rows)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, ProductSql.SelectSkipAndTake(), sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSkipAndTakeBySupplierIDAsync
        /// </summary>
        /// <returns>A Task of type DataTable; a null supplierID pages every product.</returns>
        async Task<DataTable> IProductRepository.SelectSkipAndTakeBySupplierIDAsync(string sortByExpression, int startRowIndex, int rows, int? supplierID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", supplierID);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, ProductSql.SelectSkipAndTakeBySupplierID(), sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSkipAndTakeByCategoryIDAsync
        /// </summary>
        /// <returns>A Task of type DataTable; a null categoryID pages every product.</returns>
        async Task<DataTable> IProductRepository.SelectSkipAndTakeByCategoryIDAsync(string sortByExpression, int startRowIndex, int rows, int? categoryID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", categoryID);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, ProductSql.SelectSkipAndTakeByCategoryID(), sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSkipAndTakeDynamicWhere
        /// </summary>
        /// <returns>A Task of type DataTable.</returns>
        async Task<DataTable> IProductRepository.SelectSkipAndTakeDynamicWhereAsync(int? productID, string? productName, int? supplierID,
int? categoryID, string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued,
string sortByExpression, int startRowIndex, int rows)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = ProductSql.SelectSkipAndTakeDynamicWhere();
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            AddSearchCommandParamsShared(sqlParamList, productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock,
unitsOnOrder, reorderLevel, discontinued);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectAllAsync
        /// </summary>
        /// <returns>A Task of type DataTable</returns>
        async Task<DataTable> IProductRepository.SelectAllAsync()
        {
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, ProductSql.SelectAll(), new List<SqlParameter>(), _commandType);
        }

        /// <summary>
        /// SelectAllDynamicWhereAsync
        /// </summary>
        /// <returns>A Task of type DataTable</returns>
        async Task<DataTable> IProductRepository.SelectAllDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            AddSearchCommandParamsShared(sqlParamList, productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock,
unitsOnOrder, reorderLevel, discontinued);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, ProductSql.SelectAllDynamicWhere(), sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectProductDropDownListData
        /// </summary>
        /// <returns>A DataTable</returns>
        async Task<DataTable> IProductRepository.SelectProductDropDownListDataAsync()
        {
            string sql = ProductSql.SelectProductDropDownListData();
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, new List<SqlParameter>(), _commandType);
        }

        /// <summary>
        /// DeleteAsync
        /// </summary>
        /// <param name="productID">An object of type int that represents the ProductID column of the Product table.</param>
        /// <returns>A Task</returns>
        async Task IProductRepository.DeleteAsync(int productID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@productID", productID);
            await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, ProductSql.Delete(), sqlParamList, _commandType, DatabaseOperationType.Delete);
        }

        /// <summary>
        /// Inserts A Product
        /// </summary>
        /// <param name="objProduct">An object of type Product that represents the Product table.</param>
        /// <returns>A Task of type int</returns>
        async Task<int> IProductRepository.InsertAsync(Product objProduct)
        {
            return await InsertUpdateAsync(objProduct, DatabaseOperationType.Create);
        }

        /// <summary>
        /// Updates a Product
        /// </summary>
        /// <param name="objProduct">An object of type Product that represents the Product table.</param>
        /// <returns>A Task</returns>
        async Task IProductRepository.UpdateAsync(Product objProduct)
        {
            await InsertUpdateAsync(objProduct, DatabaseOperationType.Update);
        }

        /// <summary>
        /// InsertUpdateAsync
        /// </summary>
        /// <param name="objProduct">An object of type Product that represents the Product table.</param>
        /// <param name="operationType">A DatabaseOperationType enum: Create or Update.</param>
        /// <returns>A Task of type int that represents the newly created ProductID (primary key).</returns>
        private async Task<int> InsertUpdateAsync(Product objProduct, DatabaseOperationType operationType)
        {
            if (operationType == DatabaseOperationType.RetrieveDataTable || operationType == DatabaseOperationType.Delete)
                throw new
ArgumentException("Invalid DatabaseOperationType!  Acceptable operation types are: Create or Update only.", "operationType: " + operationType.ToString());
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            int newlyCreatedProductID = objProduct.ProductID;
            string sql;
            if (operationType == DatabaseOperationType.Update)
                sql = ProductSql.Update();
            else
                sql = ProductSql.Insert();

            // An empty QuantityPerUnit is stored as a database NULL; null keys and numbers are
            // sent as NULL by AddSqlParameter.
            object? quantityPerUnit = objProduct.QuantityPerUnit;
            if (string.IsNullOrEmpty(objProduct.QuantityPerUnit)) quantityPerUnit = DBNull.Value;

            if (operationType == DatabaseOperationType.Update)
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@productID", objProduct.ProductID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@productName", objProduct.ProductName);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", objProduct.SupplierID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", objProduct.CategoryID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@quantityPerUnit", quantityPerUnit);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@unitPrice", objProduct.UnitPrice);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@unitsInStock", objProduct.UnitsInStock);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@unitsOnOrder", objProduct.UnitsOnOrder);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@reorderLevel", objProduct.ReorderLevel);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@discontinued", objProduct.Discontinued);
            if (operationType == DatabaseOperationType.Update)
                await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Update);
            else
                newlyCreatedProductID = (int)await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Create, false);
            return newlyCreatedProductID;
        }

        /// <summary>
        /// AddSearchCommandParamsShared
        /// </summary>
        /// <remarks>
        /// Every search parameter is always added; a missing filter or an empty text filter is sent
        /// as NULL, which matches every row.
        /// </remarks>
        private void AddSearchCommandParamsShared(List<SqlParameter> sqlParamList, int? productID, string? productName, int? supplierID,
int? categoryID, string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@productID", productID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@productName", string.IsNullOrEmpty(productName) ? null : productName);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", supplierID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@categoryID", categoryID);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@quantityPerUnit", string.IsNullOrEmpty(quantityPerUnit) ? null : quantityPerUnit);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@unitPrice", unitPrice);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@unitsInStock", unitsInStock);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@unitsOnOrder", unitsOnOrder);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@reorderLevel", reorderLevel);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@discontinued", discontinued);
        }

        #endregion
    }
}
