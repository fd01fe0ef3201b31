/*
 * Instance creates the single SocialUtil on first use, and its constructor reads the BuildSettings
 * asset from Resources once. Each share method passes that asset's Twitter or Facebook fields to
 * SocialShare. SocialShare's posted flag then goes through Report, which turns it into a call of
 * success or error.
 */
using UnityEngine;

/// <summary>
/// Shares the game's link from the build settings; each share reports through exactly one of the
/// two callbacks it is given.
/// </summary>
public class SocialUtil
{
	public delegate void ShareFbTwitterCallback();
	public delegate void ShareFbTwitterCallbackError();

	private BuildSettings buildConfig;

	private static SocialUtil _instance;
	protected SocialUtil()
	{
		buildConfig = Resources.Load("BuildConfigAsset") as BuildSettings;
	}
	public static SocialUtil Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SocialUtil();
			}

			return _instance;
		}
	}

	public void ShareOnTwitter(ShareFbTwitterCallback success, ShareFbTwitterCallbackError error)
	{
		SocialShare.PostToTwitter(buildConfig.twitterLink, buildConfig.twitterMessage, (bool posted) =>
		{
			Report(posted, success, error);
		});
	}

	public void ShareOnWallFacebook(ShareFbTwitterCallback success, ShareFbTwitterCallbackError error)
	{
		SocialShare.PostToFacebook(buildConfig.fbContentURL, buildConfig.fbContentTitle, buildConfig.fbContentDescription, buildConfig.fbPhotoURL, (bool posted) =>
		{
			Report(posted, success, error);
		});
	}

	/// <summary>
	/// A null callback for the outcome that occurred is skipped, so that outcome then reaches no
	/// one.
	/// </summary>
	private static void Report(bool posted, ShareFbTwitterCallback success, ShareFbTwitterCallbackError error)
	{
		if (posted)
		{
			if (success != null)
				success();
		}
		else
		{
			if (error != null)
				error();
		}
	}
}
