using System;

namespace ExpenseManager.CommonUtils
{
    /// <summary>
    /// Names the column a property binds to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TokenAttribute : Attribute
    {
        public TokenAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
