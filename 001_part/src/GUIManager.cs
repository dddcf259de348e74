/*
 * Handles left-mouse input for on-screen buttons and keys. On press, it hit-tests every active
 * entry in buttons and keys against its GUITexture or GUIText HitTest, or a main-camera raycast
 * limited to hitLayer, and calls touched() on hits. Keys also fire KeyAction at that moment. On
 * release, it calls touchedUp() on every active button and key, and buttons under the pointer fire
 * ButtonAction and become touchedButton. The ray and hit fields are shared scratch values,
 * overwritten by each raycast check.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	public GUIButton touchedButton;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;
	public List<GUIButton> buttons = new List<GUIButton>();
	public List<GUIButton> keys = new List<GUIButton>();
	public List<GUITexture> levelTexs = new List<GUITexture>();
	private bool keyDown;

	void Start ()
	{

	}
	
	void Update ()
	{
		if(Input.GetMouseButtonDown(0)){
			//Button touch
			for(int i=0;i<buttons.Count;i++){
				// activeInHierarchy also skips buttons that are hidden because an ancestor object
				// is inactive.
				if(!buttons[i].gameObject.activeInHierarchy)continue;
				if(buttons[i].GetComponent<GUITexture>()!=null){
					// A disabled GUITexture ends the checks for this button, so its GUIText or
					// Renderer is not tested either.
					if(!buttons[i].GetComponent<GUITexture>().enabled)continue;
					if(buttons[i].GetComponent<GUITexture>().HitTest(Input.mousePosition))buttons[i].touched();
				}
				if(buttons[i].GetComponent<GUIText>()!=null){
					if(!buttons[i].GetComponent<GUIText>().enabled)continue;
					if(buttons[i].GetComponent<GUIText>().HitTest(Input.mousePosition))buttons[i].touched();
				}
				if(buttons[i].GetComponent<Renderer>()!=null){
					if(!buttons[i].GetComponent<Renderer>().enabled)continue;
					// Physics.Raycast reports only the nearest collider on hitLayer, so a button
					// behind another collider in that layer is not matched.
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray,out hit,Mathf.Infinity,hitLayer)){
						if(hit.collider==buttons[i].GetComponent<Collider>())buttons[i].touched();
					}
				}
			}
			for(int i=0;i<keys.Count;i++){
				if(!keys[i].gameObject.activeInHierarchy)continue;
				if(keys[i].GetComponent<GUITexture>()!=null){
					if(!keys[i].GetComponent<GUITexture>().enabled)continue;
					if(keys[i].GetComponent<GUITexture>().HitTest(Input.mousePosition)){
						keys[i].touched();
						// The GameObject name is the action key passed on, and keys act on press
						// while buttons act only on release.
						KeyAction(keys[i].name);
					}
				}
				if(keys[i].GetComponent<Renderer>()!=null){
					if(!keys[i].GetComponent<Renderer>().enabled)continue;
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray,out hit,Mathf.Infinity,hitLayer)){
						if(hit.collider==keys[i].GetComponent<Collider>()){
							keys[i].touched();
							KeyAction(keys[i].name);
						}
					}
				}
			}
		}else if(Input.GetMouseButtonUp(0)){
			//Button released
			for(int i=0;i<buttons.Count;i++){
				if(!buttons[i].gameObject.activeInHierarchy)continue;
				// touchedUp runs before the hit test, so a button's pressed state is reset even if
				// the pointer moved off it before release.
				buttons[i].touchedUp();
				if(buttons[i].GetComponent<GUITexture>()!=null){
					if(!buttons[i].GetComponent<GUITexture>().enabled)continue;
					if(buttons[i].GetComponent<GUITexture>().HitTest(Input.mousePosition)){
						// touchedButton keeps the last button released over and is not cleared
						// when a release misses every button.
						touchedButton = buttons[i];
						ButtonAction(buttons[i].name);
					}
				}
				if(buttons[i].GetComponent<GUIText>()!=null){
					if(!buttons[i].GetComponent<GUIText>().enabled)continue;
					if(buttons[i].GetComponent<GUIText>().HitTest(Input.mousePosition)){
						touchedButton = buttons[i];
						ButtonAction(buttons[i].name);
					}
				}
				if(buttons[i].GetComponent<Renderer>()!=null){
					if(!buttons[i].GetComponent<Renderer>().enabled)continue;
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast(ray,out hit,Mathf.Infinity,hitLayer)){
						if(hit.collider==buttons[i].GetComponent<Collider>()){
							touchedButton = buttons[i];
							ButtonAction(buttons[i].name);
						}
					}
				}
			}
			for(int i=0;i<keys.Count;i++){
				if(!keys[i].gameObject.activeInHierarchy)continue;
				keys[i].touchedUp();
			}
		}
		// GetKey reports the held state, so Quit is requested on every frame while Escape stays
		// down.
		if( Input.GetKey( KeyCode.Escape ) ) { Application.Quit(); }
	}

	public void ButtonAction(string act){
		if(act==""||act==string.Empty){
			return;
		}
	}

	public void KeyAction(string act){

	}
	public void CompleteStage(int nowScore)
	{
	}
	
	public void FailStage(int nowScore)
	{

	}
}
