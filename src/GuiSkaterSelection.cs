/*
 * Shows the skater-selection screen. It records the scene in Configuration, reads the saved skater
 * type and spawns that skater's prefab as a turned, disabled preview. Prev and next step the type
 * within 0 to 6, save it and rebuild the preview. The rebuild also sets the name labels, lock
 * icons and play button from the skater's ticket in Market.Store. Buying goes through the store
 * and then refreshes the coin label and preview. Taps come from ended touches raycast from the
 * camera named "Gui Camera".
 */
using UnityEngine;
using System;

public class GuiSkaterSelection : MonoBehaviour {
	[SerializeField] private GameObject btn_sound;
	[SerializeField] private GameObject btn_back;
	[SerializeField] private GameObject btn_play;
	[SerializeField] private GameObject btn_next;
	[SerializeField] private GameObject btn_prev;
	[SerializeField] private GameObject btn_buy;
	[SerializeField] private GameObject btn_store;
	[SerializeField] private GameObject noSound;
	
	[SerializeField] private TextMesh _coins;
	[SerializeField] private TextMesh _nombre;
	[SerializeField] private TextMesh _nombre2;
	[SerializeField] private GameObject _candado;
	[SerializeField] private GameObject _candadoBloqueado;
	[SerializeField] private TextMesh _valor;
	
	/// <summary>
	/// Holds the single preview instance; createSkater destroys the previous one before spawning a
	/// new one.
	/// </summary>
	private GameObject _skater;
	private PrefabsList _prefabs;
	private eSkaterType _skaterType;

	void Start () {
		Configuration.Instance.setInSkaterSelection();
	 	showSound();
		_skaterType = Configuration.Instance.getSkaterType();

		// _prefabs must be set before createSkater runs below, because it supplies the skater
		// prefab.
		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();

		showCoins();
		createSkater();
	}
	

	void Update () {
		leerTouch();
	}
	
	private void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape always goes back to the main menu scene, just like the back button.
			back();
		}

		foreach (Touch touch in Input.touches)
		{
			Vector3 pos = Vector3.zero;
			pos.x = touch.position.x;
			pos.y = touch.position.y;
			if(touch.phase == TouchPhase.Ended)
			{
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
					if(go == btn_play){
						play();
					}
					if(go == btn_back){
						back();
					}
					if(go == btn_sound){
						changeSound();
					}
					if(go == btn_prev){
						changeSkater(false);
					}
					if(go == btn_next){
						changeSkater(true);
					}
				    if(go == btn_buy){
						buySkater();
					}
					if(go == btn_store){
						goStore();
					}
				}
			}
		}
    }

    private void back()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
    }

    private void goStore()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneStore");
	}
	
	private void play(){
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneIngame");
    }
    
    private void showOptions(){
		Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiOptions"));
	}
	
	private void showCoins(){
		// "n0" gives group separators and no decimals, so a stock of 12345 shows as 12,345 under
		// an en-US culture.
		_coins.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");
	}
	
	private void changeSound(){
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

    private void buySkater(){
        Market.TicketSkater skaterTicket = Market.Store.Instance.FindSkaterTicket(_skaterType);
        // Skaters already bought are skipped. After the store call, the coin label and preview are
        // rebuilt so the lock and play button reflect the new ticket state.
        if(!skaterTicket.IsBought()){
            Market.Store.Instance.buySkater(skaterTicket);
            showCoins();
            createSkater();
        }
    }

    private void changeSkater(Boolean pNext){
		Destroy(_skater);
		if(pNext){
			// Next stops at 6 and prev stops at 0, so the type clamps instead of wrapping. For
			// example, next at 6 keeps 6 and just rebuilds the same skater.
			if((int)_skaterType < 6){
				_skaterType ++;
			}
		}else{
			if(_skaterType > 0){
				_skaterType --;
			}
		}
		// The choice is saved on every step, so it persists even if the player leaves without
		// playing.
		Configuration.Instance.setSkaterType(_skaterType);
		createSkater();
	}

	private void createSkater(){
		Destroy(_skater);
		_skater = (GameObject)Instantiate(_prefabs.getSkater(_skaterType), Vector3.zero, Quaternion.identity);

        Skater skater = _skater.GetComponent<Skater>();
        skater.playIdle();
		_nombre.text = skater._nombre;
        _nombre2.text = skater._nombre2;

		// Disabling the Skater component stops its per-frame updates after playIdle has already
		// been called.
		skater.enabled = false;
		Vector3 euler = _skater.transform.eulerAngles;
		// Only the y rotation is forced to 120 degrees; x and z keep the prefab's values.
		euler.y = 120;

		_skater.transform.eulerAngles = euler;

		Market.TicketSkater skaterTicket = Market.Store.Instance.FindSkaterTicket(_skaterType);
		
		// skaterBlocked shows its own lock and never enables play. Other types show the price lock
		// and hide play until their ticket is bought.
		if(_skaterType == eSkaterType.skaterBlocked){
			_candado.SetActive(false);
			_candadoBloqueado.SetActive(true);
			btn_play.SetActive(false);
		}else{
			_candadoBloqueado.SetActive(false);
			if(skaterTicket.IsBought()){
				_candado.SetActive(false);
				btn_play.SetActive(true);
			}else{
				_candado.SetActive(true);
				// The price label is written only for unbought skaters, in the same "n0" format as
				// coins.
				_valor.text = skaterTicket.getPrice.ToString("n0");
				btn_play.SetActive(false);
			}
		}
	}
	
	
	private void clickUnlockAll(Boolean pValue){
		if(pValue){
			Market.Store.Instance.buyUnlockAll(buyUnlockAllSuccess);
		}
	}
	private void buyUnlockAllSuccess(Market.ITransaction transaction){
		Debug.Log("UnlockAll success");
	}
}
