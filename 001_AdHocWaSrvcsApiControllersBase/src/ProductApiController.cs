using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdHocWaApi.Models;
using AdHocWaApi.DatabaseAccessLayers;
using Microsoft.AspNetCore.Mvc;

namespace AdHocWaSrvcs.ApiControllers.Base
{
    [ApiController]
    public partial class ProductApiController : ControllerBase
    {
        #region Generated CRUD Operations Insert, Update, Delete, DeleteMultiple
        [Route("[controller]/insert")]
        [HttpPost]
        public async Task<IActionResult> Insert([FromBody] Product model, bool isForListInlineOrListCrud = false)
        {
            return await DoCrudOperation(AdHocWaApi.Domain.CrudOperation.Insert, model, isForListInlineOrListCrud);
        }

        [Route("[controller]/update")]
        [HttpPost]
        public async Task<IActionResult> Update([FromBody] Product model, bool isForListInlineOrListCrud = false)
        {
            return await DoCrudOperation(AdHocWaApi.Domain.CrudOperation.Update, model, isForListInlineOrListCrud);
        }

        [Route("[controller]/delete")]
        [HttpDelete]
        public async Task<IActionResult> Delete(int id)
        {
            Product model = new Product
            {
                ProductID = id,
            };
            return await DoCrudOperation(AdHocWaApi.Domain.CrudOperation.Delete, model);
        }

        [Route("[controller]/deletemultiple")]
        [HttpDelete]
        public async Task<IActionResult> DeleteMultiple(String ids)
        {
            string[] idsArray = ids.Split(new[] { ",", ", ", " ," }, StringSplitOptions.None);
            foreach (string id in idsArray)
            {
                Product model = new Product
				{
					ProductID = id.TryParseInt().Value,
                };
                IActionResult result = await DoCrudOperation(AdHocWaApi.Domain.CrudOperation.Delete, model);
			}
            return Ok("");
        }

		#endregion Generated CRUD Operations Insert, Update, Delete, DeleteMultiple

		#region Generated SelectSkipAndTake and SelectSkipAndTake with Filters and with Totals Action Methods

		[Route("[controller]/selectskipandtake")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTake(String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTake(sidx, sord, page, rows);
		}

		[Route("[controller]/selectskipandtakewithfilters")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeWithFilters(String _search, String nd, int rows, int page, String sidx, String sord, String filters = "")
		{
			return ProductDal.SelectSkipAndTakeWithFilters(_search, nd, rows, page, sidx, sord, filters);
		}

		[Route("[controller]/selectskipandtakewithtotals")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeWithTotals(String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTake(sidx, sord, page, rows);
		}

		#endregion Generated SelectSkipAndTake and SelectSkipAndTake with Filters and with Totals Action Methods

		#region Generated SelectSkipAndTakeGroupedBy.. and SelectSkipAndTakeTotalsGroupedByService Action Methods

		[Route("[controller]/selectskipandtakegroupedbysupplierid")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeGroupedBySupplierID(String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTakeGroupedBySupplierID(sidx, sord, page, rows);
		}

		[Route("[controller]/selectskipandtakegroupedbycategoryid")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeGroupedByCategoryID(String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTakeGroupedByCategoryID(sidx, sord, page, rows);
		}

		[Route("[controller]/selectskipandtaketotalsgroupedbysupplierid")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeTotalsGroupedBySupplierID(String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTakeGroupedBySupplierID(sidx, sord, page, rows);
		}

		[Route("[controller]/selectskipandtaketotalsgroupedbycategoryid")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeTotalsGroupedByCategoryID(String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTakeGroupedByCategoryID(sidx, sord, page, rows);
		}

		#endregion Generated SelectSkipAndTakeGroupedBy.. and SelectSkipAndTakeTotalsGroupedByService Action Methods

		#region Generated Partial Select DAL Methods, SelectByPrimaryKey, and SelectRecordCount Action Methods

		[Route("[controller]/selectbyprimarykey")]
		[HttpGet]
		public async Task<Product> SelectByPrimaryKey(int id)
		{
			return ProductDal.SelectByPrimaryKey(id);	
		}

		[Route("[controller]/getrecordcount")]
		[HttpGet]
		public async Task<int> GetRecordCount()
		{
			return ProductDal.GetRecordCount();
		}

		[Route("[controller]/getrecordcountbysupplierid")]
		[HttpGet]
		public async Task<int> GetRecordCountBySupplierID(int? id)
		{
			return ProductDal.GetRecordCountBySupplierID(id);
		}

		[Route("[controller]/getrecordcountbycategoryid")]
		[HttpGet]
		public async Task<int> GetRecordCountByCategoryID(int? id)
		{
			return ProductDal.GetRecordCountByCategoryID(id);
		}

		[Route("[controller]/getrecordcountdynamicwhere")]
		[HttpGet]
		public async Task<int> GetRecordCountDynamicWhere(int? productID, String productName, int? supplierID, int? categoryID, String quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
		{
			return ProductDal.GetRecordCountDynamicWhere(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued);
		}

		[Route("[controller]/selectskipandtakebysortexprsn")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeBySortExprsn(int rows, int startRowIndex, String sortByExpression)
		{
			return ProductDal.SelectSkipAndTakeBySortExprsn(rows, startRowIndex, sortByExpression);
		}

		[Route("[controller]/selectskipandtakebysupplierid")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeBySupplierID(int? supplierID, String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTakeBySupplierID(supplierID, sidx, sord, page, rows);
		}

		[Route("[controller]/selectskipandtakebycategoryid")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeByCategoryID(int? categoryID, String sidx, String sord, int page, int rows)
		{
			return ProductDal.SelectSkipAndTakeByCategoryID(categoryID, sidx, sord, page, rows);
		}

		[Route("[controller]/selectskipandtakedynamicwhere")]
		[HttpGet]
		public async Task<List<Product>> SelectSkipAndTakeDynamicWhere(int? productID, String productName, int? supplierID, int? categoryID, String quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, int rows, int startRowIndex, String sortByExpression)
		{
			return ProductDal.SelectSkipAndTakeDynamicWhere(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued, rows, startRowIndex, sortByExpression);
		}

		[Route("[controller]/selectall")]
		[HttpGet]
		public async Task<List<Product>> SelectAll(String sortByExpression = null)
		{
			return ProductDal.SelectAll(sortByExpression);
		}

		[Route("[controller]/selectalldynamicwhere")]
		[HttpGet]
		public async Task<List<Product>> SelectAllDynamicWhere(int? productID, String productName, int? supplierID, int? categoryID, String quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
		{
			return ProductDal.SelectAllDynamicWhere(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued);
		}

		[Route("[controller]/selectproductdropdownlistdata")]
		[HttpGet]
		public async Task<List<Product>> SelectProductDropDownListData()
		{
			return ProductDal.SelectProductDropDownListData();
		}

		#endregion Generated Partial Select DAL Methods, SelectByPrimaryKey, and SelectRecordCount Action Methods

	}
}
