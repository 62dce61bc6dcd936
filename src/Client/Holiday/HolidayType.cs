/*
 * Lists holiday kinds, with None = 0 meaning no holiday.
 */
namespace Client.Holiday
{
    public enum HolidayType
    {
        None = 0,

        Thanksgiving = 1
    }
}
