namespace AdHocWaApi.Models
{
    /// <summary>
    /// Category
    /// </summary>
    /// <remarks>
    /// One record of the Categories table. CategoryName is NOT NULL in the table, so it is the
    /// only required field.
    /// </remarks>
    public class Category
    {
        public int CategoryID { get; set; }

        public string CategoryName { get; set; } = null!;

        public string? Description { get; set; }
    }
}
