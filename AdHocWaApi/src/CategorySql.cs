using System.Text;

namespace AdHocWaApi.DataRepository {

    /// <summary>
    /// Builds T-SQL text for the Categories table. Values are never concatenated in; every variable
    /// part is a parameter name that the caller must bind.
    /// </summary>
    internal sealed class CategorySql
    {
        /// <summary>
        /// The private constructor prevents instances, since all members are static.
        /// </summary>
        private CategorySql()
        {
        }

        /// <summary>
        /// SelectByPrimaryKey
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// The where clause is derived from the primary key(s) of the underlying 
        /// database object:  in this case, the Category table.
        /// </remarks>
        internal static string SelectByPrimaryKey()
        {
            string strSelectStatement = GetSelectStatement();
            StringBuilder sql = new StringBuilder();
            sql.Append(strSelectStatement);
            sql.Append(" WHERE ");
            sql.Append("[CategoryID] = @categoryID ");

            return sql.ToString();
        }
		
		/// <summary>
        /// GetRecordCount
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// Gets a count of records in the underlying table
        /// </remarks>
        internal static string GetRecordCount()
        {
			StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Categories]");
            return sql.ToString();
        }
		
		/// <summary>
        /// GetRecordCountDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// Gets a count of records in the underlying table using a dynamic where clause
        /// </remarks>
        internal static string GetRecordCountDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Categories]");
            sql.Append(" WHERE ");
            // Each filter is skipped when its parameter is NULL, so binding every parameter to
            // NULL counts all rows.
            sql.Append("([CategoryID] = @categoryID OR @categoryID IS NULL) AND ");
            // This is a substring match: 'ev' matches 'Beverages'. The % and _ characters inside
            // the value still act as LIKE wildcards.
            sql.Append("([CategoryName] LIKE '%' + @categoryName + '%' OR @categoryName IS NULL) ");
            return sql.ToString();
        }
        
        /// <summary>
        /// SelectSkipAndTake
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// This T-SQL query returns data in the underlying table with paging in mind
        /// </remarks>
        internal static string SelectSkipAndTake()
        {
            StringBuilder sql = new StringBuilder();
            // @start is copied into a local variable, so callers must bind @start, @numberOfRows
            // and @sortByExpression. For example, @start = 20 with @numberOfRows = 10 returns rows
            // 21 to 30.
            sql.Append("DECLARE @numberOfRowsToSkip int = @start; ");
            sql.Append("SELECT ");
            sql.Append("[CategoryID], ");
            sql.Append("[CategoryName], ");
            sql.Append("[Description] ");
            sql.Append("FROM [dbo].[Categories] ");
            sql.Append("ORDER BY ");
            // Each CASE yields NULL unless the sort text matches exactly, so any other value, such
            // as 'categoryname' or 'CategoryName asc', leaves the order undefined. OFFSET also
            // requires an ORDER BY, which these CASE terms provide.
            sql.Append("CASE WHEN @sortByExpression = 'CategoryID' THEN [CategoryID] END, ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryID desc' THEN [CategoryID] END DESC, ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryName' THEN [CategoryName] END, ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryName desc' THEN [CategoryName] END DESC ");
            sql.Append("OFFSET @numberOfRowsToSkip ROWS ");
            sql.Append("FETCH NEXT @numberOfRows ROWS ONLY ");
           	return sql.ToString();
        }

        /// <summary>
        /// SelectSkipAndTakeDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// This T-SQL query returns data in the underlying table with paging in mind using a dynamic where clause
        /// </remarks>
        internal static string SelectSkipAndTakeDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DECLARE @numberOfRowsToSkip int = @start; ");
            sql.Append("SELECT ");
            sql.Append("[CategoryID], ");
            sql.Append("[CategoryName], ");
            sql.Append("[Description] ");
            sql.Append("FROM [dbo].[Categories] ");
            sql.Append(" WHERE ");
            sql.Append("([CategoryID] = @categoryID OR @categoryID IS NULL) AND ");
            sql.Append("([CategoryName] LIKE '%' + @categoryName + '%' OR @categoryName IS NULL) ");
            sql.Append("ORDER BY ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryID' THEN [CategoryID] END, ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryID desc' THEN [CategoryID] END DESC, ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryName' THEN [CategoryName] END, ");
            sql.Append("CASE WHEN @sortByExpression = 'CategoryName desc' THEN [CategoryName] END DESC ");
            sql.Append("OFFSET @numberOfRowsToSkip ROWS ");
            sql.Append("FETCH NEXT @numberOfRows ROWS ONLY ");
            return sql.ToString();
        }

        /// <summary>
        /// SelectAll
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// This T-SQL query returns a select number
        /// of columns for all records in the underlying table
        /// </remarks>
        internal static string SelectAll() 
        {
            string strSelectStatement = GetSelectStatement();
            StringBuilder sql = new StringBuilder();
            sql.Append(strSelectStatement);
            	return sql.ToString();
        }
        
         /// <summary>
        /// SelectCategoryDropDownListData
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// This T-SQL query the data from the underlying Category table
        ///  needed to populate the referencing DropDownList ASP.Net server control
        /// </remarks>
        internal static string SelectCategoryDropDownListData()
        {
            // Rows are sorted by name so the list appears alphabetically.
            string strSelectStatement = "SELECT [CategoryID], [CategoryName] FROM [dbo].[Categories] ORDER BY [CategoryName] ASC ";
            StringBuilder sql = new StringBuilder();
            sql.Append(strSelectStatement);
            return sql.ToString();
        }
        
        /// <summary>
        /// SelectAllDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        /// <remarks>
        /// This T-SQL query returns a select number
        /// of columns for all records in the underlying table using a dynamic where clause
        /// </remarks>
        internal static string SelectAllDynamicWhere() 
        {
            string strSelectStatement = GetSelectStatement();
            StringBuilder sql = new StringBuilder();
            sql.Append(strSelectStatement);
            // This filter is the same one used for counts, so a count and this listing agree for
            // the same arguments.
            sql.Append(" WHERE ");
            sql.Append("([CategoryID] = @categoryID OR @categoryID IS NULL) AND ");
            sql.Append("([CategoryName] LIKE '%' + @categoryName + '%' OR @categoryName IS NULL) ");
            	return sql.ToString();
        }

        /// <summary>
        /// Insert
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) INSERT statement.</returns>
        /// <remarks>
        /// This T-SQL query inserts a record in the underlying table
        /// </remarks>
        internal static string Insert()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("INSERT INTO [dbo].[Categories] ");
            sql.Append("(");
			sql.Append("[CategoryName], ");
            sql.Append("[Description] ");
            sql.Append(") ");
			// The OUTPUT clause returns the new identity as a one-row result, and the caller reads
			// it as the insert's scalar value.
			sql.Append("OUTPUT inserted.[CategoryID] ");
            sql.Append("VALUES ");
            sql.Append("(");
			// Parameter names must match those bound by the category repository: @categoryName and
			// @description.
			sql.Append("@categoryName,");
			sql.Append("@description");
            sql.Append(")");
            return sql.ToString();
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) UPDATE statement.</returns>
        /// <remarks>
        /// This T-SQL query updates a record in the underlying table
        /// </remarks>
        internal static string Update()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("UPDATE [dbo].[Categories] ");
            sql.Append("SET ");
			sql.Append("[CategoryName] = @categoryName,");
			sql.Append("[Description] = @description");
            sql.Append(" WHERE ");
            // Without a matching @categoryID, no rows are updated and no error is raised.
            sql.Append("[CategoryID] = @categoryID ");
            return sql.ToString();
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) DELETE statement.</returns>
        /// <remarks>
        /// This T-SQL query deletes a record in the underlying table
        /// </remarks>
        internal static string Delete()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DELETE FROM [dbo].[Categories] ");
            sql.Append(" WHERE ");
            // A missing key deletes nothing; it does not fail.
            sql.Append("[CategoryID] = @categoryID ");
            return sql.ToString();
        }

       /// <summary>
       /// GetSelectStatement
       /// </summary>
       /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
       /// <remarks>
       /// This T-SQL query returns a SELECT statement 
       /// of columns for all records in the underlying table
       /// </remarks>
        private static string GetSelectStatement()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("[CategoryID], ");
            sql.Append("[CategoryName], ");
            sql.Append("[Description] ");
            // The trailing space lets callers append " WHERE" or nothing at all.
            sql.Append("FROM [dbo].[Categories] ");
            return sql.ToString();
        }
    }
}
