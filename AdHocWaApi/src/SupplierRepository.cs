using AdHocWaApi.DataRepository.Helper;
using AdHocWaApi.Models;
using System.Data;
using System.Data.SqlClient;

namespace AdHocWaApi.DataRepository
{
    /// <summary>
    /// SupplierRepository
    /// </summary>
    /// <remarks>
    /// Do not change the accessor of the class below
    /// </remarks>
    public class SupplierRepository : ISupplierRepository
    {
        #region Properties

        /// <summary>
        /// CommandType
        /// </summary>
        /// <remarks>
        /// 1)  When commandType is set to CommandType.Text, this indicates that an SQL text command will execute
        /// 2)  When commandType is set to CommandType.StoredProcedure, this indicates that a stored procedure will execute
        /// 3)  The syntax for the sql parameter placeholder is specific to each database engine and provider.
        /// 4)  For example:  the sql parameter placeholder is @ for MS Sql, : for Oracle, ? for MySql
        /// 5)  Example queries:
        ///     SQL Server Query:   SELECT * FROM [dbo].[Supplier] WHERE [SupplierID] = @supplierID
        ///     MySql Query:        SELECT * FROM [dbo].[Supplier] WHERE [SupplierID] = ?supplierID
        ///     Oracle Query:       SELECT * FROM [dbo].[Supplier] WHERE [SupplierID] = :supplierID
        /// </remarks>
        private const CommandType _commandType = CommandType.Text;

        /// <summary>
        /// SqlConnection String
        /// </summary>
        /// <remarks>
        /// This property is passed in by the repository manager via constructor
        /// injection.
        /// </remarks>
        private readonly string _connectionString;

        #endregion

        #region Constructors

        /// <summary>
        /// SupplierRepository
        /// </summary>
        /// <param name="connectionString"></param>
        /// <remarks>
        /// Do not change the accessor of the constructor below
        /// </remarks>
        internal SupplierRepository(string connectionString)
        {
            // Stored as given, with no null or format check; a bad string only surfaces when the
            // first command opens a connection.
            _connectionString = connectionString;
        }

        #endregion

        #region Methods

        /// <summary>
        /// SelectByPrimaryKey
        /// </summary>
        /// <param name="supplierID">An object of type int that represents the SupplierID column of the Supplier table.</param>
        /// <returns>A DataTable</returns>
        async Task<DataTable> ISupplierRepository.SelectByPrimaryKeyAsync(int supplierID)
        {
            // The statement's WHERE clause reads @supplierID, so this parameter name must match it
            // exactly.
            string sql = SupplierSql.SelectByPrimaryKey();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", supplierID);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        ///  GetRecordCount
        /// </summary>
        /// <returns>An integer value indicating record count</returns>
        async Task<int> ISupplierRepository.GetRecordCountAsync()
        {
            string sql = SupplierSql.GetRecordCount();
            return await GetRecordCountSharedAsync(sql, null, null);
        }

        /// <summary>
        ///  GetRecordCountDynamicWhere
        /// </summary>
        /// <returns>An integer value indicating record count</returns>
        async Task<int> ISupplierRepository.GetRecordCountDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = SupplierSql.GetRecordCountDynamicWhere();
            int recordCount = 0;
            AddSearchCommandParamsShared(sqlParamList, supplierID, companyName, contactName, contactTitle, address, city, region1, postalCode, country,
phone, fax);
            var dt = await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
            // With no row returned, the count stays 0. The cast assumes RecordCount comes back as
            // a SQL int, which COUNT(*) produces.
            if (dt != null && dt.Rows.Count > 0)
                recordCount = (int)dt.Rows[0]["RecordCount"];
            return recordCount;
        }

        /// <summary>
        /// SelectSkipAndTakeAsync
        /// </summary>
        /// <param name="sortByExpression">A object of type string that represents a SQL Order By clause.</param>
        /// <param name="startRowIndex">An object of type int that represents the StartRowIndex.</param>
        /// <param name="rows">An object of type int that represents Rows to Return.</param>
        /// <returns>A Task of type DataTable.</returns>
        async Task<DataTable> ISupplierRepository.SelectSkipAndTakeAsync(string sortByExpression, int startRowIndex, int rows)
        {
            string sql = SupplierSql.SelectSkipAndTake();
            return await SelectSharedAsync(sql, null, null, sortByExpression, startRowIndex, rows);
        }

