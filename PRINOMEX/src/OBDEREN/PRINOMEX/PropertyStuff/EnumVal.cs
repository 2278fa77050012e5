/*
 * Pairs a name with an integer value, both fixed by the constructor and exposed read-only.
 */
namespace OBDEREN.PRINOMEX.PropertyStuff
{
    public class EnumVal
    {
        private string _name;
        private int _value;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Arguments are stored as given, with no null check.
        /// </summary>
        public EnumVal(string name, int value)
        {
            _value = value;
            _name = name;
        }
    }
}
