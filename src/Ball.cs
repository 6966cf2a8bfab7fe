/*
 * Holds one global Ball whose child mesh can be shown or hidden and whose transform can be
 * reparented; its starting local position is recorded on Awake.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public static Ball Instance;

    public MeshFilter ballMeshFilter;
    public MeshRenderer ballMeshRenderer;

    public GameObject ballMesh;

    public Vector3 ballInitialPosition;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Captured once on Awake; later reparenting does not update it.
        ballInitialPosition = gameObject.transform.localPosition;
    }

    public void ShowBall()
    {
        ballMesh.SetActive(true);
    }

    public void HideBall()
    {
        ballMesh.SetActive(false);
    }

    /// <summary>
    /// Calling with no argument detaches the ball to the scene root.
    /// </summary>
    public void SetParent(Transform parent = null)
    {
        gameObject.transform.SetParent(parent);
    }
}
