/*
 * Holds one theme's editor-set data: its prefabs for the icon, player, background and obstacles,
 * its sounds, its button and wipe colours, and its store text. GameControl's themes array supplies
 * these to the icon scripts.
 */
using UnityEngine;

public class Theme : MonoBehaviour {
	
	public string id;
	public string title;
	public string storeKitID;
	public Transform icon;
	public Transform player;
	public Transform background;
	public Transform obstacle;
	public Transform obstacle2;
	public AudioClip[] startSounds;
	public AudioClip[] randomSounds;
	public bool hidden;
	public string hiddenMessage;
	public string hiddenMenu;
	public string collect;
	public Color buttonBackground = new Color(0.2f, 0.2f, 0.2f, 1.0f);
	public Color buttonForeground = Color.white;
	public Color wipeColor = new Color(0.37f, 0.62f, 1.0f, 1.0f);
	
	[HideInInspector]
	public string status = "locked";
	public string price = "$0.99";	
}
