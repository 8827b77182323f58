/*
 * Drives the player's skater each frame from the stored input axis. It turns that input into wheel
 * steering, forward speed, jumps and crouches, then writes the result to the Rigidbody and both
 * wheel colliders. Input arrives through setAxis. A collision reported through setCollision zeroes
 * forward motion and input until reset clears it. Animation uses Animator triggers and a
 * 'velocityX' float, and sounds go through the game's sound manager.
 */
using UnityEngine;

public class Skater : MonoBehaviour
{
	#region "variables_n_declaration"
	[SerializeField]
	public string	_nombre;
	[SerializeField]
	public string	_nombre2;

	[SerializeField]
	private Animator _animation;

	[SerializeField]
	private WheelCollider _trackF, _trackR;
	[SerializeField]
	private Transform _collider;
	
	[SerializeField]
	private float _accelerationX;
	[SerializeField]
	private float _minVeloxityZ;
	[SerializeField]
	private float _maxVeloxityZ;

	[SerializeField]
	private float _maxWheelAngle;

	[SerializeField]
	private bool _colision;

	[SerializeField]
	public eSkaterType _skaterType;


	private sAxis _axis;
	private bool _jump;
	private float _jumpTimer;
	private bool _crouch;

	private float _streetWidth;

	#endregion

	#region "main_functions"
	public void reset(float pDistance)
	{
		_colision = false;

		_jump = false;
		_crouch = false;

		_jumpTimer = 0.0f;

		playIdle ();

		transform.position = new Vector3(0.0f,0.1f,pDistance);
		transform.rotation = Quaternion.identity;

		GetComponent<Rigidbody>().velocity = new Vector3(0.0f,0.0f,0.0f);

		Game.Instance.getSoundManager().playIdle();
	}
	

	void Start () 
	{
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0.0f,0.0f,0.0f);

