namespace Linear.Common.GenericModel
{
    /// <summary>
    /// Carries the value that was stored.
    /// </summary>
    public class ValueChangedEventArgs<T>
    {
        private T mNewValue;
        public T NewValue { get { return mNewValue; } }

        public ValueChangedEventArgs(T newValue)
        {
            mNewValue = newValue;
        }
    }
}