        /// <summary>
        /// SelectSkipAndTakeDynamicWhere
        /// </summary>
        /// <param name="sortByExpression">A object of type string that represents a SQL Order By clause.</param>
        /// <param name="startRowIndex">An object of type int that represents the StartRowIndex.</param>
        /// <param name="rows">An object of type int that represents Rows to Return.</param>
        /// <returns>A Task of type DataTable.</returns>
        async Task<DataTable> ISupplierRepository.SelectSkipAndTakeDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string?
contactTitle, string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax, string sortByExpression, int
startRowIndex, int rows)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = SupplierSql.SelectSkipAndTakeDynamicWhere();
            // Paging parameters go in before the search parameters. SqlClient binds by name, so
            // the order only matters to anyone reading the list.
            DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, startRowIndex, rows);
            AddSearchCommandParamsShared(sqlParamList, supplierID, companyName, contactName, contactTitle, address, city, region1, postalCode, country,
phone, fax);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectAllAsync
        /// </summary>
        /// <returns>A Task of type DataTable</returns>
        async Task<DataTable> ISupplierRepository.SelectAllAsync()
        {
            string sql = SupplierSql.SelectAll();
            // The empty sort expression and null paging values skip the paging parameters in
            // SelectSharedAsync.
            return await SelectSharedAsync(sql, string.Empty, null, null, null, null);
        }

        /// <summary>
        /// SelectAllDynamicWhereAsync
        /// </summary>
        /// <returns>A Task of type DataTable</returns>
        async Task<DataTable> ISupplierRepository.SelectAllDynamicWhereAsync(int? supplierID, string? companyName, string? contactName, string? contactTitle,
string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax)
        {
            string sql = SupplierSql.SelectAllDynamicWhere();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            AddSearchCommandParamsShared(sqlParamList, supplierID, companyName, contactName, contactTitle, address, city, region1, postalCode, country,
phone, fax);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSupplierDropDownListData
        /// </summary>
        /// <returns>A DataTable</returns>
        async Task<DataTable> ISupplierRepository.SelectSupplierDropDownListDataAsync()
        {
            // An empty list is passed so the helper always gets a non-null collection, even though
            // the dropdown statement has no parameters.
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = SupplierSql.SelectSupplierDropDownListData();
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// DeleteAsync
        /// </summary>
        /// <param name="supplierID">An object of type int that represents the SupplierID column of the Supplier table.</param>
        /// <returns>A Task</returns>
        async Task ISupplierRepository.DeleteAsync(int supplierID)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            string sql = SupplierSql.Delete();
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", supplierID);
            // The delete is keyed only on @supplierID, and a key that matches no row still
            // completes without error.
            await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Delete);
        }

        /// <summary>
        /// Inserts A Supplier
        /// </summary>
        /// <param name="objSupplier">An object of type Supplier that represents the Supplier table.</param>
        /// <returns>A Task of type int</returns>
        async Task<int> ISupplierRepository.InsertAsync(Supplier objSupplier)
        {
            return await InsertUpdateAsync(objSupplier, DatabaseOperationType.Create);
        }

        /// <summary>
        /// Updates a Supplier
        /// </summary>
        /// <param name="objSupplier">An object of type Supplier that represents the Supplier table.</param>
        /// <returns>A Task</returns>
        async Task ISupplierRepository.UpdateAsync(Supplier objSupplier)
        {
            await InsertUpdateAsync(objSupplier, DatabaseOperationType.Update);
        }

        /// <summary>
        /// InsertUpdateAsync
        /// </summary>
        /// <param name="objSupplier">An object of type Supplier that represents the Supplier table.</param>
        /// <param name="operationType">A DatabaseOperationType enum.</param>
        /// <returns>A Task of type int that represents the newly created SupplierID (primary key).</returns>
        private async Task<int> InsertUpdateAsync(Supplier objSupplier, DatabaseOperationType operationType)
        {
            // Only Create and Update reach the SQL below; the other operation types are rejected
            // here before any parameters are built.
            if (operationType == DatabaseOperationType.RetrieveDataTable || operationType == DatabaseOperationType.Delete)
                throw new
ArgumentException("Invalid DatabaseOperationType!  Acceptable operation types are: Create or Update only.", "operationType: " + operationType.ToString());
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            // Holds the incoming key so an update returns the same SupplierID it was given; only
            // the insert branch below overwrites it with the generated key.
            int newlyCreatedSupplierID = objSupplier.SupplierID;
            string sql;
            if (operationType == DatabaseOperationType.Update)
                sql = SupplierSql.Update();
            else
                sql = SupplierSql.Insert();

            // Begin NULL Parameter Checking
            // Note:  We are checking for database NULLS and not for empty strings.  It is up to the business rules to check
            // For empty strings
            object contactName = objSupplier.ContactName;
            object contactTitle = objSupplier.ContactTitle;
            object address = objSupplier.Address;
            object city = objSupplier.City;
            object region1 = objSupplier.Region1;
            object postalCode = objSupplier.PostalCode;
            object country = objSupplier.Country;
            object phone = objSupplier.Phone;
            object fax = objSupplier.Fax;
            object homePage = objSupplier.HomePage;

            // Null and empty strings both become DBNull.Value, so an empty optional field is
            // stored as a database NULL, not as ''. CompanyName gets no such conversion and is
            // passed through as it stands.
            if (string.IsNullOrEmpty(objSupplier.ContactName)) contactName = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.ContactTitle)) contactTitle = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.Address)) address = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.City)) city = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.Region1)) region1 = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.PostalCode)) postalCode = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.Country)) country = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.Phone)) phone = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.Fax)) fax = DBNull.Value;
            if (string.IsNullOrEmpty(objSupplier.HomePage)) homePage = DBNull.Value;

            // End NULL Parameter Checking

            if (operationType == DatabaseOperationType.Update)
            {
                // @supplierID is added only for updates, because the UPDATE statement needs it for
                // its WHERE clause and the INSERT gets its key from the database.
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", objSupplier.SupplierID);
            }
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@companyName", objSupplier.CompanyName);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@contactName", contactName);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@contactTitle", contactTitle);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@address", address);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@city", city);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@region1", region1);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@postalCode", postalCode);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@country", country);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@phone", phone);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@fax", fax);
            DatabaseFunctions.AddSqlParameter(sqlParamList, "@homePage", homePage);
            // Inserts read a scalar result and cast it to int, which relies on the insert
            // statement returning the new key. If nothing is returned, the cast throws.
            if (operationType == DatabaseOperationType.Update)
                await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Update);
            else
                newlyCreatedSupplierID = (int)await DatabaseFunctions.ExecuteSqlCommandAsync(_connectionString, sql, sqlParamList, _commandType, DatabaseOperationType.Create, false);
            return newlyCreatedSupplierID;
        }

        /// <summary>
        /// Gets the record count.
        /// </summary>
        /// <param name="sql">An Sql string to execute.</param>
        /// <param name="parameterName">A parameter name to add to the Sql string.</param>
        /// <param name="parameterValue">A parameter value to add to the Sql string.</param>
        /// <remarks>
        /// ExecuteScalarAsync performs the query and return the first column of the first 
        /// row in the resultset returned by the query.  Additional columns or rows 
        /// are ignored.
        /// </remarks>
        private async Task<int> GetRecordCountSharedAsync(string sql, string? parameterName, object? parameterValue)
        {
            // parameterName and parameterValue are accepted but never added, so only statements
            // without parameters work through this path.
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            return await DatabaseFunctions.GetRecordCountAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// SelectSharedAsync
        /// </summary>
        /// <param name="sql">A string that contains a SQL query.</param>
        /// <param name="parameterName">A string that represents a parameter name to add to the Sql string.</param>
        /// <param name="parameterValue">An object that represents the parameter value to add to the Sql string.</param>
        /// <param name="sortByExpression">A object of type string that represents a SQL Order By clause.</param>
        /// <param name="startRowIndex">An object of type int that represents the StartRowIndex.</param>
        /// <param name="rows">An object of type int that represents Rows to Return.</param>
        /// <returns>An object of type DataTable.</returns>
        private async Task<DataTable> SelectSharedAsync(string sql, string? parameterName, object? parameterValue, string? sortByExpression, int?
startRowIndex, int? rows)
        {
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            // Paging parameters are added only when the sort expression and both paging values are
            // present. SelectAll passes nulls, so its statement must not reference @start or
            // @numberOfRows.
            if (!string.IsNullOrEmpty(sortByExpression) && startRowIndex != null && rows != null)
                DatabaseFunctions.AddSelectSkipAndTakeParams(sqlParamList, sortByExpression, (int)startRowIndex, (int)rows);
            return await DatabaseFunctions.GetDataTableAsync(_connectionString, sql, sqlParamList, _commandType);
        }

        /// <summary>
        /// AddSearchCommandParamsShared
        /// </summary>
        /// <param name="sqlParamList">A List of type SqlParameter.</param>
        /// <param name="supplierID">The supplierID being used in your search.</param>
        /// <param name="companyName">The companyName being used in your search.</param>
        /// <param name="contactName">The contactName being used in your search.</param>
        /// <param name="contactTitle">The contactTitle being used in your search.</param>
        /// <param name="address">The address being used in your search.</param>
        /// <param name="city">The city being used in your search.</param>
        /// <param name="region1">The region1 being used in your search.</param>
        /// <param name="postalCode">The postalCode being used in your search.</param>
        /// <param name="country">The country being used in your search.</param>
        /// <param name="phone">The phone being used in your search.</param>
        /// <param name="fax">The fax being used in your search.</param>
        private void AddSearchCommandParamsShared(List<SqlParameter> sqlParamList, int? supplierID, string? companyName, string? contactName, string?
contactTitle, string? address, string? city, string? region1, string? postalCode, string? country, string? phone, string? fax)
        {
            // Every search parameter is always added, using DBNull.Value when no filter is given.
            // The dynamic-where SQL compares each parameter with IS NULL, so a missing parameter
            // would make the command fail rather than match all rows.
            if (supplierID != null)
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", supplierID);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@supplierID", DBNull.Value);
            // Empty strings are sent as NULL, so an empty filter matches every row instead of only
            // rows whose column is empty.
            if (!string.IsNullOrEmpty(companyName))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@companyName", companyName);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@companyName", DBNull.Value);
            if (!string.IsNullOrEmpty(contactName))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@contactName", contactName);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@contactName", DBNull.Value);
            if (!string.IsNullOrEmpty(contactTitle))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@contactTitle", contactTitle);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@contactTitle", DBNull.Value);
            if (!string.IsNullOrEmpty(address))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@address", address);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@address", DBNull.Value);
            if (!string.IsNullOrEmpty(city))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@city", city);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@city", DBNull.Value);
            if (!string.IsNullOrEmpty(region1))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@region1", region1);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@region1", DBNull.Value);
            if (!string.IsNullOrEmpty(postalCode))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@postalCode", postalCode);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@postalCode", DBNull.Value);
            if (!string.IsNullOrEmpty(country))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@country", country);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@country", DBNull.Value);
            if (!string.IsNullOrEmpty(phone))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@phone", phone);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@phone", DBNull.Value);
            if (!string.IsNullOrEmpty(fax))
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@fax", fax);
            else
                DatabaseFunctions.AddSqlParameter(sqlParamList, "@fax", DBNull.Value);
        }

        /// <summary>
        /// Example method demonstrating how you might add additional 
        /// object methods to template without creating compile errors
        /// </summary>
        /// <returns>A string</returns>
        string ISupplierRepository.ExampleRepositoryMember()
        {
            return "Implementation for the ExampleRepositoryMember() located in the ISupplierRepository directly under the DataRepository folder";
        }

        #endregion
    }
}
