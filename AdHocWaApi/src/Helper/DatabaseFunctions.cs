using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace AdHocWaApi.DataRepository.Helper
{
    /// <summary>
    /// DatabaseFunctions
    /// </summary>
    /// <remarks>
    /// Runs the repositories' statements over System.Data.SqlClient. Each call opens its own
    /// connection from the connection string and closes it before it returns.
    /// </remarks>
    public static class DatabaseFunctions
    {
        /// <summary>
        /// Adds a parameter with the given name and value; a null value is sent as DBNull.Value.
        /// </summary>
        public static void AddSqlParameter(List<SqlParameter> sqlParamList, string parameterName, object? value)
        {
            sqlParamList.Add(new SqlParameter(parameterName, value ?? DBNull.Value));
        }

        /// <summary>
        /// Binds the paging parameters of the SelectSkipAndTake statements: @sortByExpression,
        /// @start (0-based index of the first row) and @numberOfRows.
        /// </summary>
        /// <remarks>
        /// The statements order by "Column" or "Column desc" only, so an " asc" in the expression
        /// (as the grids send it) is dropped: "CompanyName asc" is bound as "CompanyName".
        /// </remarks>
        public static void AddSelectSkipAndTakeParams(List<SqlParameter> sqlParamList, string sortByExpression, int startRowIndex, int rows)
        {
            string sortWithoutAsc = Regex.Replace(sortByExpression ?? string.Empty, @"\s+asc\b", string.Empty, RegexOptions.IgnoreCase).Trim();
            AddSqlParameter(sqlParamList, "@sortByExpression", sortWithoutAsc);
            AddSqlParameter(sqlParamList, "@start", startRowIndex);
            AddSqlParameter(sqlParamList, "@numberOfRows", rows);
        }

        /// <summary>
        /// Runs the statement and returns its first result set.
        /// </summary>
        public static async Task<DataTable> GetDataTableAsync(string connectionString, string sql, List<SqlParameter>? sqlParamList, CommandType commandType)
        {
            using SqlConnection connection = new SqlConnection(connectionString);
            using SqlCommand command = CreateCommand(connection, sql, sqlParamList, commandType);
            await connection.OpenAsync();
            using SqlDataReader reader = await command.ExecuteReaderAsync();
            DataTable dt = new DataTable();
            dt.Load(reader);
            return dt;
        }

        /// <summary>
        /// Runs a SELECT COUNT(*) statement and returns the count (the first column of the first row).
        /// </summary>
        public static async Task<int> GetRecordCountAsync(string connectionString, string sql, List<SqlParameter>? sqlParamList, CommandType commandType)
        {
            using SqlConnection connection = new SqlConnection(connectionString);
            using SqlCommand command = CreateCommand(connection, sql, sqlParamList, commandType);
            await connection.OpenAsync();
            return (int)(await command.ExecuteScalarAsync())!;
        }

        /// <summary>
        /// Runs an INSERT, UPDATE or DELETE statement.
        /// </summary>
        /// <returns>
        /// For Create, the scalar the statement returns (the insert statements return the new key
        /// through their OUTPUT clause); otherwise the number of rows affected.
        /// </returns>
        /// <param name="throwOnNoRowsAffected">When true, a command that affects no row (or, for
        /// Create, returns no key) throws instead of returning.</param>
        public static async Task<object> ExecuteSqlCommandAsync(string connectionString, string sql, List<SqlParameter>? sqlParamList, CommandType commandType,
            DatabaseOperationType operationType, bool throwOnNoRowsAffected = false)
        {
            using SqlConnection connection = new SqlConnection(connectionString);
            using SqlCommand command = CreateCommand(connection, sql, sqlParamList, commandType);
            await connection.OpenAsync();
            object? result;
            if (operationType == DatabaseOperationType.Create)
                result = await command.ExecuteScalarAsync();
            else
                result = await command.ExecuteNonQueryAsync();
            if (throwOnNoRowsAffected && (result == null || result is 0))
                throw new InvalidOperationException("The " + operationType.ToString() + " command affected no row.");
            return result!;
        }

        private static SqlCommand CreateCommand(SqlConnection connection, string sql, List<SqlParameter>? sqlParamList, CommandType commandType)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            command.CommandType = commandType;
            if (sqlParamList != null)
                command.Parameters.AddRange(sqlParamList.ToArray());
            return command;
        }
    }
}
