/*
 * Spins characterTransform each frame by PV.UP times 100 per second in world space, kept
 * frame-rate independent by Time.deltaTime.
 */
using UnityEngine;

public class CharacterRotation : MonoBehaviour
{
    public static CharacterRotation Instance;

    public Transform characterTransform;

    void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
	
	void Update ()
    {
	    if(characterTransform != null)
            characterTransform.Rotate(PV.UP * 100 * Time.deltaTime, Space.World);
	}
}
