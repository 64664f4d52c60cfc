/*
 * Wraps a state id with an optional initialise delegate and an optional completion check;
 * StateQueue uses these as the steps it walks through.
 */
namespace ServiceTool.Domain
{
    public delegate void InitialiseFunction();
    public delegate bool CriteriaCheckFunction();

    public class State
    {
        public State(int state_id, InitialiseFunction initialise_function, CriteriaCheckFunction criteria_check_function)
        { 
            this.state_id = state_id;
            InitialiseState = initialise_function;
            CheckCriteria = criteria_check_function;
        }

        #region Properties

        private int state_id;
        public int Id { get { return state_id; } }
        public InitialiseFunction InitialiseState;
        public CriteriaCheckFunction CheckCriteria;

        #endregion Properties

        #region Methods

        public void Initialise()
        {
            // A state built with a null initialiser does nothing when it is entered.
            if (InitialiseState != null)
            {
                InitialiseState();
            }
        }
        public bool IsFinished()
        {
            // This defaults to true, so a state with no criteria check counts as finished straight
            // away.
            bool finished = true;

            if (CheckCriteria != null)
            {
                finished = CheckCriteria();
            }

            return finished;
        }

        #endregion Methods
    }
}
