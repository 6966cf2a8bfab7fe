/*
 * Moves one cup between slots and handles taps on it. While isToMove is set, Update calls Move
 * each frame: DoMove starts a move, Move advances it along an arc, and StopMove snaps the cup onto
 * its target slot. A tap is accepted only after shuffling ends and while tapping is allowed. It
 * reveals the cup through ShowCup, whose DOTween lift ends by calling the next game step. SetBall
 * places the shared ball under the cup that holds it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// The cup slots, from left to right.
/// </summary>
public enum LOCATIONS {
	FAR_LEFT,
	LEFT,
	MIDDLE,
	RIGHT,
	FAR_RIGHT
}

public class Cup : MonoBehaviour {

	public LOCATIONS location;
	public MeshFilter cupMeshFilter;
	public bool isToMove;
    public bool ballHolderCup;
    public bool gameOverManageCup;

	/// <summary>
	/// The sign picks which side of the slot line the arc bulges to in z, and its size scales
	/// moveHeight.
	/// </summary>
	int moveDirection;
	float moveHeight = 0.25f;
	float moveTime = 0f;
	float moveDuration = 0.15f;
	float deltaX = 0f, deltaZ = 0f;
    public bool isWorongTap;

	Vector3 startPos, targetPos, target, finalTarget;
    Transform _transform;

	void Start(){
        _transform = transform;
	}
    void Update(){
        if(isToMove)
            Move();
    }

	public void DoMove(Vector3 targetPosition, LOCATIONS loc, int direction){
        // A move that is still running first lands on its slot; the new move starts from there.
        StopMove();
        location = loc;
        moveDirection = direction;
        isToMove = true;
        startPos = transform.localPosition;
        targetPos = targetPosition;
	}

    void Move(){
        if (moveTime < 1) {
            deltaX = Mathf.Lerp (startPos.x, targetPos.x, moveTime);
            // sin(pi·t) is 0 at t=0 and t=1 and peaks at t=0.5, so with direction 1 the z offset
            // rises to 0.25 and returns to 0.
            deltaZ = Mathf.Sin (3.1416f * moveTime) * (moveHeight * moveDirection);
            target.x = deltaX;
            target.y = startPos.y;
            target.z = deltaZ;
            _transform.localPosition = target;
            // The duration is reread every frame. For example, shufflesSpeed 0.16 gives 0.15 s, so
            // moveTime reaches 1 after about 0.15 s.
            moveDuration = CupManager.Instance.shufflesSpeed - 0.01f;
            moveTime += Time.deltaTime / moveDuration;
        } else
            StopMove ();
	}

    void StopMove(){
        finalTarget = _transform.localPosition;
        // A move stopped by its end or by the next move lands on its slot.
        if(isToMove)
            finalTarget.x = targetPos.x;
        // z always returns to 0 so the cup rests on the slot line, while x is snapped only if a
        // move was running.
        finalTarget.z = 0f;
        _transform.localPosition = finalTarget;
        moveTime = 0f;
        deltaX = 0f;
        deltaZ = 0f;
        isToMove = false;
	}

	void OnMouseDown(){
        if(CupManager.Instance.isAutoMoveEnd && GamePlay.Instance.isAvailableToTap && !Notification.isOpened) {
            SetBall ();
            if(GlobalData.isInTutorial) {
                if(ballHolderCup) {
                    GamePlay.Instance.tutorialHand.SetActive (false);
                    SoundManager.Instance.PlaySound (SoundManager.Instance.tap);
                    SoundManager.Instance.PlaySound (SoundManager.Instance.point1);
                    ShowCup (true, ballHolderCup);
				} else {
                    SoundManager.Instance.PlaySound (SoundManager.Instance.notEnoughRuby);
                    // Three x tweens start together and loop 10 times in yoyo to jiggle the cup;
                    // isAvailableToTap stays set, so the player can tap again.
                    Sequence seq = DOTween.Sequence ();
                    seq.Append (transform.DOLocalMoveX (transform.localPosition.x + 0.025f, 0.01f));
                    seq.Join (transform.DOLocalMoveX (transform.localPosition.x - 0.025f, 0.01f));
                    seq.Join (transform.DOLocalMoveX (transform.localPosition.x + 0.025f, 0.01f));
                    seq.SetLoops (10, LoopType.Yoyo);
				}
			} else {
                GamePlay.Instance.isAvailableToTap = false;
                SoundManager.Instance.PlaySound (SoundManager.Instance.tap);
                if(ballHolderCup) {
                    ScoreManager.Instance.IncreaseScore ();
				} else {
                    // This marks the wrongly tapped cup, which is already raised, so a later
                    // show-all call on it returns early.
                    isWorongTap = true;
                    CameraShake.Instance.ShakeCamera ();
                    SoundManager.Instance.PlaySound (SoundManager.Instance.gameOver1);
				}
                ShowCup (true, ballHolderCup);
			}
		}
	}
	public void ShowCup(bool moveEnd = false, bool result = false, bool isToShowAll = false){
        if(isToShowAll && isWorongTap)
            return;
        Sequence seq = DOTween.Sequence ();
		seq.Append (transform.DOMove (GamePlay.finalPosition, 0.35f).SetRelative().SetLoops (0, LoopType.Yoyo));
		seq.Join (transform.DORotate (GamePlay.finalRotation, 0.35f));
		// Two yoyo loops lift the cup and set it back down, both for the opening reveal and for a
		// correct tap. A wrong tap or a show-all leaves the cup raised.
		if((!moveEnd && !result && !isToShowAll) || (moveEnd && result)){
			seq.SetLoops (2, LoopType.Yoyo);
		}
        if(isToShowAll) {
			SetBall ();
			// Only the cup flagged gameOverManageCup ends the game, so DoGameOver is not called
			// once per cup.
			if (gameOverManageCup) {
				seq.OnComplete (() => { 
					Manage.Instance.DoGameOver (); 
				});
			}
        } else if(!moveEnd)
			seq.OnComplete (()=> {
				GamePlay.Instance.InitialAnimationComplete();
                SoundManager.Instance.PlaySound (SoundManager.Instance.tap);
			});
		else
			seq.OnComplete (()=> GamePlay.Instance.ShowResult(result));
	}

	void SetBall(){
		if (ballHolderCup){
			// The ball is parented to the cup just long enough to take ballInitialPosition in the
			// cup's local space. It is then unparented so it does not follow the cup.
			Ball.Instance.SetParent (transform);
			Ball.Instance.transform.localPosition = Ball.Instance.ballInitialPosition;
			Ball.Instance.ShowBall ();
			Ball.Instance.SetParent (null);
		}
	}
}
