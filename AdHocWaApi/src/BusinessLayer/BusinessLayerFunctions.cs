using System.Data;
using System.Reflection;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// BusinessLayerFunctions
    /// </summary>
    /// <remarks>
    /// What the three business layers share: reading a column of a repository's DataTable row, and
    /// sorting a list by a sort expression.
    /// </remarks>
    internal static class BusinessLayerFunctions
    {
        /// <summary>
        /// The value of the column, or the type's default when the row's table has no such column
        /// (a drop-down table holds only the key and the name) or the value is NULL.
        /// </summary>
        internal static T? GetValue<T>(DataRow row, string columnName)
        {
            if (!row.Table.Columns.Contains(columnName) || row[columnName] == DBNull.Value)
                return default;
            return (T)row[columnName];
        }

        /// <summary>
        /// Sorts the list by a sort expression of comma-separated "Property" or "Property desc"
        /// parts, such as "ProductName desc, UnitPrice". Property names match case-insensitively,
        /// nulls come first in ascending order, and a part that names no property is skipped.
        /// </summary>
        internal static List<T> SortBy<T>(List<T> list, string sortByExpression)
        {
            IOrderedEnumerable<T>? sorted = null;
            foreach (string part in sortByExpression.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] tokens = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                PropertyInfo? property = typeof(T).GetProperty(tokens[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                    continue;

                bool descending = tokens.Length > 1 && tokens[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
                Func<T, object?> key = item => property.GetValue(item);
                if (sorted == null)
                    sorted = descending ? list.OrderByDescending(key, Comparer<object?>.Default) : list.OrderBy(key, Comparer<object?>.Default);
                else
                    sorted = descending ? sorted.ThenByDescending(key, Comparer<object?>.Default) : sorted.ThenBy(key, Comparer<object?>.Default);
            }
            return sorted?.ToList() ?? list;
        }
    }
}
