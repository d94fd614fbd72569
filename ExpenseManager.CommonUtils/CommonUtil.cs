using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ExpenseManager.CommonUtils
{
    public static class CommonUtil
    {
        /// <summary>
        /// "CREATE TABLE [sheet] ([Particulars] Text, [Debit] Currency, ...)": a column per token
        /// property, in declaration order; strings are Text, numbers Currency.
        /// </summary>
        public static string CreateQuery(object entity, string sheetName)
        {
            var columns = GetTokenProperties(entity.GetType())
                .Select(p => "[" + GetTokenName(p) + "] " + (p.PropertyType == typeof(string) ? "Text" : "Currency"));
            return string.Format("CREATE TABLE [{0}] ({1})", sheetName, string.Join(", ", columns));
        }

        /// <summary>
        /// "INSERT INTO [sheet] ([Particulars], ...) VALUES ('{0}', {1}, ...)": the caller fills the
        /// placeholders with string.Format; string values are quoted.
        /// </summary>
        public static string InsertQuery(object entity, string sheetName)
        {
            var properties = GetTokenProperties(entity.GetType()).ToList();
            var columns = properties.Select(p => "[" + GetTokenName(p) + "]");
            var values = properties.Select((p, index) => p.PropertyType == typeof(string) ? "'{" + index + "}'" : "{" + index + "}");
            return string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", sheetName, string.Join(", ", columns), string.Join(", ", values));
        }

        /// <summary>
        /// Doubles the quotes so the text can stand inside a quoted SQL value.
        /// </summary>
        public static string PrepareForExcel(this string text)
        {
            return text.Replace("'", "''");
        }

        public static string ToDecimalExcel(this decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        internal static IEnumerable<PropertyInfo> GetTokenProperties(Type type)
        {
            return type.GetProperties().Where(p => p.IsDefined(typeof(TokenAttribute), false)).OrderBy(p => p.MetadataToken);
        }

        internal static string GetTokenName(PropertyInfo property)
        {
            return property.GetCustomAttribute<TokenAttribute>().Name;
        }
    }
}
