/*
 * Two shared singleton states drive an AI by its state field, 1 meaning attack and 0 patrol,
 * calling Patrol or MoveToPlayer while it holds. They keep no data, so every AI shares them, and
 * the update that swaps states does nothing else.
 */
using FSM;

namespace Plugins
{
    public class SlimePatrol : State<AI>
    {
        public static SlimePatrol Instance { get; } = new SlimePatrol();

        public override void UpdateState(AI owner)
        {
            if (owner.state == 1)
                owner.stateMachine.ChangeState(SlimeAttack.Instance);
            else
                owner.Patrol();
        }
    }

    public class SlimeAttack : State<AI>
    {
        public static SlimeAttack Instance { get; } = new SlimeAttack();

        public override void UpdateState(AI owner)
        {
            if (owner.state == 0)
                owner.stateMachine.ChangeState(SlimePatrol.Instance);
            else
                owner.MoveToPlayer();
        }
    }
}
