/// <summary>
/// Adds nothing to HudKick: Kick shows the HUD, waits its clip's length, restores timeScale and
/// shows m_gameOver.
/// </summary>
public class HudYouAreDead : HudKick {
}
