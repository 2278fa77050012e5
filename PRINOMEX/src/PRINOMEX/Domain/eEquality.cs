/*
 * Enums for equality and ordering comparisons and for the severity of a design rule.
 */
namespace PRINOMEX.Domain
{
	public enum eEquality 
	{
		Equal,
		NotEqual
	}

	public enum eRelationship
	{
		GreaterThan,
		GreaterThanOrEqual,
		EqualTo,
		LessThanOrEqual,
		LessThan
	}

	public enum eDesignRuleType
	{
		Warning,
		Error
	}
}
