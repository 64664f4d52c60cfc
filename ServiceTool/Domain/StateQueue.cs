/*
 * Runs an ordered list of State objects one after another. First enters the first state and Next
 * advances to the following one; each entry calls the state's initialiser and returns its id, or
 * -1 when there is no state there. A caller checks CanMoveToNextState, which asks the current
 * state's criteria, before calling Next. Add and Remove edit the list by id, and InsertAt splices
 * in another queue's states.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceTool.Domain
{
    public class StateQueue
    {
        public StateQueue()
        {
            queue = new List<State>();
            current_state = null;
        }

        #region Properties

        private List<State> queue;
        private int index;
        private State current_state;

        public List<State> Queue { get { return queue; } }
        /// <summary>
        /// This is false until First has entered a state, because current_state starts null.
        /// </summary>
        public bool CanMoveToNextState { get { return IsCurrentStateFinished(); } }

        #endregion Properties

        #region Methods

        public void Add(int state_id, InitialiseFunction initialise_function, CriteriaCheckFunction check_criteria_function)
        {
            State state = new State(state_id, initialise_function, check_criteria_function);

            queue.Add(state);
        }
        public void Remove(List<int> state_ids)
        {
            State state;

            foreach (int id in state_ids)
            {
                // Only the first state with each given id is removed, and ids that are not found
                // are ignored.
                state = queue.Find(delegate(State next_state)
                {
                    return next_state.Id == id;
                });

                if (state != null)
                {
                    queue.Remove(state);
                }
            }
        }
        public void InsertAt(int index, StateQueue queue)
        {
            // The same State objects are shared with the other queue, not copied. An index outside
            // 0 to Count throws, and inserting at or before the current position shifts which
            // state Next reaches.
            this.queue.InsertRange(index, queue.Queue);
        }
        public bool IsCurrentStateFinished()
        {
            return current_state != null && current_state.IsFinished();            
        }
        public int First()
        {
            int id = -1;

            index = 0;
            
            if (index < queue.Count)
            {
                current_state = queue[index];
                current_state.Initialise();
                id = current_state.Id;
            }

            return id;            
        }
        public int Next()
        {
            int id = -1;

            // Past the end, index keeps climbing and -1 is returned, but current_state still
            // refers to the last state entered.
            index ++;

            if (index < queue.Count)
            {
                current_state = queue[index];
                current_state.Initialise();
                id = current_state.Id;
            }

            return id;
        }

        #endregion Methods
    }
}
