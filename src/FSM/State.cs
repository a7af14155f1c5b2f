/*
 * One step of behaviour that a state machine runs for its owner.
 */
namespace FSM
{
    public abstract class State<T>
    {
        public abstract void UpdateState(T owner);
    }
}
