/*
 * Plays skater and pickup sounds through two audio sources, one for skater actions and one for
 * coins and power-ups. Other components call its play methods directly. setEnabled, applied in
 * Start from the saved configuration, mutes or restores both sources through their volume.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	[SerializeField]
	private AudioClip _idle;				// sonido subido acima
	[SerializeField]
	private AudioClip _jumpPre;				// antes de saltar
	[SerializeField]
	private AudioClip _jumpPost;			// al caer el salto
	[SerializeField]
	private AudioClip _caida;				// al caer tras una colision
	[SerializeField]
	private AudioClip _coin;				// al coger una moneda
	[SerializeField]
	private AudioClip _powerup;				// al coger un power up
	[SerializeField]
	private AudioSource _coinsSource;		// el audiosource de las monedas
	[SerializeField]
	private AudioSource _skaterSource;		// audiosource del sonido del skater
	 
	/// <summary>
	/// Seconds since the last coin sound. Update counts it up to about one second, and playCoin
	/// resets it.
	/// </summary>
	private float _coinTimer;


	//-----------------------------------------------------------------------------------------
	private void Start ()
	{
		_coinTimer = 0;

		setEnabled(Configuration.Instance.getSound());
	}

	//-----------------------------------------------------------------------------------------
	private void Update ()
	{
		if(_coinTimer < 1)
		{
			_coinTimer += Time.deltaTime;
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void playIdle ()
	{
		// Plays the clip assigned to the skater source itself; stopIdle and playCaida stop that
		// source.
		_skaterSource.Play();
	}
	//-----------------------------------------------------------------------------------------
	public void stopIdle ()
	{
		_skaterSource.Stop();
	}
	//-----------------------------------------------------------------------------------------
	public void playJumpPre ()
	{
		_skaterSource.PlayOneShot(_jumpPre);
	}
	//-----------------------------------------------------------------------------------------
	public void playJumpPost ()
	{
		_skaterSource.PlayOneShot(_jumpPost);
	}
	//-----------------------------------------------------------------------------------------
	public void playCaida ()
	{
		// Stopping first cuts off the running skater sound before the fall clip plays.
		_skaterSource.Stop();
		_skaterSource.PlayOneShot(_caida);
	}
	//-----------------------------------------------------------------------------------------
	public void playCoin ()
	{
		 _coinsSource.PlayOneShot(_coin);

		_coinTimer = 0;
	}
	//-----------------------------------------------------------------------------------------
	public void playPowerup ()
	{
		_coinsSource.PlayOneShot(_powerup);
	}
	//-----------------------------------------------------------------------------------------
	public void setEnabled (bool pValue)
	{
		// Muting sets the volume to 0 instead of stopping the sources, so later play calls still
		// run but are silent.
		if(pValue)
		{
			_coinsSource.volume = 1.0f;
			_skaterSource.volume = 1.0f;
		}
		else
		{
			_coinsSource.volume = 0;
			_skaterSource.volume = 0;
		}
	}
}
