/*
 * Declares an empty internal class with no members or behavior.
 */
namespace Linear.Common.NumericalLib
{
	class QuanelinPmbusLinearFormatNumber
	{
	}
}
