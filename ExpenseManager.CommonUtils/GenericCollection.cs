/*
 * Only a List<T> by another name; it adds no members.
 */
using System.Collections.Generic;

namespace ExpenseManager.CommonUtils
{
    public class GenericCollection<T> : List<T>
    {
    }
}
