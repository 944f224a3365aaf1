/*
 * Holds the attack phase, whether idle, charging or charged, and a count of charge ticks.
 */
namespace GameResources.Models.Samus {
    public class PlayerAttackState {

        public enum State {
            Nothing,
            Charging,
            Charged
        }

        public PlayerAttackState.State Current { get; set; }
        public long ChargeTicks { get; set; }
    }
}
