/*
 * Loops a tutorial pointer. setActive places it at a local position, and each frame it slides
 * toward that spot plus the direction at 3 units per unscaled second, then snaps back on arrival.
 */
using UnityEngine;

public class IndicadorTutorial : MonoBehaviour {
	
	Vector3 _direccion;
	Vector3 _absolutePosition;

	void Start(){
	}

	// Update is called once per frame
	void Update () {
		if(transform.position == _absolutePosition + _direccion){
			transform.position = _absolutePosition;
		}else{
			transform.position = Vector3.MoveTowards(transform.position, _absolutePosition + _direccion, 3.000f * Time.deltaTime / Time.timeScale);
		}
	}
	
	public void setActive(Vector3 position, Vector3 direction){
		gameObject.SetActive(true);
		_direccion = direction;
		transform.localPosition = position;
		_absolutePosition = transform.position;
	}
	
	public void setInactive(){
		gameObject.SetActive(false);
	}
}
