/*
 * Holds the player's pose and facing as one state, which starts as standing right, and answers
 * questions about that state. The ball and facing checks rely on how the enum values are ordered
 * and named.
 */
namespace GameResources.Models.Samus {
    public class PlayerMotionState {

        public enum State {
            Stand_Left,
            Stand_Right,
            Run_Left,
            Run_Right,
            Jump_Left,
            Jump_Right,
            Fall_Left,
            Fall_Right,
            Crouch_Left,
            Crouch_Right,
            Ball_Left,
            Ball_Right,
            Ball_Roll_Left,
            Ball_Roll_Right,
            Ball_Jump_Left,
            Ball_Jump_Right,
            Ball_Fall_Left,
            Ball_Fall_Right
        }

        public PlayerMotionState.State Current { get; set; }

        public PlayerMotionState() {
            this.Current = PlayerMotionState.State.Stand_Right;
        }

        public bool IsBall() {
            // Relies on every value from Ball_Left onward being a ball form, so a new non-ball
            // value must go before Ball_Left.
            return this.Current >= PlayerMotionState.State.Ball_Left;
        }

        public bool IsJumping() {
            // Falling counts as jumping here, for both the standing and the ball forms.
            return this.Current == PlayerMotionState.State.Jump_Left || this.Current == PlayerMotionState.State.Jump_Right
                || this.Current == PlayerMotionState.State.Fall_Left || this.Current == PlayerMotionState.State.Fall_Right
                || this.Current == PlayerMotionState.State.Ball_Jump_Left || this.Current == PlayerMotionState.State.Ball_Jump_Right
                || this.Current == PlayerMotionState.State.Ball_Fall_Left || this.Current == PlayerMotionState.State.Ball_Fall_Right;
        }

        public bool IsFacingLeft() {
            // Reads the value's name, so Run_Left gives "Run_Left", which ends in "_Left" and
            // returns true; renaming a value changes the result.
            return this.Current.ToString().EndsWith("_Left");
        }

        public bool IsRunning() {
            return this.Current == PlayerMotionState.State.Run_Left || this.Current == PlayerMotionState.State.Run_Right;
        }

        public bool IsCrouching() {
            return this.Current == PlayerMotionState.State.Crouch_Left || this.Current == PlayerMotionState.State.Crouch_Right;
        }
    }
}
