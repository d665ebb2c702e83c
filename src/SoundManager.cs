/// <summary>
/// Keeps the player's sound choice in DBManager. No scene object starts it, so Instance is a plain
/// object made at first use.
/// </summary>
public class SoundManager
{
	public static SoundManager Instance = new SoundManager ();

	public bool IsSoundOn ()
	{
		return DBManager.SoundStatus ();
	}

	public void TurnSoundOn ()
	{
		DBManager.SaveSoundStatus (true);
	}

	public void TurnSoundOff ()
	{
		DBManager.SaveSoundStatus (false);
	}
}