		_streetWidth = Game.Instance.StreetWidth;
	}

	void Update () 
	{
		moveSkater();
	}

	private void moveSkater()
	{
		
		Vector3 velocity = GetComponent<Rigidbody>().velocity;
		Vector3 pos = transform.position;
		
		float steer = _trackF.steerAngle;

		if(!_colision)
		{
			// The lean float is only updated when grounded and not pressing up or down, so it does
			// not override a jump or crouch animation.
			if(!_jump && !_crouch && _axis.y == 0.0f)
			{
				Debug.Log("x=="+_axis.x);

				if (_axis.x > 0.0f)
				{
					playAnimation(1.0f);
				}
				else if(_axis.x < 0.0f)
				{
					playAnimation(-1.0f);
				}
				else
				{
					playAnimation(0.0f);
				}
			}


				if(_axis.x !=  0.0f)
				{
					// Full input (±1) accumulates steer at _accelerationX per second. A partial
					// value sets steer outright to 0.125 × _accelerationX × x.
					if (Mathf.Abs(_axis.x) == 1.0f)
					{
						steer += _axis.x * _accelerationX * Time.deltaTime;
					}
					else
					{
						steer = _accelerationX * _axis.x * 1.25f * 0.1f;
					}

					
					
					// The limit shrinks as speed rises above the minimum. With _maxWheelAngle 30
					// and velocity.z 20 above _minVeloxityZ, max = 30 / (1 + 1) = 15.
					float max = _maxWheelAngle / (1.0f+((velocity.z - _minVeloxityZ) * 0.05f));
					
					if(steer > max)
					{
						steer = max;
					}
					else if(steer< -max)
					{
						steer = -max;
					}
				}
				else
				{
					// With no sideways input, steer decays by 10% per frame toward zero.
					steer *= 0.9f;
				}

				jump();
				crouch();

				velocity.z = calcVelocity(pos.z);
		}
		else
		{
			velocity.z = 0.0f;
			_axis.x = 0.0f;
			_axis.y = 0.0f;
		}





		


		// Past either half-width edge, steer and sideways velocity are forced back toward the
		// centre at 2. This also runs while collided.
		if(pos.x > _streetWidth*0.5f)
		{
			steer = -2.0f;
			velocity.x = -2.0f;
		}
		else if(pos.x < _streetWidth*-0.5f)
		{
			steer = 2.0f;
			velocity.x = 2.0f;
		}

		if(pos.y < 0.0f)
		{
			velocity.y = 2.0f;
		}
		else if(pos.y > 0.5f)
		{
			velocity.y = -2.0f;
		}
		
		_trackF.steerAngle = steer;
		_trackR.steerAngle = steer;

		GetComponent<Rigidbody>().velocity = velocity;
	}

	public float calcVelocity(float posZ)
	{
		// Speed grows with distance. With _minVeloxityZ 10 at z = 500 it is 10 + 5 = 15, capped at
		// _maxVeloxityZ.
		float velocity =  _minVeloxityZ + (posZ * 0.01f);
		if(velocity > _maxVeloxityZ)
		{
			velocity = _maxVeloxityZ;
		}
		return velocity;
	}
	
	private void jump()
	{
		if(_jumpTimer > 0.0f)
		{
			_jumpTimer -= Time.deltaTime;
		}
		else
		{
			_jumpTimer = 0.0f;
		}

		// Holding up while airborne does not retrigger, because _jump must be false. The 0.6 s
		// timer blocks crouching until it runs out.
		if (!_jump && _axis.y > 0.0f)
		{
			_jumpTimer = 0.6f;
			_jump = true;
			_crouch = false;

			string animacion = "jump";

			// The int overload excludes the upper bound, so the trigger is 'jump0' or 'jump' plus
			// the skater type index (capped at 3), each about half the time.
			if(Random.Range(0,2) == 0)
			{
				animacion += "0";
			}
			else
			{
				int skaterIndex = (int)_skaterType;
				if(skaterIndex > 3)
				{
					skaterIndex = 3;
				}
				animacion += skaterIndex;
			}

			playAnimation(animacion);

			Game.Instance.getSoundManager().playJumpPre();
		}
	}
	
	private void crouch()
	{
		if (!_crouch && _jumpTimer == 0.0f && _axis.y < 0.0f)
		{
			// Crouching once the timer has run out cancels a jump still in progress and plays the
			// landing sound.
			if(_jump)
			{
				Game.Instance.getSoundManager().playJumpPost();
				_jump = false;
			}

			_crouch = true;
			playAnimation("crouch");
		}
	}

	#endregion


	#region getter_and_setter
	public void setAxis(sAxis pAxis)
	{
		if (!_colision)
		{
			_axis = pAxis;
		}
		else
		{
			_axis.x = 0.0f;
			_axis.y = 0.0f;
		}

	}

	public void setCollision(bool pBack)
	{
		_axis.x = 0.0f;
		_axis.y = 0.0f;

		// Sound and hit animation play only on the first collision, but setGameLose runs on every
		// call.
		if(!_colision)
		{
			_colision = true;

			Game.Instance.getSoundManager().playCaida();

			if (pBack)
			{
				playAnimation ("collisionBack");
			}
			else
			{
				playAnimation ("collisionFront");
			}
		}

		Game.Instance.setGameLose();
	}

	public void setCrouchEnd()
	{
		_crouch = false;
		_jump = false;
	}

	
	public void setJumpEnd()
	{
		_jump = false;
		_crouch=false;

		if(!_colision)
		{
			Game.Instance.getSoundManager().playJumpPost();
		}
	}

	public Vector3 getColliderPosition()
	{
		return _collider.position;
	}

	public void playIdle()
	{
		playAnimation("idle");
	}

	public float getMinVelocity()
	{
		return _minVeloxityZ;
	}

	public float getMaxVelocity()
	{
		return _maxVeloxityZ;
	}

	#endregion


	#region "animation_control"
	private void playAnimation(string pAnimation)
	{
		_animation.SetTrigger(pAnimation);
	}

	private void playAnimation(float pDirection)
	{
		_animation.SetFloat("velocityX",pDirection);
	}
	#endregion
}
