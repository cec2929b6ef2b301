/*
 * Holds one calendar entry as public fields, plain values and recurrence settings alike, with no
 * behavior of its own; every string starts as string.Empty and both arrays start empty, so none is
 * null until a caller assigns one.
 */
namespace WelveVex
{
  public class CalendarItem
  {
    public int reminder;
    public bool recurring;
    public bool daily;
    public bool weekly;
    public bool monthly;
    public bool yearly;
    public int monthyear;
    public int interval;
    public int occurrences;
    public int dayofmonth;
    public int daysofweek;
    public int nthday;
    public int setpos;

    public string subject = string.Empty;
    public string categories = string.Empty;
    public string location = string.Empty;
    public string description = string.Empty;
    public string startDate = string.Empty;
    public string endDate = string.Empty;
    public string[] invities = new string[0];
    public string[] exludeddates = new string[0];
    public string guid = string.Empty;
    public string until = string.Empty;
  }
}
