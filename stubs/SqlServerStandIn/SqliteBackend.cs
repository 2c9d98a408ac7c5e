// Part of the SQL Server stand-in (not part of the product): runs the T-SQL that arrives over the
// wire on an in-memory SQLite database, after rewriting the T-SQL forms that the project's
// statements use and SQLite lacks.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>The SQL Server type that a result column is sent as.</summary>
    internal enum ColumnType { Int, SmallInt, Bit, Money, Text }

    internal sealed record Column(string Name, ColumnType Type);

    internal sealed record ResultSet(List<Column> Columns, List<object[]> Rows);

    internal sealed record QueryResult(List<ResultSet> ResultSets, int RowsAffected);

    internal sealed class SqliteBackend : IDisposable
    {
        private readonly SqliteConnection _connection;
        private readonly object _lock = new object();

        /// <summary>
        /// Creates a fresh in-memory database, with foreign keys enforced as SQL Server does, and
        /// runs the schema script (T-SQL) on it.
        /// </summary>
        internal SqliteBackend(string schemaScript)
        {
            _connection = new SqliteConnection("Data Source=:memory:");
            _connection.Open();
            Execute("PRAGMA foreign_keys = ON;", []);
            Execute(schemaScript, []);
        }

        /// <summary>
        /// Runs a T-SQL batch with its parameters (name with @, value) and returns every result
        /// set it produced, with the rows that its INSERT, UPDATE and DELETE statements changed.
        /// A failure throws, SqliteException among others.
        /// </summary>
        internal QueryResult Execute(string tsql, IReadOnlyList<(string Name, object Value)> parameters)
        {
            lock (_lock)
            {
                using SqliteCommand command = _connection.CreateCommand();
                command.CommandText = Translate(tsql);
                foreach ((string name, object value) in parameters)
                    command.Parameters.AddWithValue(name, value);

                List<ResultSet> resultSets = new List<ResultSet>();
                using SqliteDataReader reader = command.ExecuteReader();
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    string[] declaredTypes = Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetDataTypeName(i)).ToArray();
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    List<Column> columns = Enumerable.Range(0, reader.FieldCount)
                        .Select(i => new Column(reader.GetName(i), GetColumnType(declaredTypes[i], rows.Select(row => row[i]))))
                        .ToList();
                    resultSets.Add(new ResultSet(columns, rows));
                }
                while (reader.NextResult());
                return new QueryResult(resultSets, Math.Max(reader.RecordsAffected, 0));
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        /// <summary>
        /// Rewrites the T-SQL forms that the project's statements and schema use into SQLite's.
        /// </summary>
        internal static string Translate(string tsql)
        {
            // The [dbo]. schema: SQLite has one schema.
            string sql = tsql.Replace("[dbo].", string.Empty);

            // DECLARE @alias int = @parameter; drop it and read the parameter where the alias stands.
            foreach (Match declare in Regex.Matches(sql, @"DECLARE\s+(@\w+)\s+\w+\s*=\s*(@\w+)\s*;", RegexOptions.IgnoreCase))
            {
                sql = sql.Replace(declare.Value, string.Empty);
                sql = Regex.Replace(sql, Regex.Escape(declare.Groups[1].Value) + @"\b", declare.Groups[2].Value);
            }

            // OFFSET a ROWS FETCH NEXT b ROWS ONLY
            sql = Regex.Replace(sql, @"OFFSET\s+(\S+)\s+ROWS\s+FETCH\s+NEXT\s+(\S+)\s+ROWS\s+ONLY", "LIMIT $2 OFFSET $1", RegexOptions.IgnoreCase);

            // INSERT ... OUTPUT inserted.[Key] VALUES (...): the key comes back through RETURNING.
            Match output = Regex.Match(sql, @"OUTPUT\s+inserted\.(\[?\w+\]?)\s*", RegexOptions.IgnoreCase);
            if (output.Success)
                sql = sql.Remove(output.Index, output.Length).TrimEnd().TrimEnd(';') + " RETURNING " + output.Groups[1].Value;

            // + next to a string literal joins strings: 'a' + @b + 'c'.
            sql = Regex.Replace(sql, @"('[^']*')\s*\+", "$1 ||");
            sql = Regex.Replace(sql, @"\+\s*('[^']*')", "|| $1");

            // A parameter compared with a literal (the sort expression's CASE WHEN) ignores case,
            // as SQL Server's default collation does.
            sql = Regex.Replace(sql, @"(@\w+\s*=\s*'[^']*')", "$1 COLLATE NOCASE");

            // The schema's nvarchar(n) columns refuse a longer value, as SQL Server does ("String or
            // binary data would be truncated"); SQLite keeps any length unless a CHECK refuses it.
            sql = Regex.Replace(sql, @"(\[\w+\])\s+nvarchar\s*\(\s*(\d+)\s*\)", "$1 nvarchar($2) CHECK (length($1) <= $2)", RegexOptions.IgnoreCase);

            // The schema's int IDENTITY(1,1) ... PRIMARY KEY: SQLite numbers the rows of an INTEGER
            // PRIMARY KEY itself, and with AUTOINCREMENT never reuses a deleted row's key.
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)(.*?PRIMARY\s+KEY)", "INTEGER$1 AUTOINCREMENT", RegexOptions.IgnoreCase);
            return sql;
        }

        /// <summary>
        /// The SQL Server type of a column from its declared type (int, smallint, bit, money,
        /// nvarchar, ntext), or, for an expression such as COUNT(*), from its values.
        /// </summary>
        private static ColumnType GetColumnType(string declaredType, IEnumerable<object> values)
        {
            string type = declaredType.ToLowerInvariant();
            if (type.Contains("smallint"))
                return ColumnType.SmallInt;
            if (type.Contains("bit"))
                return ColumnType.Bit;
            if (type.Contains("money") || type.Contains("decimal") || type.Contains("numeric"))
                return ColumnType.Money;
            if (type.Contains("int"))
                return ColumnType.Int;
            if (type.Contains("char") || type.Contains("text"))
                return ColumnType.Text;
            return values.FirstOrDefault(value => value is not DBNull) is long ? ColumnType.Int : ColumnType.Text;
        }
    }
}
