/*
 * Drives the store screen, where coins, power-up upgrades and one-off unlocks are bought through
 * Market.Store. Start syncs the sound overlay, coin label and upgrade level bars, and hides the
 * remove-ads and unlock-all buttons once their tickets are bought. Taps on ended touches are
 * raycast from the camera named "Gui Camera" and routed by comparing the hit object with each
 * button field. Upgrades refresh the labels right after the store call returns, while paid items
 * update only in their success callbacks. Back returns to skater selection or the main menu,
 * depending on the scene recorded in Configuration.
 */
using UnityEngine;
using System;

public class GuiStore : MonoBehaviour {
	[SerializeField] private GameObject btn_sound;
	[SerializeField] private GameObject noSound;
	[SerializeField] private GameObject btn_back;
    [SerializeField] private GameObject btn_buycoins1;
    [SerializeField] private GameObject btn_buycoins2;
    [SerializeField] private GameObject btn_buycoins3;
    [SerializeField] private GameObject btn_buycoins4;
    [SerializeField] private GameObject btn_buyIman;
	[SerializeField] private GameObject btn_buyMultiplicador;
    [SerializeField] private GameObject btn_removeads;
	[SerializeField] private GameObject btn_unlockall;
	
	[SerializeField] private TextMesh _coins;

	void Start () {
        showSound();
		showCoins();
		showUpgradeLevels();

		// Remove ads
		Market.Ticket removeAdsTicket = Market.Store.Instance.FindTicket("removeads");
		// Each one-time purchase button stays visible only while its ticket is unbought.
		btn_removeads.SetActive(!removeAdsTicket.IsBought());

		// Unlock all
		Market.Ticket unlockAllTicket = Market.Store.Instance.FindTicket("unlockall");
		btn_unlockall.SetActive(!unlockAllTicket.IsBought());
	}
	

	void Update () {
		leerTouch();
	}
	
	private void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape)){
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
					if(go == btn_back){
						back();
					}
					if(go == btn_sound){
						changeSound();
					}

					if(go == btn_buycoins1){
						// Each coin button passes its ticket id and an amount to buyCoins, from
						// 50000 for coins1 up to 300000 for coins4.
						buycoins("coins1", 50000);
					}
					if(go == btn_buycoins2){
						buycoins("coins2", 120000);
					}
					if(go == btn_buycoins3){
						buycoins("coins3", 200000);
					}
					if(go == btn_buycoins4){
						buycoins("coins4", 300000);
					}

					if(go == btn_buyMultiplicador){
						buyUpgrade("multiplicador");
					}
					if(go == btn_buyIman){
						buyUpgrade("iman");
					}
					if(go == btn_removeads){
						Market.Store.Instance.buyRemoveAds(buyRemoveAdsSuccess);
					}
					if(go == btn_unlockall){
						Market.Store.Instance.buyUnlockAll(buyUnlockAllSuccess);
					}
				}
			}
		}
	}
	
	
	private void back(){
		// Only a recorded skaterselection scene returns there; every other scene value goes to the
		// main menu.
		if(Configuration.Instance.getScene() == eScene.skaterselection){
			UnityEngine.SceneManagement.SceneManager.LoadScene("SceneSkaterSelection");
		}else{
			UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMainMenu");
		}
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
	
	private void showCoins(){
		_coins.text = Market.Store.Instance.FindCoin().Stock.ToString("n0");
	}
	
	
	private void showUpgradeLevels(){
		Market.TicketPowerUpUpgrade iman = Market.Store.Instance.FindPowerUpUpgradeTicket("iman");
		Market.TicketPowerUpUpgrade multiplicador = Market.Store.Instance.FindPowerUpUpgradeTicket("multiplicador");
		// Each bar gets the upgrade's Quantity, truncated to int, as its level, together with the
		// ticket's Price.
		btn_buyIman.GetComponent<UpgradeLevelBar>().setLevel((int)iman.Quantity, iman.Price);
		btn_buyMultiplicador.GetComponent<UpgradeLevelBar>().setLevel((int)multiplicador.Quantity, multiplicador.Price);
	}
	private void buyUpgrade(string pId){
		Market.TicketPowerUpUpgrade ticket = Market.Store.Instance.FindPowerUpUpgradeTicket(pId);
		// Upgrades cap at 5. A Quantity of 5 or more skips the purchase and leaves the labels
		// unchanged; below that, coins and bars refresh right after buyPowerUp returns.
		if(ticket.Quantity < 5f){
			Market.Store.Instance.buyPowerUp(ticket);
			showCoins();
			showUpgradeLevels();
		}
	}

	private void buycoins(string idTicket, int pCant){
		Debug.Log("buy coins");
		Market.Store.Instance.buyCoins(idTicket, pCant, buyCoinsSuccess);
    }

    private void buyUnlockAllSuccess(Market.ITransaction transaction){
		Debug.Log("UnlockAll success");
		// Unlocking all also hides the remove-ads button and redraws the upgrade bars.
		btn_removeads.SetActive(false);
		btn_unlockall.SetActive(false);
		showUpgradeLevels();
	}

    private void buyRemoveAdsSuccess(Market.ITransaction transaction){
		Debug.Log("remove ads success");
		btn_removeads.SetActive(false);
	}

    private void buyCoinsSuccess(Market.ITransaction transaction){
		Debug.Log("buy coins success");
		showCoins();
		// The handler detaches itself from this transaction's Success event, so it does not run
		// again for the same transaction.
		transaction.Success -= buyCoinsSuccess;
		// A successful coin purchase also hides the remove-ads button.
		btn_removeads.SetActive(false);
    }

	private void listenRestoreTransactionsSuccess(){
		Debug.Log("restoreTransactionsSuccess");
		// Each time the store reports restored transactions, both one-time buttons are re-synced
		// with their tickets' bought state.
		Market.Store.Instance.restoreTransactionSucceded += delegate{
			btn_removeads.SetActive(!Market.Store.Instance.FindTicket("removeads").IsBought());
			btn_unlockall.SetActive(!Market.Store.Instance.FindTicket("unlockall").IsBought());
		};
	}
}
