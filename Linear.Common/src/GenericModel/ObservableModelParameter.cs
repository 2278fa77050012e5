/*
 * Holds one value of type T and, when it is set to something different, runs a validation hook
 * that subclasses can override. It then raises ValueChanging, whose handler may substitute the
 * value to store through NewValue, and finally raises ValueChanged.
 */
using System.Collections.Generic;

namespace Linear.Common.GenericModel
{
    public class ObservableModelParameter<T>
    {
        public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs<T> e);

        public event ValueChangingEventHandler ValueChanging;

        public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs<T> e);

        public event ValueChangedEventHandler ValueChanged;

        private T mValue;


        /// <summary>
        /// Public entry to the hook the setter uses. Subclasses override mDoValidateValue, which
        /// accepts every value by default.
        /// </summary>
        public bool ValidateValue(T val)
        {
            return mDoValidateValue(val);
        }

        protected virtual bool mDoValidateValue(T val)
        {
            return true;
        }

        public T Value
        {
            get
            {
                return mValue;
            }

            set
            {
                // Setting a value equal to the current one does nothing, so neither validation nor
                // any event runs.
                if (!EqualityComparer<T>.Default.Equals(mValue, value))
                {
                    T val = value;

                    // A rejected value is not stored and no change events fire.
                    if (!ValidateValue(value))
                    {
                        return;
                    }

                    if (this.ValueChanging != null)
                    {
                        ValueChangingEventArgs<T> args = new ValueChangingEventArgs<T>(val);
                        this.ValueChanging(this, args);
                        T newVal = args.NewValue;

                        // A substitute equal to default(T), such as 0 or null, is ignored and the
                        // requested value is stored instead.
                        if (!EqualityComparer<T>.Default.Equals(newVal, default(T)))
                        {
                            val = args.NewValue;
                        }
                    }

                    mValue = val;

                    if (this.ValueChanged != null)
                    {
                        // ValueChanged receives the value actually stored, which may be the
                        // substitute.
                        this.ValueChanged(this, new ValueChangedEventArgs<T>(val));
                    }
                }
            }
        }
    }
}
