/*
 * Wraps Google Play Games sign-in, leaderboard and achievement reporting, and screenshot sharing.
 * Start activates the platform and, if the saved flag allows, signs in without asking. The show
 * methods sign in on demand and fall back to an error popup. Reports are sent only while the local
 * user is authenticated, so calls made before sign-in are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using GooglePlayGames;
using System.Linq.Expressions;

public class SocialService : MonoBehaviour 
{
	public static SocialService Instance;

	void Awake()
	{
		if (Instance == null)
			Instance = this;
	}

	// Use this for initialization
	void Start() 
	{
		PlayGamesPlatform.Activate();
		CheckLogin ();
	}

	public void UnlockAchivementCheck()
	{		
		// Achievements are keyed by exact score, so each one fires only when the score lands on a
		// listed value.
		if(CONSTANT.ACHIEVEMENT_IDS.ContainsKey(ScoreManager.score))
		{
			UnlockAchievement(CONSTANT.ACHIEVEMENT_IDS[ScoreManager.score]);
		}		
	}

	void CheckLogin()
	{
		if (IsAlreadyLoggedIn()) 
		{
			Login(success =>
				{ 

				});
		}
	}
	///////////////////////////////////////////////////// login

	public static void Login(Action<bool> success)
	{		
		
		// A user who is already authenticated gets the callback at once with true, without another
		// prompt.
		if (!Social.localUser.authenticated) 
		{
			Social.localUser.Authenticate(done => 
				{
					if (done)
					{
						SetLoginStatus(true);
						success.Invoke(true);

						// After a successful sign-in the saved high score is reported, which
						// covers scores earned while signed out.
						SetScore(ScoreManager.highScore);
					}
					else
					{
						SetLoginStatus(false);
						success.Invoke(false);
					}

				});
		}
		else 
		{
			success.Invoke(true);
		}
	}

///////////////////////////////////////////////////////// unlock
	
public static void UnlockAchievement(string id)
{	
	if (Social.localUser.authenticated)
	{		
		Social.ReportProgress(id, 100.0, success =>
			{
				
			});
		
	}
}
///////////////////////////////////////////////////////// score

public static void SetScore(int score)
{
	if (Social.localUser.authenticated)
	{		
		Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success =>
			{
				
			});
	}
}
//////////////////////////////////////////////////////// LeaderBoard
	
public static void ShowLeaderBoard()
{
		
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Login(success =>{
					
					if (success)
					{
						Social.ShowLeaderboardUI();
					}		
					else
						Instance.ShowError();
				});
		}
}

	////////////////////////////////////////////////// achivement

	public static void ShowAchievement()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Login(success =>
					{
						if (success)
						{
							Social.ShowAchievementsUI();
						}		
						else
							Instance.ShowError();
				});
		}
	}

///////////////////////////////////////////////////// logout

public static void LogOut()
{
		SetLoginStatus(false);

		PlayGamesPlatform.Instance.SignOut();
}
///////////////////////////////////////////////////// login Status
	
	private static bool IsAlreadyLoggedIn()
	{
		// 0 means logged in, so a missing key also reads as logged in and the first launch
		// attempts sign-in.
		return PlayerPrefs.GetInt ("CS_IS_LOGGED_IN") == 0;
	}
	
	private static void SetLoginStatus(bool loggedIn)
	{
		// A failed sign-in stores 1, which stops CheckLogin's automatic attempt on later starts.
		PlayerPrefs.SetInt("CS_IS_LOGGED_IN", loggedIn ? 0 : 1);
	}
////////////////////////////////////////////////// Achivement unlock status

private static bool IsAchievementAlreadyUnlocked(string id)
{		
		return PlayerPrefs.GetInt(id, 0) == 1;
}


	#region Share

	public void Share(string title,string message)
	{
		StartCoroutine (_Sharing(title,message));
	}

	private IEnumerator _Sharing(string title,string message)
	{
		// Waiting for the end of the frame lets ReadPixels capture the finished frame.
		yield return new WaitForEndOfFrame ();		
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 without mipmaps captures the whole screen at its current size.
		Texture2D tex = new Texture2D (width,height,TextureFormat.RGB24,false);
		tex.ReadPixels(new Rect(0,0,width,height),0,0);
		tex.Apply ();
		Services.API.ShareAPI.ShareImage(title,message,tex);
	}

	#endregion
	void ShowError()
	{
		Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => (Messages.oops))), Localize.Instance.GetTextValue(Localize.GetMemberName(() => (Messages.there_was_a_problem_connection_to_the_network))), Notification.TYPE.ERROR);
	}

}
