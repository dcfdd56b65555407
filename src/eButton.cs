/*
 * Forwards a selection to the scene's Menu, using this object's name as the action.
 */
using UnityEngine;

public class eButton : MonoBehaviour {
		
	private Menu menu;
			
	void Start () {
		menu = FindObjectOfType<Menu>();
	}
	
	public void Selected () {
		if (menu == null) {
			return;
		}
		menu.DoAction(transform.name);
	}
}
