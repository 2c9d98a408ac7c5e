/*
 * Checks the paging arithmetic in Functions: the first row index and page count for one grid page,
 * and which block of page links a pager shows around the current page.
 */
using AdHocWaApi;
using Xunit;

namespace AdHocWa.Tests
{
    public class PagingTests
    {
        [Theory]
        [InlineData(1, 10, 21, 0, 3)]
        [InlineData(3, 10, 21, 20, 3)]
        [InlineData(2, 10, 20, 10, 2)]
        [InlineData(1, 10, 0, 0, 0)]
        public void StartRowIndexAndTotalPages(int page, int rows, int totalRecords, int startRowIndex, int totalPages)
        {
            // Pages round up and rows count from 0: 21 rows of 10 make 3 pages and page 3 starts
            // at row 20, while 0 rows make 0 pages.
            Assert.Equal((startRowIndex, totalPages), Functions.GetStartRowIndexAndTotalPages(page, rows, totalRecords));
        }

        [Theory]
        [InlineData(1, 5, 12, 1, 5)]
        [InlineData(5, 5, 12, 1, 5)]
        [InlineData(6, 5, 12, 6, 10)]
        [InlineData(12, 5, 12, 11, 12)]
        [InlineData(1, 5, 3, 1, 3)]
        public void PagerShowsTheBlockOfPagesThatHoldsTheCurrentPage(int currentPage, int pagesToShow, int totalPages, int startPage, int endPage)
        {
            // Pages come in blocks of pagesToShow counted from 1, so page 6 with 5 per block
            // starts at 6, and the end is cut to totalPages, so page 12 of 12 shows pages 11 to
            // 12.
            int actualStartPage = Functions.GetPagerStartPage(currentPage, pagesToShow);
            Assert.Equal(startPage, actualStartPage);
            Assert.Equal(endPage, Functions.GetPagerEndPage(actualStartPage, pagesToShow, totalPages));
        }
    }
}
