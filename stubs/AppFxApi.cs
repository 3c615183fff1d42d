// Stand-in for the maker's shared framework definitions (DVDVideoSoft.AppFxApi), which can't be
// had here: only the names that PrerequisiteCheck.Main uses.

namespace DVDVideoSoft.AppFxApi.Defs
{
    /// <summary>
    /// Names of the program's registry values.
    /// </summary>
    public enum PN
    {
        ShowPrerequisiteForm
    }
}
