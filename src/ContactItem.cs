/*
 * Holds one contact as public text fields that start empty. Conflict reads these fields through
 * reflection and shows each filled one as a row under its field name, so adding or renaming a
 * field changes what that dialog lists.
 */
namespace WelveVex
{
  /// <summary>
  /// One contact as the syncers compare and send it. Every field is text and starts empty rather
  /// than null; guid is the Outlook EntryID or the server guid.
  /// </summary>
  public class ContactItem
  {
    public string displayName = string.Empty;
    public string email = string.Empty;
    public string title = string.Empty;
    public string firstName = string.Empty;
    public string middleName = string.Empty;
    public string lastName = string.Empty;
    public string suffix = string.Empty;
    public string fullName = string.Empty;
    public string jobTitle = string.Empty;
    public string companyName = string.Empty;
    public string companyDepartment = string.Empty;
    public string companyOffice = string.Empty;
    public string companyFax = string.Empty;
    public string companyUrl = string.Empty;
    public string busStreet = string.Empty;
    public string busZip = string.Empty;
    public string busCity = string.Empty;
    public string busState = string.Empty;
    public string busCountry = string.Empty;
    public string busPhone = string.Empty;
    public string busIpPhone = string.Empty;
    public string busPager = string.Empty;
    public string homeStreet = string.Empty;
    public string homeZip = string.Empty;
    public string homeCity = string.Empty;
    public string homeState = string.Empty;
    public string homeCountry = string.Empty;
    public string homePhone = string.Empty;
    public string homeFax = string.Empty;
    public string mobilePhone = string.Empty;
    public string webPage = string.Empty;
    public string instantMessenger = string.Empty;
    /// <summary>
    /// Kept as text; nothing here parses or checks the date.
    /// </summary>
    public string birthDay = string.Empty;
    public string additionalInfo = string.Empty;
    public string categories = string.Empty;
    /// <summary>
    /// Conflict.Rows leaves out a field by exactly this name, so renaming it would show the id as a
    /// row in the dialog.
    /// </summary>
    public string guid = string.Empty;
  }
}
