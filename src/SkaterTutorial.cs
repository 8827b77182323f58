/*
 * Drives the tutorial skater. Input arrives through setAxis, and each Update moveSkater turns it
 * into three things: a steer angle on both wheel colliders, jump or crouch triggers, and a
 * rigidbody velocity with a fixed forward speed. A collision reported through setCollision freezes
 * input and forward motion and notifies the Tutorial looked up in reset; that Tutorial can call
 * reset again to respawn the skater. Sounds go through the scene's SoundManager. The lateral and
 * vertical bounds keep pushing the skater back even while collided.
 */
using UnityEngine;

/// <summary>
/// Skater variants. jump() appends the numeric value of the current type to a trigger name, so
/// skater3 gives "jump3".
/// </summary>
public enum eSkaterType
{
	skater0 = 0,
	skater1,
	skater2,
	skater3,
	skater4,
	skater5,
	skaterBlocked,
	max
}

/// <summary>
/// Input axes. An x of exactly ±1 steers stepwise, and any other nonzero x sets the angle directly.
/// A y above zero jumps and a y below zero crouches.
/// </summary>
public struct sAxis
{
	public float x;
	public float y;
}

public class SkaterTutorial : MonoBehaviour
{
	[SerializeField]
	public string _nombre;
	[SerializeField]
	public string _nombre2;
	[SerializeField]
	private Animator _animation;
	[SerializeField]
	private WheelCollider _trackF;
	[SerializeField]
	private WheelCollider _trackR;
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
	
	private sAxis _axis = new sAxis();
	private bool _jump;
	/// <summary>
	/// Seconds left before a crouch may start after a jump. jump() counts it down and pins it at
	/// exactly 0 so crouch() can test for equality.
	/// </summary>
	private float _jumpTimer;
	private bool _crouch;
	/// <summary>
	/// Copied from Tutorial.StreetWidth in Start; half of it on each side of x = 0 is the allowed
	/// range.
	/// </summary>
	private float _streetWidth;	// el ancho total de la calle

	private SoundManager _sound;
	private Tutorial _tutorial;

	#region Inicialitation

	//-----------------------------------------------------------------------------------------
	public void reset (float pDistance)
	{
		_colision = false;
		_jump = false;
		_crouch = false;

		playIdle();

		// Respawns at the lane centre, slightly above the ground, at the given forward distance.
		// Tutorial passes the current z, so the run continues where the crash happened.
		transform.position = new Vector3(0.0f, 0.1f, pDistance);	
		transform.rotation = Quaternion.identity;

		GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);

		// These lookups happen here so that Start can read StreetWidth from _tutorial right after
		// calling reset(0).
		_tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();

