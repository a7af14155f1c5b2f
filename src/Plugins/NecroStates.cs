/*
 * Two shared singleton states drive a NecroAI by its state field, 1 meaning attack and 0 patrol.
 * Patrol calls Patrol and attack calls MoveToPlayer until the field changes. The update that sees
 * the change only swaps states, so the new state acts from the next update.
 */
using FSM;

namespace Plugins
{
    public class NecroPatrol : State<NecroAI>
    {
        public static NecroPatrol Instance { get; } = new NecroPatrol();

        public override void UpdateState(NecroAI owner)
        {
            if (owner.state == 1)
                owner.stateMachine.ChangeState(NecroAttack.Instance);
            else
                owner.Patrol();
        }
    }

    public class NecroAttack : State<NecroAI>
    {
        public static NecroAttack Instance { get; } = new NecroAttack();

        public override void UpdateState(NecroAI owner)
        {
            if (owner.state == 0)
                owner.stateMachine.ChangeState(NecroPatrol.Instance);
            else
                owner.MoveToPlayer();
        }
    }
}
