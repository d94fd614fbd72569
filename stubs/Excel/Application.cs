// Stand-in for Microsoft Excel's automation objects (Windows only): the members that ExcelBorder
// reaches, working on the workbook file with NPOI. Members that the interfaces ask for and no
// caller reaches throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExpenseManager.Stubs;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private readonly Workbooks _workbooks = new WorkbookFiles();

        public Workbooks Workbooks
        {
            get { return _workbooks; }
        }

        /// <summary>
        /// Nothing runs outside this process, so there is nothing to end.
        /// </summary>
        public void Quit()
        {
        }
    }

    internal class WorkbookFiles : Workbooks
    {
        /// <summary>
        /// Only Filename is used; ReadOnly, Password, UpdateLinks and the rest are ignored, while
        /// Excel honours them.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            return new WorkbookFile(Filename);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }

    internal class WorkbookFile : Workbook
    {
        private readonly string _filename;
        private readonly IWorkbook _workbook;

        public WorkbookFile(string filename)
        {
            _filename = filename;
            using (var stream = File.OpenRead(filename))
                _workbook = WorkbookFactory.Create(stream);
        }

        public Sheets Worksheets
        {
            get { return new WorksheetList(_workbook); }
        }

        public void Save()
        {
            using (var stream = File.Create(_filename))
                _workbook.Write(stream);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            // Only a boxed true saves, and Filename and RouteWorkbook are ignored; Excel saves
            // under a given Filename, and with SaveChanges omitted it asks the user.
            if (true.Equals(SaveChanges))
                Save();
            _workbook.Close();
        }
    }

    internal class WorksheetList : Sheets
    {
        private readonly IWorkbook _workbook;

        public WorksheetList(IWorkbook workbook)
        {
            _workbook = workbook;
        }

        public int Count
        {
            get { return _workbook.NumberOfSheets; }
        }

        /// <summary>
        /// Index counts from 1.
        /// </summary>
        public object this[object Index]
        {
            // Only numbers work here: a sheet name, which Excel accepts as an index, fails in
            // Convert.ToInt32.
            get { return new WorksheetFile(_workbook.GetSheetAt(Convert.ToInt32(Index) - 1)); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }

    internal class WorksheetFile : _Worksheet
    {
        private readonly ISheet _sheet;

        public WorksheetFile(ISheet sheet)
        {
            _sheet = sheet;
        }

        Range _Worksheet.this[object Cell1, object Cell2]
        {
            get { throw new NotSupportedException(); }
        }

        public Range UsedRange
        {
            get { return new CellRange(_sheet, UsedArea.Of(_sheet)); }
        }
    }

    internal class CellRange : Range
    {
        private readonly ISheet _sheet;
        private readonly CellRangeAddress _area;

        public CellRange(ISheet sheet, CellRangeAddress area)
        {
            _sheet = sheet;
            _area = area;
        }

        public Borders Borders
        {
            get { return new CellBorders(_sheet, _area); }
        }

        public Range EntireColumn
        {
            get
            {
                var lastRow = _sheet.Workbook.SpreadsheetVersion.LastRowIndex;
                return new CellRange(_sheet, new CellRangeAddress(0, lastRow, _area.FirstColumn, _area.LastColumn));
            }
        }

        /// <summary>
        /// Sizes the range's columns to their text.
        /// </summary>
        public object AutoFit()
        {
            for (var column = _area.FirstColumn; column <= _area.LastColumn; column++)
                _sheet.AutoSizeColumn(column);
            return true;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// All the borders of a range: each of its cells gets a line on every side.
    /// </summary>
    internal class CellBorders : Borders
    {
        private readonly ISheet _sheet;
        private readonly CellRangeAddress _area;
        /// <summary>
        /// The getters give what was last set on this object, and each Borders get makes a new one;
        /// so setting Weight alone redraws continuous lines, where Excel keeps the cells' line
        /// style.
        /// </summary>
        private object _lineStyle = XlLineStyle.xlContinuous;
        private object _weight = XlBorderWeight.xlThin;

        public CellBorders(ISheet sheet, CellRangeAddress area)
        {
            _sheet = sheet;
            _area = area;
        }

        public object LineStyle
        {
            get { return _lineStyle; }
            set
            {
                _lineStyle = value;
                Apply();
            }
        }

        public object Weight
        {
            get { return _weight; }
            set
            {
                _weight = value;
                Apply();
            }
        }

        private void Apply()
        {
            var border = GetBorderStyle();
            var borders = new Dictionary<string, object>
            {
                { CellUtil.BORDER_TOP, border }, { CellUtil.BORDER_BOTTOM, border },
                { CellUtil.BORDER_LEFT, border }, { CellUtil.BORDER_RIGHT, border }
            };
            for (var r = _area.FirstRow; r <= _area.LastRow; r++)
            {
                var row = _sheet.GetRow(r) ?? _sheet.CreateRow(r);
                for (var c = _area.FirstColumn; c <= _area.LastColumn; c++)
                {
                    var cell = row.GetCell(c) ?? row.CreateCell(c);
                    // Finds a style of the workbook that differs only in its borders, or makes one.
                    CellUtil.SetCellStyleProperties(cell, borders);
                }
            }
        }

        private BorderStyle GetBorderStyle()
        {
            // Every line style but none draws a solid line, where Excel draws dashes, dots or
            // double lines.
            if (Convert.ToInt32(_lineStyle) == (int)XlLineStyle.xlLineStyleNone)
                return BorderStyle.None;
            switch ((XlBorderWeight)Convert.ToInt32(_weight))
            {
                case XlBorderWeight.xlHairline:
                    return BorderStyle.Hair;
                case XlBorderWeight.xlMedium:
                    return BorderStyle.Medium;
                case XlBorderWeight.xlThick:
                    return BorderStyle.Thick;
                default:
                    return BorderStyle.Thin;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }
}
