namespace OBDEREN.PRINOMEX
{
    /// <summary>
    /// Published when any chip's found/online status changes.
    /// </summary>
    public class AnyStatusChanged
    {
    }
}
