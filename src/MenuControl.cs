/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
