using System;
using UnityEngine;

/// <summary>
/// Camera setup values, serializable so they can be edited in the inspector.
/// </summary>
[Serializable]
public class cCamara
{
	public float Altura;						// la altura de la camara para controlar la perspectiva
	public float DesplazamientoZ;				// el desplazamiento en el eje z respecto al jugador
	public float AnguloX;						// el angulo que tiene la camara
	public float AnguloY;						// el angulo que tiene la camara
	public float DesplazamientoX;				// el desplazamiento en la x (util para giros)
	/// <summary>
	/// When fixed, the camera does not follow the skater sideways.
	/// </summary>
	public bool PosisionFija;					// la camara esta fija en un punto y no globa el desplazamiento lateral
	public bool Gira;							// la camara no es fija y gira en su eje
}
