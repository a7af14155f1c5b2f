/*
 * Each Update hands the stored owner to the current state, which may replace itself through
 * ChangeState; before the first ChangeState, Update does nothing.
 */
namespace FSM
{
    // Runs its owner's current state every frame.
    public class StateMachine<T>
    {
        private readonly T owner;
        private State<T> currentState;

        public StateMachine(T owner)
        {
            this.owner = owner;
        }

        public void ChangeState(State<T> newState)
        {
            currentState = newState;
        }

        public void Update()
        {
            currentState?.UpdateState(owner);
        }
    }
}
