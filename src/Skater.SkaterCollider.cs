/*
 * Routes trigger hits from objects on the masked layers. Coins and power-ups go to the Game
 * singleton, while any other tag counts as a crash on the skater, treated as from behind only for
 * 'CollisionBack'.
 */
using UnityEngine;

public class SkaterCollider : MonoBehaviour
{
	private Skater _skater;

	[SerializeField]
	private LayerMask _layer;

	void Start () 
	{
		if(Game.Instance != null)
		{
			_skater = Game.Instance.getSkater().GetComponent<Skater>();
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if((_layer.value & 1<<col.gameObject.layer) > 0)
		{
			switch(col.gameObject.tag)
			{
			case "Coin":
				Game.Instance.addCoin();
				break;
			case "Multiplicador":
				Game.Instance.setPowerUp(col.gameObject.tag);
				break;
			case "Iman":
				Game.Instance.setPowerUp(col.gameObject.tag);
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
