/// <summary>
/// The store a build is made for.
/// </summary>
public enum BUILD
{
	GOOGLE_PLAY,
	APPLE_APP_STORE,
	AMAZON_APP_STORE
}
