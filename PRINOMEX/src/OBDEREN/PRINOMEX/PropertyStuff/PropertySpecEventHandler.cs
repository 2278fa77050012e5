/*
 * Delegate signature for property spec event handlers, taking the sender and the event arguments.
 */
namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
