/*
 * Holds one static flag, false at start, kept out of serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterEnemyAI : MonoBehaviour {
	[NonSerialized]
	public static bool isCheckPointsClear = false;
}
