// Stand-in helper shared by stubs/OleDb and stubs/Excel: the used area of a sheet, as Excel
// reports it, read with NPOI.
using System;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace ExpenseManager.Stubs
{
    internal static class UsedArea
    {
        /// <summary>
        /// From the first to the last row that holds cells, over the columns of all of them; A1 for
        /// an empty sheet.
        /// </summary>
        internal static CellRangeAddress Of(ISheet sheet)
        {
            int firstRow = int.MaxValue, lastRow = 0, firstColumn = int.MaxValue, lastColumn = 0;
            foreach (IRow row in sheet)
            {
                if (row.FirstCellNum < 0)
                    continue;
                firstRow = Math.Min(firstRow, row.RowNum);
                lastRow = Math.Max(lastRow, row.RowNum);
                firstColumn = Math.Min(firstColumn, row.FirstCellNum);
                lastColumn = Math.Max(lastColumn, row.LastCellNum - 1);
            }
            if (firstRow == int.MaxValue)
                return new CellRangeAddress(0, 0, 0, 0);
            return new CellRangeAddress(firstRow, lastRow, firstColumn, lastColumn);
        }
    }
}
