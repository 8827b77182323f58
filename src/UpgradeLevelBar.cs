/*
 * Shows an upgrade level as a row of bar segments, a fully upgraded marker and a formatted value.
 */
using UnityEngine;

public class UpgradeLevelBar : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _levels;
	[SerializeField]
	private TextMesh _valor;
	[SerializeField]
	private GameObject _upgraded;

	//-----------------------------------------------------------------------------------------
	private void Start ()
	{
	}
	
	//-----------------------------------------------------------------------------------------
	private void Update ()
	{
	}

	//-----------------------------------------------------------------------------------------
	// que nivel tiene para activar las representaciones
	public void setLevel (int pLevel, float pValor)
	{
		// The first pLevel segments are switched on; e.g. with 5 segments and level 3, segments 0
		// to 2 are on.
		for(int i = 0; i < _levels.Length; i++)
		{
			_levels[i].SetActive(i < pLevel);
		}

		// The marker appears only when pLevel equals the segment count.
		_upgraded.SetActive(_levels.Length == pLevel);

		// Formatted with group separators and no decimals, e.g. 1234.6 becomes "1,235" in an
		// English culture.
		_valor.text = pValor.ToString("n0");
	}
}
