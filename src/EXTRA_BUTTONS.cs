/// <summary>
/// How an extra menu button appears: hidden, shown, or shown behind the parental check.
/// </summary>
public enum EXTRA_BUTTONS
{
	OFF,
	ON,
	ON_PARENT
}
