/*
 * Holds one ledger line (date text, description, debit and credit), each property tagged with a
 * TokenAttribute key.
 */
using ExpenseManager.CommonUtils;

namespace ExpenseManager.Business
{
  public class Expense
  {

    [TokenAttribute("Date")]
    public string Date { get; set; }
    [TokenAttribute("Particulars")]
    public string Particulars { get; set; }
    [TokenAttribute("Debit")]
    public decimal Debit { get; set; }
    [TokenAttribute("Credit")]
    public decimal Credit { get; set; }
  }
}
