/*
 * One frame's button states as flags; Player compares it with the previous frame's map to tell new
 * presses from held buttons.
 */
namespace GameResources.Models.Game
{
    public class InputMap
    {
        public bool Up { get; set; }
        public bool Down { get; set; }
        public bool Left { get; set; }
        public bool Right { get; set; }
        public bool Jump { get; set; }
        public bool Shoot { get; set; }
        public bool AngleUp { get; set; }
        public bool AngleDown { get; set; }
        public bool ChangeItem { get; set; }
        public bool Escape { get; set; }
        public bool ScreenToggle { get; set; }
    }
}
