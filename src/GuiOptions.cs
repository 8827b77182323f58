/*
 * Runs the options overlay, which is created over another screen and reads Configuration.getScene
 * to know where it came from. Start syncs the input-mode check marks and the sound overlay and
 * hides the revoke button. Outside gameplay it also enables the revoke and privacy colliders,
 * hides the menu button and moves back to the left. Taps are raycast from the camera named "Gui
 * Camera", and while the popup is active they are all swallowed. Back destroys this overlay and
 * rebuilds the GUI for the recorded scene, or resumes play when in game.
 */
using UnityEngine;
using System;
using AlbeTix.IxviRo;
using AlbeTix;

public class GuiOptions : MonoBehaviour, IBXListener {
	[SerializeField] private GameObject btn_back;
	[SerializeField] private GameObject btn_menu;
	[SerializeField] private GameObject btn_sound;
	[SerializeField] private GameObject btn_inputGestures;
	[SerializeField] private GameObject btn_inputButtons;
	[SerializeField] private GameObject ok_buttons;
	[SerializeField] private GameObject ok_gestures;
	[SerializeField] private GameObject noSound;
    [SerializeField] private GameObject revoke;
    [SerializeField] private GameObject privacy;
    [SerializeField] private GameObject popup;


    void Start () {
		showInput();
		showSound();
     
        // Both colliders start disabled so the raycast cannot hit them during gameplay. Revoke
        // also starts inactive, so enabling its collider below has no effect on taps until the
        // object is activated.
        revoke.GetComponent<BoxCollider>().enabled = false;
        privacy.GetComponent<BoxCollider>().enabled = false;
        revoke.SetActive(false);
                
        if(Configuration.Instance.getScene() != eScene.ingame){
			btn_menu.SetActive(false);
			// With the menu button hidden, back moves to local x = -5.5, keeps its y and gets z =
			// 0.
			btn_back.transform.localPosition = new Vector3(-5.5f, btn_back.transform.localPosition.y, 0);

            revoke.GetComponent<BoxCollider>().enabled = true;
            privacy.GetComponent<BoxCollider>().enabled = true;
        }
	}

	

	void OnDestroy(){
		
	}
	
	void Update () {
		leerTouch();
	}

	private void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape acts like the back button, but skips the popup check that OnPointer applies.
			back();
		}
		
		foreach (Touch touch in Input.touches){
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			if(touch.phase == TouchPhase.Ended){
				OnPointer(pos);
			}
		}
	}
	
	
	private void OnPointer(Vector3 position){
		foreach (Camera camera in Camera.allCameras) {
			if(camera.name == "Gui Camera"){
				Ray ray = camera.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool hitSomething = Physics.Raycast(ray, out hit, 20.0f);
				if (hitSomething) {
					GameObject go = hit.transform.gameObject;
                    // While the popup is showing, every tap that hits a collider is ignored here,
                    // including taps on back.
                    if (popup.activeSelf)
                    {
                        return;
                    }
                    if (go == btn_back){
						back();
					}
					if(go == btn_menu){
						// goMenu uses Game.Instance without a null check, so this path relies on
						// the menu button being shown only in game. The scene load follows the
						// state change.
						goMenu();
						UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
					}
					if(go == btn_inputButtons){
						// Both input buttons go through changeInput, which stores the mode and
						// then moves the check mark.
						changeInput(eInputMode.buttons);
					}
					if(go == btn_inputGestures){
						changeInput(eInputMode.gestures);
					}
					if(go == btn_sound){
						changeSound();
					}
                    if(go == privacy)
                    {
                        showPrivacy();
                    }
                    if(go == revoke)
                    {
                        showRevokePopup();
                    }
                }
            }
		}
    }

    private void showPrivacy(){
    }

    private void showRevokePopup()
    {
         // Once the popup is active, OnPointer drops all further taps until the popup is
         // deactivated.
         popup.SetActive(true);
    }
   
	private void goMenu(){
		Game.Instance.setMainMenu();
	}
	
	private void back(){
		// Every listed branch destroys this overlay. Main menu, game over and skater selection
		// then instantiate their GUI prefab, while in game control goes back to Game.setInGame.
		eScene scene = Configuration.Instance.getScene();
		// An eScene value not listed below makes Back do nothing.
		if(scene == eScene.mainmenu){
			showGuiMainMenu();
		}
		if(scene == eScene.ingame){
			setIngame();
		}
		if(scene == eScene.gameover){
			showGameOver();
		}
		if(scene == eScene.skaterselection){
			showSkaterselection();
		}
	}

	private void showSkaterselection(){
		// Destroy is deferred to the end of the frame, so the Instantiate below still runs from
		// this component.
		Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiSkaterSelection"));
	}

	private void showGameOver(){
		Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiGameOver"));
	}
	private void showGuiMainMenu(){
		Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiMainMenu"));
	}
	
	
	private void setIngame(){
		Destroy(this.gameObject);
		// Game.Instance is used without a null check here, since this branch is reached only when
		// the recorded scene is ingame.
		Game.Instance.setInGame();
	}
	private void restartGame(){
		Destroy(this.gameObject);
		Game.Instance.reset();
	}
	
	private void changeInput(eInputMode pMode){
		Configuration.Instance.setInputMode(pMode);
		showInput();
	}

	private void showInput(){
		eInputMode mode = Configuration.Instance.getInputMode();
		// Exactly one check mark shows for buttons or gestures, and any other mode value hides
		// both.
		ok_buttons.SetActive(mode == eInputMode.buttons);
		ok_gestures.SetActive(mode == eInputMode.gestures);
	}
	
	
	private void changeSound(){
		// The new sound state reaches the game's sound manager only when a Game exists;
		// MusicManager is looked up by name and must be present.
		Boolean sound = Configuration.Instance.changeSound();
		if(Game.Instance != null){
			Game.Instance.getSoundManager().setEnabled(sound);
		}
		GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);
		showSound();
	}
	
	private void showSound(){
		Boolean sound = Configuration.Instance.getSound();
		noSound.SetActive(!sound);
	}
	
    public void onAdLoadClosed()
    {

    }

    public void onAdWinClosed()
    {

    }

    public void onAdLoseClosed()
    {
        // Closing the lose ad returns to the main menu scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
    }

    public void onAdExitClosed()
    {

    }

    public void onAdRewardedClosed()
    {
		
    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
       
    }
}
