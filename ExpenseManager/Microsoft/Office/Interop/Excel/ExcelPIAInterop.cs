/*
 * Declares a small set of Excel COM interfaces and enums in Excel's own namespace. Each interface
 * is bound by its Guid and ComImport to the matching Excel type. The chain runs from
 * Workbooks.Open to a Workbook and its Worksheets collection. A sheet indexed out of that
 * collection is cast to _Worksheet, and its Range has Borders that take XlLineStyle and
 * XlBorderWeight values and an EntireColumn that can be auto-fitted.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// Interop type: only these members are declared, and each keeps its DispId so
	/// late-bound calls reach the right Excel member.
	/// </summary>
	[Guid("000208DA-0000-0000-C000-000000000046")]
	[ComImport]
	public interface _Workbook
	{
		/// <summary>
		/// LCIDConversion(3) passes the locale ID as a fourth unmanaged argument, after the three
		/// declared ones.
		/// </summary>
		[LCIDConversion(3)]
		[DispId(277)]
		void Close([In][Optional][MarshalAs(UnmanagedType.Struct)] object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Filename, [In][Optional][MarshalAs(UnmanagedType.Struct)] object RouteWorkbook);

		/// <summary>
		/// With index 0 the locale ID is the only unmanaged argument.
		/// </summary>
		[LCIDConversion(0)]
		[DispId(283)]
		void Save();

		Sheets Worksheets
		{
			[DispId(494)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// It has its own Guid but adds no members, so every call comes from _Workbook.
	/// </summary>
	[Guid("00020819-0000-0000-C000-000000000046")]
	[ComImport]
	public interface Workbook : _Workbook
	{
	}

	[Guid("000208D8-0000-0000-C000-000000000046")]
	[ComImport]
	public interface _Worksheet
	{
		/// <summary>
		/// Indexed as sheet["A1"] or sheet["A1", "D10"]; IndexerName gives the indexer the metadata
		/// name Range.
		/// </summary>
		[IndexerName("Range")]
		Range this[[In][MarshalAs(UnmanagedType.Struct)] object Cell1, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Cell2]
		{
			[DispId(197)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		Range UsedRange
		{
			[LCIDConversion(0)]
			[DispId(412)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// These numbers are the values Excel expects, so they must not be renumbered.
	/// </summary>
	public enum XlBorderWeight
	{
		xlHairline = 1,
		xlMedium = -4138,
		xlThick = 4,
		xlThin = 2
	}

	/// <summary>
	/// Passed through Borders.LineStyle; renumbering these would change what Excel receives.
	/// </summary>
	public enum XlLineStyle
	{
		xlContinuous = 1,
		xlDash = -4115,
		xlDashDot = 4,
		xlDashDotDot = 5,
		xlDot = -4118,
		xlDouble = -4119,
		xlSlantDashDot = 13,
		xlLineStyleNone = -4142
	}

	/// <summary>
	/// IDispatch-only interface: calls are routed by DispId, so the order of members here has no
	/// effect.
	/// </summary>
	[DefaultMember("_Default")]
	[Guid("00020855-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface Borders : IEnumerable
	{
		/// <summary>
		/// Typed as object so an XlLineStyle value can be passed in and read back as a variant.
		/// </summary>
		object LineStyle
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(119)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(119)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		object Weight
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(120)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(120)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}

	[DefaultMember("_Default")]
	[Guid("000208DB-0000-0000-C000-000000000046")]
	[ComImport]
	public interface Workbooks : IEnumerable
	{
		/// <summary>
		/// LCIDConversion(15) puts the locale ID after all fifteen declared arguments; only
		/// Filename is required.
		/// </summary>
		[DispId(1923)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[LCIDConversion(15)]
		Workbook Open([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Optional][MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In][Optional][MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Password, [In][Optional][MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In][Optional][MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Origin, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Delimiter, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Editable, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Notify, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Converter, [In][Optional][MarshalAs(UnmanagedType.Struct)] object AddToMru, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Local, [In][Optional][MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
	}

	[Guid("000208D7-0000-0000-C000-000000000046")]
	[ComImport]
	public interface Sheets : IEnumerable
	{
		int Count
		{
			[DispId(118)]
			get;
		}

		/// <summary>
		/// Index may be a 1-based position or a sheet name; the item comes back as an IDispatch
		/// object, which callers cast to _Worksheet.
		/// </summary>
		[IndexerName("_Default")]
		object this[[In][MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}

	/// <summary>
	/// Also IDispatch-only, so the DispIds alone route each call.
	/// </summary>
	[DefaultMember("_Default")]
	[Guid("00020846-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface Range : IEnumerable
	{
		/// <summary>
		/// Resizes the range's columns or rows to fit their contents; called on EntireColumn, it
		/// widens whole columns.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[DispId(237)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object AutoFit();

		Borders Borders
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(435)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Extends the range to whole columns, so B2:C5 gives columns B through C.
		/// </summary>
		Range EntireColumn
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(246)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
