/*
 * Two shared singleton states drive an OrcAI by its state field, 1 meaning attack and 0 patrol.
 * Patrol walks the orc to its camp once a campfire is known and otherwise leaves it standing.
 * Attack moves toward the player, then shoots, each update. An update that swaps states does
 * nothing else, so the orc neither moves nor shoots in it.
 */
using FSM;

namespace Plugins
{
    public class OrcPatrolState : State<OrcAI>
    {
        public static OrcPatrolState Instance { get; } = new OrcPatrolState();

        public override void UpdateState(OrcAI owner)
        {
            if (owner.state == 1)
                owner.stateMachine.ChangeState(OrcAttackState.Instance);
            // The camp is known once OnTriggerEnter has met its fire.
            else if (owner.campFire != null)
                owner.MoveToCamp();
        }
    }

    public class OrcAttackState : State<OrcAI>
    {
        public static OrcAttackState Instance { get; } = new OrcAttackState();

        public override void UpdateState(OrcAI owner)
        {
            if (owner.state == 0)
            {
                owner.stateMachine.ChangeState(OrcPatrolState.Instance);
                return;
            }
            owner.MoveToPlayer();
            owner.OrcShoot();
        }
    }
}
