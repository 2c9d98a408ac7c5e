using System.Text;

namespace AdHocWaApi.DataRepository {

    /// <summary>
    /// Builds T-SQL text for the Products table. Values are never concatenated in; every variable
    /// part is a parameter name that the caller must bind.
    /// </summary>
    internal sealed class ProductSql
    {
        /// <summary>
        /// The private constructor prevents instances, since all members are static.
        /// </summary>
        private ProductSql()
        {
        }

        /// <summary>
        /// SelectByPrimaryKey
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectByPrimaryKey()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(GetSelectStatement());
            sql.Append(" WHERE ");
            sql.Append("[ProductID] = @productID ");
            return sql.ToString();
        }

        /// <summary>
        /// GetRecordCount
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string GetRecordCount()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Products]");
            return sql.ToString();
        }

        /// <summary>
        /// GetRecordCountBySupplierID
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// A NULL @supplierID counts every product.
        /// </remarks>
        internal static string GetRecordCountBySupplierID()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Products]");
            sql.Append(" WHERE ([SupplierID] = @supplierID OR @supplierID IS NULL) ");
            return sql.ToString();
        }

        /// <summary>
        /// GetRecordCountByCategoryID
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// A NULL @categoryID counts every product.
        /// </remarks>
        internal static string GetRecordCountByCategoryID()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Products]");
            sql.Append(" WHERE ([CategoryID] = @categoryID OR @categoryID IS NULL) ");
            return sql.ToString();
        }

        /// <summary>
        /// GetRecordCountDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string GetRecordCountDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Products]");
            sql.Append(GetDynamicWhere());
            return sql.ToString();
        }

        /// <summary>
        /// SelectSkipAndTake
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// Callers bind @start, @numberOfRows and @sortByExpression.
        /// </remarks>
        internal static string SelectSkipAndTake()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DECLARE @numberOfRowsToSkip int = @start; ");
            sql.Append(GetSelectStatement());
            sql.Append(GetOrderByAndPaging());
            return sql.ToString();
        }

        /// <summary>
        /// SelectSkipAndTakeBySupplierID
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectSkipAndTakeBySupplierID()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DECLARE @numberOfRowsToSkip int = @start; ");
            sql.Append(GetSelectStatement());
            sql.Append(" WHERE ([SupplierID] = @supplierID OR @supplierID IS NULL) ");
            sql.Append(GetOrderByAndPaging());
            return sql.ToString();
        }

        /// <summary>
        /// SelectSkipAndTakeByCategoryID
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectSkipAndTakeByCategoryID()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DECLARE @numberOfRowsToSkip int = @start; ");
            sql.Append(GetSelectStatement());
            sql.Append(" WHERE ([CategoryID] = @categoryID OR @categoryID IS NULL) ");
            sql.Append(GetOrderByAndPaging());
            return sql.ToString();
        }

        /// <summary>
        /// SelectSkipAndTakeDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectSkipAndTakeDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DECLARE @numberOfRowsToSkip int = @start; ");
            sql.Append(GetSelectStatement());
            sql.Append(GetDynamicWhere());
            sql.Append(GetOrderByAndPaging());
            return sql.ToString();
        }

        /// <summary>
        /// SelectAll
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectAll()
        {
            return GetSelectStatement();
        }

        /// <summary>
        /// SelectProductDropDownListData
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectProductDropDownListData()
        {
            // Rows are sorted by name so the list appears alphabetically.
            return "SELECT [ProductID], [ProductName] FROM [dbo].[Products] ORDER BY [ProductName] ASC ";
        }

        /// <summary>
        /// SelectAllDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectAllDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(GetSelectStatement());
            sql.Append(GetDynamicWhere());
            return sql.ToString();
        }

        /// <summary>
        /// Insert
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) INSERT statement.</returns>
        /// <remarks>
        /// The OUTPUT clause returns the new identity as a one-row result.
        /// </remarks>
        internal static string Insert()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO [dbo].[Products] ");
            sql.Append("([ProductName], [SupplierID], [CategoryID], [QuantityPerUnit], [UnitPrice], [UnitsInStock], [UnitsOnOrder], [ReorderLevel], [Discontinued]) ");
            sql.Append("OUTPUT inserted.[ProductID] ");
            sql.Append("VALUES ");
            sql.Append("(@productName, @supplierID, @categoryID, @quantityPerUnit, @unitPrice, @unitsInStock, @unitsOnOrder, @reorderLevel, @discontinued)");
            return sql.ToString();
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) UPDATE statement.</returns>
        internal static string Update()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("UPDATE [dbo].[Products] ");
            sql.Append("SET ");
            sql.Append("[ProductName] = @productName,");
            sql.Append("[SupplierID] = @supplierID,");
            sql.Append("[CategoryID] = @categoryID,");
            sql.Append("[QuantityPerUnit] = @quantityPerUnit,");
            sql.Append("[UnitPrice] = @unitPrice,");
            sql.Append("[UnitsInStock] = @unitsInStock,");
            sql.Append("[UnitsOnOrder] = @unitsOnOrder,");
            sql.Append("[ReorderLevel] = @reorderLevel,");
            sql.Append("[Discontinued] = @discontinued");
            sql.Append(" WHERE ");
            sql.Append("[ProductID] = @productID ");
            return sql.ToString();
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) DELETE statement.</returns>
        internal static string Delete()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DELETE FROM [dbo].[Products] ");
            sql.Append(" WHERE ");
            sql.Append("[ProductID] = @productID ");
            return sql.ToString();
        }

        /// <summary>
        /// GetSelectStatement
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement of every column.</returns>
        private static string GetSelectStatement()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("[ProductID], [ProductName], [SupplierID], [CategoryID], [QuantityPerUnit], ");
            sql.Append("[UnitPrice], [UnitsInStock], [UnitsOnOrder], [ReorderLevel], [Discontinued] ");
            sql.Append("FROM [dbo].[Products] ");
            return sql.ToString();
        }

        /// <summary>
        /// GetDynamicWhere
        /// </summary>
        /// <returns>Returns a WHERE clause in which each filter is skipped when its parameter is NULL.</returns>
        /// <remarks>
        /// ProductName and QuantityPerUnit are substring matches; every other filter matches exactly.
        /// </remarks>
        private static string GetDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" WHERE ");
            sql.Append("([ProductID] = @productID OR @productID IS NULL) AND ");
            sql.Append("([ProductName] LIKE '%' + @productName + '%' OR @productName IS NULL) AND ");
            sql.Append("([SupplierID] = @supplierID OR @supplierID IS NULL) AND ");
            sql.Append("([CategoryID] = @categoryID OR @categoryID IS NULL) AND ");
            sql.Append("([QuantityPerUnit] LIKE '%' + @quantityPerUnit + '%' OR @quantityPerUnit IS NULL) AND ");
            sql.Append("([UnitPrice] = @unitPrice OR @unitPrice IS NULL) AND ");
            sql.Append("([UnitsInStock] = @unitsInStock OR @unitsInStock IS NULL) AND ");
            sql.Append("([UnitsOnOrder] = @unitsOnOrder OR @unitsOnOrder IS NULL) AND ");
            sql.Append("([ReorderLevel] = @reorderLevel OR @reorderLevel IS NULL) AND ");
            sql.Append("([Discontinued] = @discontinued OR @discontinued IS NULL) ");
            return sql.ToString();
        }

        /// <summary>
        /// GetOrderByAndPaging
        /// </summary>
        /// <returns>Returns the ORDER BY and OFFSET/FETCH clauses of the paged statements.</returns>
        /// <remarks>
        /// Each CASE yields NULL unless @sortByExpression is "Column" or "Column desc".
        /// </remarks>
        private static string GetOrderByAndPaging()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("ORDER BY ");
            foreach (string column in new[] { "ProductID", "ProductName", "SupplierID", "CategoryID", "QuantityPerUnit", "UnitPrice", "UnitsInStock",
                "UnitsOnOrder", "ReorderLevel", "Discontinued" })
            {
                sql.Append("CASE WHEN @sortByExpression = '" + column + "' THEN [" + column + "] END, ");
                sql.Append("CASE WHEN @sortByExpression = '" + column + " desc' THEN [" + column + "] END DESC, ");
            }
            sql.Length -= 2;
            sql.Append(" OFFSET @numberOfRowsToSkip ROWS ");
            sql.Append("FETCH NEXT @numberOfRows ROWS ONLY ");
            return sql.ToString();
        }
    }
}
