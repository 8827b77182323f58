/*
 * Shows the iman indicator from Game's iman timer. It stays solid while the timer is above 2.5 and
 * toggles after every 0.15 of frame time between 0.1 and 2.5. It is hidden at 0.1 or below.
 */
using UnityEngine;
using System;

public class IndicadorIman : MonoBehaviour {

	private Game _game;
	private Boolean _blink;
	private Boolean _active;
	private float _blinkTimer;

	[SerializeField] private GameObject _iman;
	void Start(){
		_game = Game.Instance;
		_blink = false;
		_active = false;
		_blinkTimer = 0;
	}

	// Update is called once per frame
	void Update () {

		float timer = _game.getImanTimer();

		if(timer > 2.50f){
			_active = true;
		}else{
			_active = false;
			if(timer > 0.1f){
				_blinkTimer += Time.deltaTime;
				if(_blinkTimer > 0.15f){
					_blink = !_blink;
					_blinkTimer = 0;
				}
			}else{
				_blink = false;
			}
		}
		_iman.SetActive(_active || _blink);
	}
}
