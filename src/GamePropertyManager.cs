/// <summary>
/// App-wide state shared by objects that come and go with scenes.
/// </summary>
public class GamePropertyManager
{
	private static GamePropertyManager _instance;
	protected GamePropertyManager()
	{
	}
	public static GamePropertyManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GamePropertyManager();
			}

			return _instance;
		}
	}

	/// <summary>
	/// True once a Polljoy session has been started; Polljoy keeps the session id only after a
	/// successful start.
	/// </summary>
	public bool PolljoyInit
	{
		get { return !string.IsNullOrEmpty(Polljoy.Session); }
	}
}
