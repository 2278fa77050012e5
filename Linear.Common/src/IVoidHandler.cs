/*
 * Declares a delegate for parameterless callbacks that return nothing.
 */
namespace Linear.Common
{
    public delegate void VoidHandler();
}
