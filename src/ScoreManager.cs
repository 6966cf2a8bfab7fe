/*
 * Holds the run's score and star balance as statics, keeps high and last scores in PlayerPrefs,
 * and animates score and star pickups with DOTween. IncreaseScore raises the score and checks
 * achievements. Every SCORE_TO_GIVE_STAR points it flies a star sprite toward the balance label,
 * and the store grant happens in a tween callback.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreManager : MonoBehaviour 
{
	public static ScoreManager Instance; 
	public static int score;
	public static int lastScore;
	public static int star;

	private bool isBusy;

	/// <summary>
	/// This reads PlayerPrefs on every access and yields 0 before any high score is saved.
	/// </summary>
	public static int highScore => PlayerPrefs.GetInt("key_hs");
	public Transform starObj;
	public Transform starTarget;
	public Vector3 starLocalScale;
	private SpriteRenderer starSpriteRenderer;

	void Awake()
	{
		if(Instance == null)
			Instance = this;
		star = IStore.GetBalance("vc");
	}

	public static int GetHighScore()
	{		
		return highScore;
	}

	public void IncreaseScore()
	{
		score++;
		SoundManager.Instance.PlaySound(SoundManager.Instance.point1);
		// The label grows at 0.35 s and is rewritten when that 0.1 s tween ends. The second tween
		// shrinks it back at 0.45 s.
		ContextMenu.Instance.gamePlayScore.transform.DOScale(new Vector3(1.5f,1.5f,1.5f),0.1f).SetDelay(0.35f).OnComplete(() => ContextMenu.Instance.gamePlayScore.text = score.ToString());
		ContextMenu.Instance.gamePlayScore.transform.DOScale(PV.V_1_1_1,0.1f).SetDelay(0.45f);

		SocialService.Instance.UnlockAchivementCheck();

		// Example: if SCORE_TO_GIVE_STAR were 10, scores 10, 20 and 30 would each trigger a star.
		if(score%CONSTRAIN.SCORE_TO_GIVE_STAR == 0)
		{
			CurrencyAnimation();			
		}

	}

	public void SaveHighScore()
	{
		int highScore = PlayerPrefs.GetInt("key_hs");

		if(score > highScore)
		{
			PlayerPrefs.SetInt("key_hs",score);
			// A previous high score of 0 means there is no earlier record, so the new-record
			// effects are skipped on a first score.
			if(highScore > 0)
			{
				ContextMenu.Instance.hsHolder.SetActive(true);
				ContextMenu.Instance.hsParticle.SetActive(true);	
			}

			SocialService.SetScore(score);
			// The local variable shadows the highScore property, so the label shows the new record
			// without reading PlayerPrefs again.
			highScore = score;
		}

		ContextMenu.Instance.menuHighScoreValue.text = highScore.ToString();
	}

	public void SetScoreToGameOverUI()
	{
		ContextMenu.Instance.menuScoreValue.text = score.ToString();		
	}

	public static void SaveLastScore()
	{
		PlayerPrefs.SetInt("lastScore",score);
	}

	public static int GetLastScore()
	{
		return PlayerPrefs.GetInt("lastScore");	
	}

	public static void GiveCurrency()
	{
		IStore.Give("vc",1);
		SoundManager.Instance.PlaySound(SoundManager.Instance.star);
		star = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY);
		ContextMenu.Instance.gameRubyBalance.text = star.ToString();
	}

	void Start()
	{
		starLocalScale = starObj.localScale;
		starSpriteRenderer = starObj.GetComponent<SpriteRenderer>();
	}

	public void CurrencyAnimation()
	{		
		starObj.gameObject.SetActive(true);
		starObj.position = GamePlay.Instance.starHolderTransform.position;
		starSpriteRenderer.DOFade(1,0);

		starObj.DOScale(starLocalScale*1.5f,0.1f).SetEase(Ease.InOutSine);
		starObj.DOScale(starLocalScale*0.5f,0.3f).SetDelay(0.15f);

		starObj.DOMoveX(starTarget.transform.position.x,0.75f).SetDelay(0.25f).SetEase(Ease.InOutQuad).OnComplete(()=>starObj.gameObject.SetActive(false));
		starObj.DOMoveY(starTarget.transform.position.y,0.75f).SetDelay(0.25f).SetEase(Ease.OutCubic);

		starSpriteRenderer.DOFade(0,0.85f).SetDelay(0.25f);

		// GiveCurrency runs when this tween completes, at about 0.45 s. The balance therefore
		// changes partway through the star's flight, which ends at 1.0 s.
		ContextMenu.Instance.gameRubyInfo.transform.DOScale(new Vector3(1.5f,1.5f,1.5f),0.1f).SetDelay(0.35f).OnComplete(()=>GiveCurrency());
		ContextMenu.Instance.gameRubyInfo.transform.DOScale(PV.V_1_1_1,0.1f).SetDelay(0.45f);
	}
}
