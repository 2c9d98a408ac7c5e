using System.Text;

namespace AdHocWaApi.DataRepository {

    /// <summary>
    /// Builds T-SQL text for the Suppliers table. Values are never concatenated in; every variable
    /// part is a parameter name that the caller must bind. The table's [Region] column is read
    /// and written as Region1.
    /// </summary>
    internal sealed class SupplierSql
    {
        /// <summary>
        /// The private constructor prevents instances, since all members are static.
        /// </summary>
        private SupplierSql()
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
            sql.Append("[SupplierID] = @supplierID ");
            return sql.ToString();
        }

        /// <summary>
        /// GetRecordCount
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string GetRecordCount()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Suppliers]");
            return sql.ToString();
        }

        /// <summary>
        /// GetRecordCountDynamicWhere
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string GetRecordCountDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT COUNT(*) AS RecordCount FROM [dbo].[Suppliers]");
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
        /// SelectSupplierDropDownListData
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement.</returns>
        internal static string SelectSupplierDropDownListData()
        {
            // Rows are sorted by name so the list appears alphabetically.
            return "SELECT [SupplierID], [CompanyName] FROM [dbo].[Suppliers] ORDER BY [CompanyName] ASC ";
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
            sql.Append("INSERT INTO [dbo].[Suppliers] ");
            sql.Append("([CompanyName], [ContactName], [ContactTitle], [Address], [City], [Region], [PostalCode], [Country], [Phone], [Fax], [HomePage]) ");
            sql.Append("OUTPUT inserted.[SupplierID] ");
            sql.Append("VALUES ");
            sql.Append("(@companyName, @contactName, @contactTitle, @address, @city, @region1, @postalCode, @country, @phone, @fax, @homePage)");
            return sql.ToString();
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) UPDATE statement.</returns>
        internal static string Update()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("UPDATE [dbo].[Suppliers] ");
            sql.Append("SET ");
            sql.Append("[CompanyName] = @companyName,");
            sql.Append("[ContactName] = @contactName,");
            sql.Append("[ContactTitle] = @contactTitle,");
            sql.Append("[Address] = @address,");
            sql.Append("[City] = @city,");
            sql.Append("[Region] = @region1,");
            sql.Append("[PostalCode] = @postalCode,");
            sql.Append("[Country] = @country,");
            sql.Append("[Phone] = @phone,");
            sql.Append("[Fax] = @fax,");
            sql.Append("[HomePage] = @homePage");
            sql.Append(" WHERE ");
            sql.Append("[SupplierID] = @supplierID ");
            return sql.ToString();
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) DELETE statement.</returns>
        internal static string Delete()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("DELETE FROM [dbo].[Suppliers] ");
            sql.Append(" WHERE ");
            sql.Append("[SupplierID] = @supplierID ");
            return sql.ToString();
        }

        /// <summary>
        /// GetSelectStatement
        /// </summary>
        /// <returns>Returns a Transact-SQL (T-SQL) SELECT statement of every column, with [Region] as Region1.</returns>
        private static string GetSelectStatement()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("[SupplierID], [CompanyName], [ContactName], [ContactTitle], [Address], [City], ");
            sql.Append("[Region] AS [Region1], [PostalCode], [Country], [Phone], [Fax], [HomePage] ");
            sql.Append("FROM [dbo].[Suppliers] ");
            return sql.ToString();
        }

        /// <summary>
        /// GetDynamicWhere
        /// </summary>
        /// <returns>Returns a WHERE clause in which each filter is skipped when its parameter is NULL.</returns>
        /// <remarks>
        /// @supplierID matches exactly; every text filter is a substring match.
        /// </remarks>
        private static string GetDynamicWhere()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" WHERE ");
            sql.Append("([SupplierID] = @supplierID OR @supplierID IS NULL) AND ");
            sql.Append("([CompanyName] LIKE '%' + @companyName + '%' OR @companyName IS NULL) AND ");
            sql.Append("([ContactName] LIKE '%' + @contactName + '%' OR @contactName IS NULL) AND ");
            sql.Append("([ContactTitle] LIKE '%' + @contactTitle + '%' OR @contactTitle IS NULL) AND ");
            sql.Append("([Address] LIKE '%' + @address + '%' OR @address IS NULL) AND ");
            sql.Append("([City] LIKE '%' + @city + '%' OR @city IS NULL) AND ");
            sql.Append("([Region] LIKE '%' + @region1 + '%' OR @region1 IS NULL) AND ");
            sql.Append("([PostalCode] LIKE '%' + @postalCode + '%' OR @postalCode IS NULL) AND ");
            sql.Append("([Country] LIKE '%' + @country + '%' OR @country IS NULL) AND ");
            sql.Append("([Phone] LIKE '%' + @phone + '%' OR @phone IS NULL) AND ");
            sql.Append("([Fax] LIKE '%' + @fax + '%' OR @fax IS NULL) ");
            return sql.ToString();
        }

        /// <summary>
        /// GetOrderByAndPaging
        /// </summary>
        /// <returns>Returns the ORDER BY and OFFSET/FETCH clauses of the paged statements.</returns>
        /// <remarks>
        /// Each CASE yields NULL unless @sortByExpression is "Column" or "Column desc". HomePage
        /// (ntext) cannot be sorted.
        /// </remarks>
        private static string GetOrderByAndPaging()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("ORDER BY ");
            foreach (string column in new[] { "SupplierID", "CompanyName", "ContactName", "ContactTitle", "Address", "City", "Region1", "PostalCode",
                "Country", "Phone", "Fax" })
            {
                string columnName = column == "Region1" ? "Region" : column;
                sql.Append("CASE WHEN @sortByExpression = '" + column + "' THEN [" + columnName + "] END, ");
                sql.Append("CASE WHEN @sortByExpression = '" + column + " desc' THEN [" + columnName + "] END DESC, ");
            }
            sql.Length -= 2;
            sql.Append(" OFFSET @numberOfRowsToSkip ROWS ");
            sql.Append("FETCH NEXT @numberOfRows ROWS ONLY ");
            return sql.ToString();
        }
    }
}
