/// <summary>
/// Inherits Kick unchanged: the HUD's renderers turn on, its clip plays out in real time, then the
/// game-over object activates.
/// </summary>
public class HudTimeUp : HudKick {
}
