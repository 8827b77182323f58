/*
 * Handles the tutorial skater's trigger hits from objects on the masked layers. Pickups are
 * reported to the object named 'Tutorial', and any other tag is reported as a crash to the
 * SkaterTutorial on the object named 'Skater'.
 */
using UnityEngine;

public class SkaterColliderTutorial : MonoBehaviour {

	private SkaterTutorial _skater;

	[SerializeField]
	private LayerMask _layer;

	void Start () 
	{
		_skater = GameObject.Find("Skater").GetComponent<SkaterTutorial>();
	}
	
	void Update () 
	{
	
	}

	void OnCollisionEnter(Collision col)
	{
		Debug.Log("col");
	}

	void OnTriggerEnter(Collider col)
	{
		// 1 << layer builds the bit for the hit object's layer, and a nonzero AND means that layer
		// is in the mask.
		if((_layer.value & 1<<col.gameObject.layer) > 0)
		{
			switch(col.gameObject.tag)
			{
			case "Iman":
				GameObject.Find("Tutorial").GetComponent<Tutorial>().setIman();
				
				break;
			case "Multiplicador":
				GameObject.Find("Tutorial").GetComponent<Tutorial>().setMultiplicador();
				break;
			case "Coin":
				GameObject.Find("Tutorial").GetComponent<Tutorial>().addCoin();
				break;
			case "CollisionBack":
				_skater.setCollision(true);
				break;
			default:
				_skater.setCollision(false);
				break;

			}
		}
	}
}
