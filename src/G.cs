// Values kept across scenes.
public static class G {

	// The chosen level's row in the level table.
	public static int SceneNum;
}