		_sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_sound.playIdle();
	}
	//-----------------------------------------------------------------------------------------
	private void Start ()
	{
		reset(0);

		GetComponent<Rigidbody>().centerOfMass = new Vector3(0,0,0);

		_streetWidth = _tutorial.StreetWidth;
	}

	#endregion

	#region Update

	//-----------------------------------------------------------------------------------------
	private void Update ()
	{
		moveSkater();	
	}

	#endregion

	#region Skater player controls

	//-----------------------------------------------------------------------------------------
	private void moveSkater ()
	{
		Vector3 Velocity = GetComponent<Rigidbody>().velocity;
		Vector3 Posi = transform.position;
		float wheelAngle = _trackF.steerAngle;

		// While collided, steering, jumping and crouching are skipped and the forward speed and
		// input axes are zeroed. The boundary pushes below still run.
		if(!_colision) 
		{
			//el movimiento hacia los lados
			if(!_jump && !_crouch)
			{
				// The lean animation only updates while the skater is neither jumping nor
				// crouching. The sign of x picks -1, 0 or 1 for the velocityX parameter.
				if(_axis.x > 0)
				{
					playAnimation(1);
				}
				else if(_axis.x < 0)
				{
					playAnimation(-1);
				}
				else
				{
					playAnimation(0);
				}
			}

			if(_axis.x != 0)
			{
				// Exactly ±1 adds to the current angle over time; e.g. _accelerationX 40 at 0.02 s
				// per frame turns 0.8 degrees per frame. Any other value sets the angle outright;
				// e.g. 40 × 0.5 × 0.125 gives 2.5.
				if(Mathf.Abs(_axis.x) == 1)
				{
					wheelAngle += _axis.x * _accelerationX * Time.deltaTime;
				}
				else
				{
					wheelAngle = _accelerationX * _axis.x * 1.25f * 0.1f;

				}

				// le aplico el limite de ángulo estando en la rueda
				float limF = _maxWheelAngle / (1 + (Velocity.z - _minVeloxityZ) * 0.05f);

				// limF shrinks as forward speed rises above the minimum. At the minimum speed it
				// equals _maxWheelAngle, and at 10 units above it the angle is divided by 1.5, so
				// 30 becomes 20.
				if(wheelAngle > limF)
				{
					wheelAngle = limF;
				}
				else if(wheelAngle < -limF)
				{
					wheelAngle = -limF;
				}
			}
			else
			{
				// Without steering input the angle decays by 10% per frame toward straight, e.g.
				// 10, 9, 8.1.
				wheelAngle *= 0.9f;
			}
			// jump runs before crouch so the jump timer is updated before crouch checks it.
			jump();
			crouch();
			
			// Forward speed is overwritten every frame instead of being left to physics.
			Velocity.z = calcVelocity(Posi.z);
		}
		else
		{
			Velocity.z = 0;
			_axis.x = 0;
			_axis.y = 0;
		}
		// los limites laterales de la pista no se anulan en la colision
		if(Posi.x > _streetWidth * 0.5f)
		{
			// Past a street edge the skater is steered and pushed back toward the centre at a
			// fixed rate of 2.
			wheelAngle = -2;
			Velocity.x = -2;
		}
		else if(Posi.x < _streetWidth * -0.5f)
		{
			wheelAngle = 2;
			Velocity.x = 2;
		}
		// los limites verticales de la pista
		if(Posi.y < 0)
		{
			// Keeps the height between 0 and 0.5 by pushing the rigidbody up or down.
			Velocity.y = 2;
		}
		else if(Posi.y > 0.5f)
		{
			Velocity.y = -2;
		}

		// Both wheels get the same angle, so the front and rear steer together.
		_trackF.steerAngle = wheelAngle;
		_trackR.steerAngle = wheelAngle;

		GetComponent<Rigidbody>().velocity = Velocity;
	}

	//-----------------------------------------------------------------------------------------
	public float calcVelocity (float posZ)
	{
		// Returns the minimum forward speed, capped by the maximum.
		float vel = _minVeloxityZ;

		if(vel > _maxVeloxityZ) vel = _maxVeloxityZ;

		return vel;
	}

	//-----------------------------------------------------------------------------------------
	private void jump ()
	{
		if(_jumpTimer > 0)
		{
			_jumpTimer -= Time.deltaTime;
		}
		else
		{
			_jumpTimer = 0;
		}

		// A jump starts only when the skater is not already jumping and the input points up. It
		// cancels any crouch and blocks crouching for 0.7 s.
		if(!_jump && _axis.y > 0)
		{
			_jumpTimer = 0.7f;

			_jump = true;
			_crouch = false;

			string anim = "jump";

			// Half the time the generic "jump0" trigger is used; otherwise the trigger numbered by
			// _skaterType is used.
			if(Random.Range(0,2) == 0)
			{
				anim += "0";
			}
			else
			{
				int skaterIndex = (int)_skaterType;
				anim += skaterIndex;
			}

			playAnimation(anim);

			_sound.playJumpPre();
		}
	}
	//-----------------------------------------------------------------------------------------
	private void crouch ()
	{
		// Crouching needs the jump timer to have run out. Crouching out of a jump ends the jump
		// and plays its landing sound.
		if(!_crouch && _jumpTimer == 0 && _axis.y < 0)
		{
			if(_jump)
			{
				_sound.playJumpPost();
				_jump = false;
			}

			_crouch = true;

			playAnimation("crouch");
		}
	}

	#endregion

	#region Events

	public void setAxis (sAxis pAxis)
	{
		// Input is discarded while collided, so the skater stays still until reset clears the
		// flag.
		if(!_colision)
		{
			_axis = pAxis;
		}
		else
		{
			_axis.x = 0;
			_axis.y = 0;
		}
	}

	public void setCollision (bool pBack)
	{
		_axis.x = 0;
		_axis.y = 0;

		// Only the first call for a collision plays the fall sound, chooses the back or front
		// animation and notifies Tutorial. Repeated calls just keep the axes zeroed.
		if(!_colision)
		{
			_colision = true;

			_sound.playCaida();

			if(pBack)
			{
				playAnimation("collisionBack");
			}
			else
			{
				playAnimation("collisionFront");
			}
			_tutorial.setCollision ();
		}
	}

	public void setCrouchEnd ()
	{
		// Clearing both flags lets the next upward or downward input start a new jump or crouch.
		_crouch = false;
		_jump = false;
	}
	public void setJumpEnd ()
	{
		_jump = false;
		_crouch = false;

		// The landing sound is skipped if the jump ended in a collision.
		if(!_colision)
		{
			_sound.playJumpPost();
		}
	}

	#endregion

	#region Members

	public Vector3 getColliderPosition ()
	{
		return _collider.position;
	}

	//-----------------------------------------------------------------------------------------
	public void playIdle ()
	{
		playAnimation("idle");
	}
	//-----------------------------------------------------------------------------------------
	public float getMinVelocity ()
	{
		return _minVeloxityZ;
	}

	//-----------------------------------------------------------------------------------------
	public float getMaxVelocity ()
	{
		return _maxVeloxityZ;
	}

	//-----------------------------------------------------------------------------------------
	// Set the triggers that activate the animations
	private void playAnimation (string pAnimation)
	{
		_animation.SetTrigger(pAnimation);
	}
	//-----------------------------------------------------------------------------------------
	private void playAnimation (float pDirection)
	{
		// Feeds -1, 0 or 1 into the Animator's velocityX float to select the lean.
		_animation.SetFloat("velocityX",pDirection);
	}

	#endregion
}
