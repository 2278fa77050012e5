/*
 * Maps a component object to a status color from the color definitions.
 */
namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public interface IBoolColors
    {
        PmbusConstants.ColorDefs.eStatusColor GetColor(object component);
    }
}
