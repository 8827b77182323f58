/*
 * Drives the main-menu screen. On start it marks the configuration as being in the main menu,
 * syncs the sound and remove-ads buttons with stored state, and hides the store, rate, leaderboard
 * and share buttons. Each frame leerTouch turns every touch that ended into a ray from the camera
 * named "Gui Camera". OnPointer compares the hit object with each button field and calls the
 * matching handler. Handlers load another scene, swap this GUI for the options prefab, toggle
 * sound through configuration, game and music managers, or start the remove-ads purchase.
 */
using UnityEngine;
using System;
using AlbeTix.IxviRo;
using AlbeTix;


public class GuiMainMenu : MonoBehaviour, IBXListener{
	[SerializeField] private GameObject btn_sound;
	[SerializeField] private GameObject btn_options;
	[SerializeField] private GameObject btn_play;
	[SerializeField] private GameObject btn_exit;
	[SerializeField] private GameObject btn_leaderboard;
	[SerializeField] private GameObject btn_rate;
	[SerializeField] private GameObject btn_share;
	[SerializeField] private GameObject btn_removeads;
	[SerializeField] private GameObject btn_store;
	[SerializeField] private GameObject noSound;
	[SerializeField] private GameObject btn_tutorial;


	void Start () {
		Configuration.Instance.setInMainMenu();
		showSound();
		showRemoveAds();
		showSocial();
		// Hiding runs after the show calls, so these four buttons end up inactive whatever those
		// calls set.
		btn_store.SetActive(false);
		btn_rate.SetActive(false);
		btn_leaderboard.SetActive(false);
		btn_share.SetActive(false);

	}
	

	void Update () {
		leerTouch();
	}

	private void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape leaves the cross-promotion bubble mode only when it is active, and otherwise
			// does nothing on this screen.
			if(AlbeTix.IxviRo.CrossPromotion.CrossPromotionManager.GetInstance().isInBubbleMode){
				AlbeTix.IxviRo.CrossPromotion.CrossPromotionManager.GetInstance().ExitBubbleMode();
			}
		}
		
		foreach (Touch touch in Input.touches)
		{
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			// A tap counts only on TouchPhase.Ended, so a press fires once on release, and each
			// finger released in the same frame fires separately.
			if(touch.phase == TouchPhase.Ended)
			{
				OnPointer(pos);
			}
		}
	}


	private void OnPointer(Vector3 position){
		foreach (Camera camera in Camera.allCameras) {
			// Only the camera with this exact name is used, and the ray stops at 20 units, so a
			// button needs a collider within that range.
			if(camera.name == "Gui Camera"){
				Ray ray = camera.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool hitSomething = Physics.Raycast(ray, out hit, 20.0f);
				if (hitSomething) {
					GameObject go = hit.transform.gameObject;
					// These are separate if tests, not else-ifs, so two fields that reference the
					// same object would both run their handlers.
					if(go == btn_play){
						play();
					}
					if(go == btn_exit){
						exit();
					}
					if(go == btn_options){
						showOptions();
					}
					if(go == btn_sound){
						changeSound();
					}
					if(go == btn_removeads){
						buyRemoveAds();
					}
					if(go == btn_rate){
						rate();
					}
					if(go == btn_leaderboard){
						showLeaderboard();
					}
					if(go == btn_share){
						share();
					}
					if(go == btn_store){
						goStore();
					}
					if(go == btn_tutorial){
						playTutorial();
					}
				}
			}
		}
	}

	private void ExitApplication() {
		Application.Quit();
	}

	private void goStore(){
		UnityEngine.SceneManagement.SceneManager.LoadScene("SceneStore");
	}
	
	private void rate(){
	}
	
	private void share(){
	}
	
	private void play(){
		// The first play goes to the tutorial, which marks it shown, so later plays go straight to
		// skater selection.
		if(Configuration.Instance.getTutorialShowed()){
			UnityEngine.SceneManagement.SceneManager.LoadScene("SceneSkaterSelection");
		}else{
			playTutorial();
		}
	}
	
	private void exit(){
		CaldalinSDK.Instance.UnityExit();
	}


	private void playTutorial(){
		UnityEngine.SceneManagement.SceneManager.LoadScene("SceneTutorial");
		Configuration.Instance.setTutorialShowed();
	}

	
	private void showLeaderboard(){
		GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoardScore();
	}
	
	private void showSocial(){
	}
	
	private void showRemoveAds(){
		// Visibility follows the "removeads" ticket: the button shows until that ticket is bought.
		Market.Ticket ticket = Market.Store.Instance.FindTicket("removeads");
		if(ticket.IsBought()){
			btn_removeads.SetActive(false);
		}else{
			btn_removeads.SetActive(true);
		}
	}

	private void buyRemoveAds(){
		Market.Store.Instance.buyRemoveAds(buyRemoveAdsSuccess);
	}
	private void buyRemoveAdsSuccess(Market.ITransaction transaction){
		Debug.Log("remove ads success");
		btn_removeads.SetActive(false);
	}

	
	private void showOptions(){
		// The menu is destroyed and the options prefab from PrefabsList is created; GuiOptions
		// later reads the recorded scene to rebuild this menu on back.
		Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiOptions"));
	}
	
	private void changeSound(){
		// changeSound flips the stored flag and returns the new value. The game's sound manager is
		// updated only when a Game instance exists, but a MusicManager object must be present in
		// the scene.
		Boolean sound = Configuration.Instance.changeSound();
		if(Game.Instance != null){
			Game.Instance.getSoundManager().setEnabled(sound);
		}
		GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);
		showSound();
	}
	
	private void showSound(){
		Boolean sound = Configuration.Instance.getSound();
		// The noSound overlay is visible exactly when sound is off.
		noSound.SetActive(!sound);
	}

	void OnDestroy() {

	}

    public void onAdLoadClosed(){

    }

    public void onAdWinClosed(){
       
    }

    public void onAdLoseClosed(){
        
    }
    
    /// <summary>
    /// Quitting waits until the exit ad has closed.
    /// </summary>
    public void onAdExitClosed(){
        ExitApplication();
    }

    public void onAdRewardedClosed(){

    }

    public void onConsentResult(bool hasChanged, bool currentValue, bool restartApp)
    {
    }
}
