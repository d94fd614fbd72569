/*
 * Keeps per-entity flags for selection, validity, unsaved changes and an error message, plus audit
 * values computed on every read: the current Windows account name and the local time.
 */
using System;
using System.Security.Principal;

namespace ExpenseManager.Business
{
  public class EntityBase
  {
    #region Properties
    protected bool _Selected;
    protected bool _IsValid;
    protected bool _IsDirty;
    protected string _ErrorMessage;


    public bool Selected
    {
      get { return _Selected; }
      set { _Selected = value; }
    }

    public bool IsValid
    {
      get { return _IsValid; }
      set { _IsValid = value; }
    }
    public bool IsDirty
    {
      get { return _IsDirty; }
      set { _IsDirty = value; }
    }

    public string ErrorMessage
    {
      get { return _ErrorMessage; }
      set { _ErrorMessage = value; }
    }

    public string UpdatedBy
    {
      get
      {
        // Read fresh on each access, so the value follows whoever runs the code at that moment;
        // null when no identity is returned.
        var user = WindowsIdentity.GetCurrent();
        if (user != null)
          return user.Name;
        return null;
      }
    }
    public DateTime UpdatedOn
    {
      get { return DateTime.Now; }
    }

    #endregion
  }
}
