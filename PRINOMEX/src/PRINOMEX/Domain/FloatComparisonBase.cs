/*
 * Holds one relationship per instance and evaluates it on two floats, given directly or read from
 * the FloatVal of two field values.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// A float relationship a design rule requires; Compare is true when the first value stands in
    /// that relationship to the second.
    /// </summary>
    public class FloatComparisonBase
    {
        /// <summary>
        /// The four shared instances, one per ordering relationship; the constructor is protected,
        /// so any other instance needs a subclass.
        /// </summary>
        public static readonly FloatComparisonBase GreaterThan = new FloatComparisonBase(eRelationship.GreaterThan);
        public static readonly FloatComparisonBase GreaterThanOrEqual = new FloatComparisonBase(eRelationship.GreaterThanOrEqual);
        public static readonly FloatComparisonBase LessThan = new FloatComparisonBase(eRelationship.LessThan);
        public static readonly FloatComparisonBase LessThanOrEqual = new FloatComparisonBase(eRelationship.LessThanOrEqual);

        readonly eRelationship _relationship;

        protected FloatComparisonBase(eRelationship relationship)
        {
            _relationship = relationship;
        }

        public bool Compare(FieldValuePair first, FieldValuePair second)
        {
            return Compare(first.FloatVal, second.FloatVal);
        }

        public bool Compare(float first, float second)
        {
            switch (_relationship)
            {
                case eRelationship.GreaterThan: return first > second;
                case eRelationship.GreaterThanOrEqual: return first >= second;
                // E.g. LessThanOrEqual on 3.0 and 3.0 gives true, where LessThan gives false.
                case eRelationship.LessThanOrEqual: return first <= second;
                case eRelationship.LessThan: return first < second;
                // Any other relationship value is treated as equality.
                default: return first == second;
            }
        }
    }
}
