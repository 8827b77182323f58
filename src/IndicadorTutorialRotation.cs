/*
 * Rocks a tutorial indicator about z between -10 and 10 degrees at 45 degrees per unscaled second,
 * and setActive resets it to 0. Angles above 180 are read as negative so the swing limits compare
 * correctly.
 */
using UnityEngine;

public class IndicadorTutorialRotation : MonoBehaviour {
	
	int _targetRotation;
	float _step;
	
	void Start(){
	}
	
	// Update is called once per frame
	void Update () {
		
		float z = transform.eulerAngles.z;
		if(z > 180){
			z -= 360;
		}
		
		if(_targetRotation < 0 && z < _targetRotation){
			_targetRotation = - _targetRotation;
			_step = - _step;
		}
		if(_targetRotation > 0 && z > _targetRotation){
			_targetRotation = - _targetRotation;
			_step = - _step;
		}

		if((Time.deltaTime / Time.timeScale) < 1.000f){
			transform.eulerAngles = new Vector3(0,0,z + _step * Time.deltaTime/Time.timeScale);
		}
	}
	
	public void setActive(){
		gameObject.SetActive(true);
		_targetRotation = 10;
		_step = 45;				
		transform.eulerAngles = new Vector3(0,0,0);
	}
	
	public void setInactive(){
		gameObject.SetActive(false);
	}
}
