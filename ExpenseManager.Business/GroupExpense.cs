/*
 * Holds summed debit and credit for one description, reusing the token keys of a single expense.
 */
using ExpenseManager.CommonUtils;

namespace ExpenseManager.Business
{
  public class GroupExpense
  {
    [TokenAttribute("Particulars")]
    public string Particulars { get; set; }
    [TokenAttribute("Debit")]
    public decimal DebitSum { get; set; }
    [TokenAttribute("Credit")]
    public decimal CreditSum { get; set; }

  }
}
