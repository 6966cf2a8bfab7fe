/*
 * Runs the cup shuffle. Move hides the ball, reads the current Difficulty values, activates extra
 * cups and then calls MovePointPair repeatedly through InvokeRepeating. Each call picks two
 * different cups and tweens each one to the other's slot, counting shuffles down until EndMove
 * cancels the repetition, sets isAutoMoveEnd and re-arms the count. Slots are five fixed x
 * positions half a unit apart, and each Cup records which LOCATIONS slot it occupies.
 */
using DG.Tweening;
using UnityEngine;

public class CupManager : MonoBehaviour
{
    public static CupManager Instance;

    public Cup[] cups;

    public int numberOfCups = 3;
    public int shufflesNumber = 15;
    public float shufflesSpeed = 0.5f;

    public bool isAutoMoveEnd = false;

    /// <summary>
    /// Indices of the pair swapped in the current MovePointPair call.
    /// </summary>
    private int a, b;
    private Vector3 aTarget, bTarget;
    private LOCATIONS aCurrentLocation;
    private LOCATIONS bCurrentLocation;

    private bool isBusy = false;

    /// <summary>
    /// Latches so the fourth and fifth cups are activated, and the camera moved, only once;
    /// lowering the cup count does not reset them.
    /// </summary>
    private bool added4thCup, added5thCup;

    private static readonly Vector3 farLeftPosition = new Vector3(-1, 0, 0);
    private static readonly Vector3 positionLeft = new Vector3(-0.5f, 0, 0);
    private static readonly Vector3 positionMiddle = new Vector3(0, 0, 0);
    private static readonly Vector3 positionRight = new Vector3(0.5f, 0, 0);
    private static readonly Vector3 farPositionRight = new Vector3(1, 0, 0);

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        shufflesNumber = Difficulty.NUMBER_OF_SHUFFLES;
    }

    void Start()
    {
        // Applies the mesh remembered by PurchaseManager to every cup in the array, including ones
        // that are still inactive.
        ChangeCupMesh(PurchaseManager.Instance.lastPlayerMesh);
    }

    public void ChangeCupMesh(Mesh mesh)
    {
        for (int i = 0; i < cups.Length; i++)
        {
            cups[i].cupMeshFilter.mesh = mesh;
        }
    }

    public void Move()
    {
        Ball.Instance.HideBall();

        isAutoMoveEnd = false;

        numberOfCups = Difficulty.NUMBER_OF_CUPS;
        shufflesNumber = Difficulty.NUMBER_OF_SHUFFLES;

        AddCups(numberOfCups);

        shufflesSpeed = Difficulty.SHUFFLE_SPEED;

        // Starts after 1 s and repeats every shufflesSpeed seconds; the rate is fixed when this is
        // called, so a Difficulty change mid-shuffle only applies on the next Move.
        InvokeRepeating("MovePointPair", 1, shufflesSpeed);
    }

    public void AddCups(int numberOfCups)
    {
        // Cup index 3 goes to the far-left slot and index 4 to the far-right slot, so five cups
        // fill all five positions.
        if (numberOfCups >= 4 && !added4thCup)
        {
            added4thCup = true;

            CameraMove.Instance.MoveCamera(2);
            cups[3].gameObject.SetActive(true);
            cups[3].transform.DOLocalMoveX(farLeftPosition.x, 0.1f, true);
        }

        if (numberOfCups >= 5 && !added5thCup)
        {
            added5thCup = true;

            CameraMove.Instance.MoveCamera(3);
            cups[4].gameObject.SetActive(true);
            cups[4].transform.DOLocalMoveX(farPositionRight.x, 0.1f, true);
        }
    }

    void MovePointPair()
    {
        if (isBusy)
        {
            return;
        }

        isBusy = true;

        // The int overload of Random.Range excludes the upper bound, so a and b fall in 0 to
        // NUMBER_OF_CUPS-1.
        a = UnityEngine.Random.Range(0, Difficulty.NUMBER_OF_CUPS);

        b = UnityEngine.Random.Range(0, Difficulty.NUMBER_OF_CUPS);

        // A clash is resolved by stepping b to the next cup with wrap-around; for example, with 3
        // cups, a = b = 2 gives b = 0.
        if (a == b)
        {
            b = (b + 1) % Difficulty.NUMBER_OF_CUPS;
        }

        // Both slots are read before either DoMove call, so each cup is sent to the other's old
        // slot.
        aCurrentLocation = cups[a].location;
        bCurrentLocation = cups[b].location;

        switch (bCurrentLocation)
        {
            case LOCATIONS.FAR_LEFT: aTarget = farLeftPosition; break;
            case LOCATIONS.LEFT: aTarget = positionLeft; break;
            case LOCATIONS.MIDDLE: aTarget = positionMiddle; break;
            case LOCATIONS.RIGHT: aTarget = positionRight; break;
            case LOCATIONS.FAR_RIGHT: aTarget = farPositionRight; break;
        }

        switch (aCurrentLocation)
        {
            case LOCATIONS.FAR_LEFT: bTarget = farLeftPosition; break;
            case LOCATIONS.LEFT: bTarget = positionLeft; break;
            case LOCATIONS.MIDDLE: bTarget = positionMiddle; break;
            case LOCATIONS.RIGHT: bTarget = positionRight; break;
            case LOCATIONS.FAR_RIGHT: bTarget = farPositionRight; break;
        }

        cups[a].DoMove(aTarget, bCurrentLocation, 1);
        cups[b].DoMove(bTarget, aCurrentLocation, -1);

        // Released as soon as both DoMove calls return.
        isBusy = false;

        //Handles stopping the animation and handover to player interaction
        if (--shufflesNumber == 0)
        {
            EndMove();
        }
    }

    void EndMove()
    {
        // Stops the repeating MovePointPair started in Move.
        CancelInvoke("MovePointPair");

        isAutoMoveEnd = true;
        // Re-reads the shuffle count from Difficulty so the next shuffle starts from a full count.
        ResetToInitialState();

        // In the tutorial, the hand prompt appears once shuffling ends.
        if (GlobalData.isInTutorial)
        {
            GamePlay.Instance.tutorialHand.SetActive(true);
        }
    }

    public void ResetToInitialState()
    {
        shufflesNumber = Difficulty.NUMBER_OF_SHUFFLES;
    }
}
