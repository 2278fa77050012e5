/*
 * Counts nested latch requests, and reports the latch as set while the count is above zero, which
 * makes RunLatchedOperation skip its handler.
 */
namespace Linear.Common
{
    public class Latch
    {
        //int count indiciating whether or not to latch a property;
        private int _count = 0;
        public bool IsLatched { get { return _count > 0; } }
        public void Increment()
        {
            _count++;
        }
        public void Decrement()
        {
            _count--;
        }
        public void RunInsideLatch(VoidHandler handler)
        {
            // Increment and Decrement must pair up, because the count has no floor: an extra
            // Decrement takes it below zero, and the next Increment then leaves it unlatched.
            Increment();
            handler();
            Decrement();
        }
        public void RunLatchedOperation(VoidHandler handler)
        { 

            if( IsLatched )
            {
                return;
            }
            else
            { 
                handler();
            }
        }
    }
}
