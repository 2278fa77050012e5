/*
 * Declares a class whose only members are one integer constant and one private integer field.
 */
namespace PRINOMEX
{
	public class ChipWireAssociation
	{
		const int _chip2 = 1;
		int _chip1;
	}
}
