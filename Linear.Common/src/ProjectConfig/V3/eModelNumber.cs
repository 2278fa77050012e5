/*
 * Enumerates model numbers, valued 0 to 6 in declaration order.
 */
namespace Linear.Common.ProjectConfig.V3
{
    public enum eModelNumber
    {
        OBDEREN2978 = 0,
        OBDEREN2974,
        OBDEREN3880,
        OBDEREN2933,
        OBDEREN2936,
        OBDEREN2970,
        OBDEREN3885,
    };
}
