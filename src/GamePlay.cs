/*
 * Coordinates a round: starting the shuffle, reacting to the player's pick and revealing the
 * middle cup. Start can launch play through Manage when GlobalData asks for auto-play; a correct
 * pick starts another shuffle, and a wrong one reveals every cup in use.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;

    public Cup middleCup;
    public Transform starHolderTransform;
    public bool isPlayed;
    public bool isAvailableToTap;
    public GameObject tutorialHand;
    
    public static Vector3 finalPosition = new Vector3(0, 0.25f, 0.25f);
    public static Vector3 finalRotation = new Vector3(45, 0, 0);

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        isPlayed = false;
        isAvailableToTap = true;

        if (GlobalData.isToAutoPlay)
        {
            // Cleared before DoPlay so that each auto-play request is used once.
            GlobalData.isToAutoPlay = false;
            
            Manage.Instance.DoPlay(0);
        }
    }

    public void InitialAnimationComplete()
    {
        Ball.Instance.HideBall();
        CupManager.Instance.Move();
    }

    public void ShowResult(bool success)
    {
        if (success)
        {
            isAvailableToTap = true;

            CupManager.Instance.Move();
        }
        else
        {
            // Loops only over cups 0 to NUMBER_OF_CUPS-1, the ones in play at the current
            // difficulty.
            for (int i = 0; i < Difficulty.NUMBER_OF_CUPS; i++)
            {
                CupManager.Instance.cups[i].ShowCup(false, false, true);
            }
        }
    }

    public void ShowMiddleCup()
    {
        middleCup.ShowCup(false, false, false);
    }
}
