/*
 * Six error codes, 0 to 5, where NONE (0) signals no error.
 */
#region


#endregion

namespace DALLAVAN
{
    internal enum ErrorNum
    {
        NONE = 0,
        INITERROR = 1,
        FILEERROR = 2,
        CONVERTERROR = 3,
        FILEVERSIONERROR = 4,
        CONVERTFAILEDERROR = 5
    }
}
