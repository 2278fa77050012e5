/*
 * Holds a fixed proposed value for change handlers, plus a separate value that handlers can set.
 */
namespace Linear.Common.GenericModel
{
    public class ValueChangingEventArgs<T>
    {
        private T mNewValue;
        /// <summary>
        /// Starts at default(T), not at the proposed value, until a handler sets it.
        /// </summary>
        public T NewValue
        {
            get { return mNewValue; }
            set { mNewValue = value; }
        }

        private T mProposedValue;
        public T ProposedValue { get { return mProposedValue; } }

        public ValueChangingEventArgs(T proposedValue)
        {
            mProposedValue = proposedValue;
        }


    }
}
