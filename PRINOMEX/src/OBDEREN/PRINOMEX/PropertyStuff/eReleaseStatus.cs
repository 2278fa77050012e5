/*
 * Release levels from NeverShow through Public. Declaration order gives them the underlying values
 * 0 to 6.
 */
namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public enum eReleaseStatus
    {
        NeverShow,
        All,
        Internal,
        Lab,
        SampleNDA,
        SamplePublic,
        Public
    }
}
