using System;
using UnityEngine;
using GameSparks.Api.Requests;

/// <summary>
/// Serializable data for one level; JsonUtility writes only public fields and private fields marked
/// for serialization.
/// </summary>
[System.Serializable]
public class Level 
{
	/// <summary>
	/// Only the public fields _id, _unlocked and _bestScore appear in ToJson output; the private
	/// ones, including _lastTimePlayed, are left out.
	/// </summary>
	public string _id;

	private string _nombre;
	//descripcion local
	private string _description;
	//problemática del nivel a superar
	private string _locked_text;
	//Cuantos puntos hay que conseguir para ganar
	private int _score_to_win;
	//Flechas en posesión en la partida a jugar
	private int _start_arrows;
	//Tiempo de partida
	private int _start_time;
	//Tiempo de recuperacion para repetir nivel
	private int _time_to_repeat;
	//Nivel del jugador para desbloqueo
	private int _player_level_to_unlock;
	//multiplicador del score obtenido en la partida y sumado al player exp
	private float _multiplicador_puntos;

	public bool _unlocked;
	public int _bestScore;
	/// <summary>
	/// DateTime is not serialized by JsonUtility even when public, so this value is not part of the
	/// JSON.
	/// </summary>
	private DateTime _lastTimePlayed;

	public string Id 
	{ 
		get { return this._id; }
		set { this._id = value; }
	}

	public string Nombre 
	{ 
		get { return this._nombre; }
		set { this._nombre = value; }
	}

	public string Description 
	{ 
		get { return this._description; }
		set { this._description = value; }
	}

	public string LockedText 
	{ 
		get { return this._locked_text; }
		set { this._locked_text = value; }
	}

	public int ScoreToWin 
	{ 
		get { return this._score_to_win; }
		set { this._score_to_win = value; }
	}

	public int StartArrows 
	{ 
		get { return this._start_arrows; }
		set { this._start_arrows = value; }
	}

	public int StartTime 
	{ 
		get { return this._start_time; }
		set { this._start_time = value; }
	}

	public int TimeToRepeat 
	{ 
		get { return this._time_to_repeat; }
		set { this._time_to_repeat = value; }
	}

	public int PlayerLevelToUnlock 
	{ 
		get { return this._player_level_to_unlock; }
		set { this._player_level_to_unlock = value; }
	}

	public bool IsUnlocked 
	{ 
		get { return this._unlocked; }
		set { this._unlocked = value; }
	}

	public int BestScore 
	{ 
		get { return this._bestScore; }
		set { this._bestScore = value; }
	}

	public float MultiplicadorPuntos 
	{ 
		get { return this._multiplicador_puntos; }
		set { this._multiplicador_puntos = value; }
	}

	public DateTime LastTimePlayed 
	{ 
		get { return this._lastTimePlayed; }
		set { this._lastTimePlayed = value; }
	}



	public string ToJson ()
    {
		// Produces JSON with only the serialized fields, so the other properties must be set again
		// after reading it back.
		return JsonUtility.ToJson(this);
	}
}
