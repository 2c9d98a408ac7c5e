namespace AdHocWaApi.Models
{
    /// <summary>
    /// Product
    /// </summary>
    /// <remarks>
    /// One record of the Products table. ProductName is NOT NULL in the table, so it is the only
    /// required field. The three ...Hidden strings carry UnitsInStock, UnitsOnOrder and
    /// ReorderLevel as text from forms that do not send them typed.
    /// </remarks>
    public class Product
    {
        public int ProductID { get; set; }

        public string ProductName { get; set; } = null!;

        public int? SupplierID { get; set; }

        public int? CategoryID { get; set; }

        public string? QuantityPerUnit { get; set; }

        public decimal? UnitPrice { get; set; }

        public short? UnitsInStock { get; set; }

        public short? UnitsOnOrder { get; set; }

        public short? ReorderLevel { get; set; }

        public bool Discontinued { get; set; }

        public string? UnitsInStockHidden { get; set; }

        public string? UnitsOnOrderHidden { get; set; }

        public string? ReorderLevelHidden { get; set; }
    }
}
