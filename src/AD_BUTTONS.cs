/// <summary>
/// How the remove-ads button appears: hidden, shown, or shown behind the parental check.
/// </summary>
public enum AD_BUTTONS
{
	OFF,
	ON,
	ON_PARENT
}
