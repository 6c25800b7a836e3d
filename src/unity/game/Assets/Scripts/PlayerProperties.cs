/*
 * Holds player health and three weapon objects. loadPlayerProperties sets health to 1000.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerProperties : MonoBehaviour {
	public int playerHealth;
	public GameObject GunTT;
	public GameObject GunMachine;
	public GameObject RL;

	public virtual void loadPlayerProperties () {
		playerHealth = 1000;
	}
}
