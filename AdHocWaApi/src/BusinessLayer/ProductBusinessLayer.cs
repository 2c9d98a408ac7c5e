/*
 * Product reads, counts and writes are each delegated to a ProductRepository that this instance
 * creates for itself. Every read gets a DataTable back and goes through GetProducts, which fills
 * each Product column by column, so all read paths yield models built the same way. Besides full
 * and filtered reads, products can be paged or counted by supplier or by category. Paging
 * arguments are reordered for the repository. Whole-table sorting is done in memory, and multiple
 * deletes are issued one key at a time.
 */
using AdHocWaApi.DataRepository;
using AdHocWaApi.Models;
using System.Data;

namespace AdHocWaApi.BusinessLayer
{
    /// <summary>
    /// ProductBusinessLayer
    /// </summary>
    /// <remarks>
    /// Calls the ProductRepository, made with the connection string, and turns its DataTables
    /// into Product models.
    /// </remarks>
    public class ProductBusinessLayer : IProductBusinessLayer
    {
        /// <summary>
        /// Assigned only in the constructor; every method on this instance works through it.
        /// </summary>
        private readonly IProductRepository _productRepository;

        /// <summary>
        /// Compares two products by ProductName, ascending.
        /// </summary>
        public static readonly Comparison<Product> ByProductName = (x, y) => string.Compare(x.ProductName, y.ProductName);

        /// <summary>
        /// The repository is built here rather than injected, so each ProductBusinessLayer has its
        /// own.
        /// </summary>
        public ProductBusinessLayer(string connectionString)
        {
            _productRepository = new ProductRepository(connectionString);
        }

        /// <returns>The product, or null when no row has that key.</returns>
        public async Task<Product?> SelectByPrimaryKeyAsync(int productID)
        {
            // No matching row gives an empty list and so null; if several rows came back, only the
            // first would be returned.
            return GetProducts(await _productRepository.SelectByPrimaryKeyAsync(productID)).FirstOrDefault();
        }

        public async Task<int> GetRecordCountAsync()
        {
            return await _productRepository.GetRecordCountAsync();
        }

        public async Task<int> GetRecordCountBySupplierIDAsync(int? supplierID)
        {
            // A null supplierID is passed on unchanged; the repository decides which rows it
            // counts.
            return await _productRepository.GetRecordCountBySupplierIDAsync(supplierID);
        }

        public async Task<int> GetRecordCountByCategoryIDAsync(int? categoryID)
        {
            return await _productRepository.GetRecordCountByCategoryIDAsync(categoryID);
        }

        public async Task<int> GetRecordCountDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
            string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            return await _productRepository.GetRecordCountDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice,
                unitsInStock, unitsOnOrder, reorderLevel, discontinued);
        }

        public async Task<List<Product>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortByExpression)
        {
            // Arguments are reordered for the repository: rows 25, startRowIndex 50 and
            // "ProductName desc" become ("ProductName desc", 50, 25).
            return GetProducts(await _productRepository.SelectSkipAndTakeAsync(sortByExpression, startRowIndex, rows));
        }

        public async Task<List<Product>> SelectSkipAndTakeBySupplierIDAsync(int rows, int startRowIndex, string sortByExpression, int? supplierID)
        {
            // Same reordering, with supplierID appended last; a null supplierID goes through
            // unchanged.
            return GetProducts(await _productRepository.SelectSkipAndTakeBySupplierIDAsync(sortByExpression, startRowIndex, rows, supplierID));
        }

        public async Task<List<Product>> SelectSkipAndTakeByCategoryIDAsync(int rows, int startRowIndex, string sortByExpression, int? categoryID)
        {
            return GetProducts(await _productRepository.SelectSkipAndTakeByCategoryIDAsync(sortByExpression, startRowIndex, rows, categoryID));
        }

        public async Task<List<Product>> SelectSkipAndTakeDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
            string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, int rows,
            int startRowIndex, string sortByExpression)
        {
            // The ten filters keep their order, while sort, start and rows move to the end in that
            // order.
            return GetProducts(await _productRepository.SelectSkipAndTakeDynamicWhereAsync(productID, productName, supplierID, categoryID,
                quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued, sortByExpression, startRowIndex, rows));
        }

        public async Task<List<Product>> SelectAllAsync()
        {
            return GetProducts(await _productRepository.SelectAllAsync());
        }

        /// <summary>
        /// All products, sorted by the expression: "Column", "Column desc" or a comma list of them.
        /// </summary>
        public async Task<List<Product>> SelectAllAsync(string sortByExpression)
        {
            // Fetches all products unsorted, then sorts them in memory; nothing about the sort
            // reaches the database.
            return BusinessLayerFunctions.SortBy(await SelectAllAsync(), sortByExpression);
        }

        public async Task<List<Product>> SelectAllDynamicWhereAsync(int? productID, string? productName, int? supplierID, int? categoryID,
            string? quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            return GetProducts(await _productRepository.SelectAllDynamicWhereAsync(productID, productName, supplierID, categoryID, quantityPerUnit,
                unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued));
        }

        /// <summary>
        /// ProductID and ProductName of every product, by name.
        /// </summary>
        public async Task<List<Product>> SelectProductDropDownListDataAsync()
        {
            return GetProducts(await _productRepository.SelectProductDropDownListDataAsync());
        }

        /// <returns>The new ProductID.</returns>
        public async Task<int> InsertAsync(Product product)
        {
            return await _productRepository.InsertAsync(product);
        }

        public async Task UpdateAsync(Product product)
        {
            await _productRepository.UpdateAsync(product);
        }

        public async Task DeleteAsync(int productID)
        {
            await _productRepository.DeleteAsync(productID);
        }

        /// <summary>
        /// Deletes each key in turn; a failure stops at that key.
        /// </summary>
        public async Task DeleteMultipleAsync(List<int> productIDList)
        {
            // Deletes are awaited one after another with no transaction around them here, so keys
            // before a failing one stay deleted. An empty list does nothing.
            foreach (int productID in productIDList)
                await _productRepository.DeleteAsync(productID);
        }

        private static List<Product> GetProducts(DataTable dt)
        {
            // Each field is read by column name through BusinessLayerFunctions.GetValue. The
            // foreign keys, price and stock counts are read as nullable types. ProductName is
            // replaced by an empty string when null, and Discontinued is read as a non-nullable
            // bool.
            return dt.Rows.Cast<DataRow>().Select(row => new Product
            {
                ProductID = BusinessLayerFunctions.GetValue<int>(row, "ProductID"),
                ProductName = BusinessLayerFunctions.GetValue<string>(row, "ProductName") ?? string.Empty,
                SupplierID = BusinessLayerFunctions.GetValue<int?>(row, "SupplierID"),
                CategoryID = BusinessLayerFunctions.GetValue<int?>(row, "CategoryID"),
                QuantityPerUnit = BusinessLayerFunctions.GetValue<string>(row, "QuantityPerUnit"),
                UnitPrice = BusinessLayerFunctions.GetValue<decimal?>(row, "UnitPrice"),
                UnitsInStock = BusinessLayerFunctions.GetValue<short?>(row, "UnitsInStock"),
                UnitsOnOrder = BusinessLayerFunctions.GetValue<short?>(row, "UnitsOnOrder"),
                ReorderLevel = BusinessLayerFunctions.GetValue<short?>(row, "ReorderLevel"),
                Discontinued = BusinessLayerFunctions.GetValue<bool>(row, "Discontinued")
            }).ToList();
        }
    }
}
