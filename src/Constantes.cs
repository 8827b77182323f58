using UnityEngine;

/// <summary>
/// Game flow states.
/// </summary>
public enum eGameState
{
	play = 0,
	end,
	pause,
	begin
}

//enum para los tipos de input que se pueden seleccionar por teclado o por boton
public enum eInputMode
{
	gestures = 0,
	buttons
}

/// <summary>
/// Scenes the game can move between.
/// </summary>
public enum eScene
{
	mainmenu = 0,
	gameover,
	ingame,
	skaterselection,
	tutorial
}
