/*
 * Holds one current aim direction for the player, chosen from five fixed values.
 */
namespace GameResources.Models.Samus {
    public class PlayerAimState {

        public enum State {
            Nothing,
            Up,
            Down,
            Aim_Angle_Up,
            Aim_Angle_Down
        }

        public PlayerAimState.State Current { get; set; }
    }
}
