/*
 * Places the camera at an initial pose on Awake, then tweens it with DOTween to one of three
 * preset poses picked by step number. A step 1 move, and the first move made while
 * GlobalData.isInRevival is set, chains GamePlay's ShowMiddleCup to run when the tween finishes.
 * CupManager requests steps 2 and 3 as the fourth and fifth cups are added.
 */
using DG.Tweening;
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public static CameraMove Instance;

    public Camera mainCamera;

    /// <summary>
    /// Set the first time the completion callback is attached, so the revival case triggers
    /// ShowMiddleCup only once; step 1 does not check it.
    /// </summary>
    private bool oneTimeAccess;

    [Header("Initial Transform")]
    public Vector3 initialLocalPosition = new Vector3(0, 4, -4);
    public Vector3 initialLocalRotaion = new Vector3(40, 0, 0);
    [Header("1st Final Transform")]
    public Vector3 firstLocalPosition = new Vector3(0, 2, -2);
    public Vector3 firstLocalRotaion = new Vector3(45, 0, 0);

    [Header("2nd Final Transform")]
    public Vector3 secondLocalPosition = new Vector3(-0.25f, 2.75f, -2.75f);
    public Vector3 secondLocalRotaion = new Vector3(45, 0, 0);

    [Header("3rd Final Transform")]
    public Vector3 thirdLocalPosition = new Vector3(0, 3, -3);
    public Vector3 thirdLocalRotaion = new Vector3(45, 0, 0);
    
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        gameObject.transform.localPosition = initialLocalPosition;
        gameObject.transform.localRotation = Quaternion.Euler(initialLocalRotaion);
    }

    /// <summary>
    /// Any step other than 1, 2 or 3 does nothing.
    /// </summary>
    public void MoveCamera(int step = 1)
    {
        if (step == 1)
        {
            MovingCamera(firstLocalPosition, firstLocalRotaion, true);
        }
        else if(step == 2)
        {
            MovingCamera(secondLocalPosition, secondLocalRotaion);
        }
        else if(step == 3)
        {
            MovingCamera(thirdLocalPosition, thirdLocalRotaion);
        }
    }

    private void MovingCamera(Vector3 finalLocalPosition, Vector3 finalLocalRotation, bool showFirstCup = false)
    {
        Sequence animation = DOTween.Sequence();

        // DOMove and DORotate work in world space; Join runs the rotation alongside the move, both
        // over 0.5 s.
        animation.Append(transform.DOMove(finalLocalPosition, 0.5f));
        animation.Join(transform.DORotate(finalLocalRotation, 0.5f));

        if (showFirstCup || (GlobalData.isInRevival && !oneTimeAccess))
        {
            oneTimeAccess = true;
            animation.OnComplete(GamePlay.Instance.ShowMiddleCup);
        }
    }
}
