using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ExpenseManager.CommonUtils
{
    public static class DataLoader<T> where T : new()
    {
        private static readonly List<PropertyInfo> TokenProperties = CommonUtil.GetTokenProperties(typeof(T)).ToList();

        /// <summary>
        /// Makes a T from the reader's current row: each token property takes the column of its
        /// token's name; a blank cell gives "" to a string and 0 to a number.
        /// </summary>
        public static T LoadRecord(OleDbDataReader reader)
        {
            var record = new T();
            foreach (var property in TokenProperties)
            {
                var value = reader[CommonUtil.GetTokenName(property)];
                if (value == DBNull.Value)
                {
                    value = property.PropertyType == typeof(string) ? (object)string.Empty : 0;
                }
                property.SetValue(record, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            return record;
        }
    }
}
