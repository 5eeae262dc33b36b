/// <summary>
/// Uses HudKick's Kick as it is: it shows the HUD, waits out its animation, resets timeScale to 1
/// and activates m_gameOver.
/// </summary>
public class HudOutOfHarpoon : HudKick {
}
