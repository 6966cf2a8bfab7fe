/*
 * Data for one wheel segment: the amount it pays, its base colour and the renderer that flashes.
 */
using UnityEngine;

public class WheelPart : MonoBehaviour
{
	public float value;
	public Color color;
	public SpriteRenderer sprite;
}
