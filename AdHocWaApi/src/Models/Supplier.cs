namespace AdHocWaApi.Models
{
    /// <summary>
    /// Supplier
    /// </summary>
    /// <remarks>
    /// One record of the Suppliers table. CompanyName is NOT NULL in the table, so it is the
    /// only required field. Region1 stands for the table's [Region] column.
    /// </remarks>
    public class Supplier
    {
        public int SupplierID { get; set; }

        public string CompanyName { get; set; } = null!;

        public string? ContactName { get; set; }

        public string? ContactTitle { get; set; }

        public string? Address { get; set; }

        public string? City { get; set; }

        public string? Region1 { get; set; }

        public string? PostalCode { get; set; }

        public string? Country { get; set; }

        public string? Phone { get; set; }

        public string? Fax { get; set; }

        public string? HomePage { get; set; }
    }
}
