/*
 * Holds two fixed physics layer indices, 30 and 31.
 */
using UnityEngine;

public class Layers
{
	public static readonly int HOOK = 30;
	public static readonly int WHEEL = 31;
}
