namespace PRINOMEX.Domain
{
    /// <summary>
    /// This class consists of the summary and the messagge to disply to the user for in the results
    /// of a design rule check
    /// </summary>
    public class DRCResult
    {
        protected eDesignRuleType _designRuleType;
        string _summary, _message;

        /// <summary>
        /// Summary comes before message, and both are strings, so swapped arguments still compile.
        /// No value is checked, so null or empty text is stored as given.
        /// </summary>
        public DRCResult(eDesignRuleType designRuleType, string summary, string message)
        {
            _designRuleType = designRuleType;
            _message = message;
            _summary = summary;
        }

        /// <summary>
        /// The design rule type identifier
        /// </summary>
        public eDesignRuleType DesignRuleType
        {
            get { return _designRuleType; }
            set { _designRuleType = value; }
        }

        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        /// <summary>
        /// A message to display to the user on the failure of a rule
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
