/*
 * Adds a component whose Start and Update have empty bodies.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	}
}
