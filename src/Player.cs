/*
 * Holds one player profile: name, experience, coins, four stats, a selected bow and three trophy
 * strings, plus a static instance for the profile in use. Level is computed from Exp by
 * CalcularNivel rather than stored, and PuntosParaGastar subtracts the four stats from it. The
 * coin methods also refresh the UI and play a sound through GameController.instance, so they need
 * that object to exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Player
{
    /// <summary>
    /// The profile in use, assigned by Profiles when profiles load and read by the coin methods.
    /// </summary>
    public static Player instance;

    // Metadatos del jugador.
    private string _player_id = string.Empty;
    private string _nombre = string.Empty;
    private int _exp;
    private int _coins;
    private int _agility;
    private int _strength;
    private int _velocity;
    private int _focus;

    private Bow _selectedBow;

    private string _trophy_1 = string.Empty;
    private string _trophy_2 = string.Empty;
    private string _trophy_3 = string.Empty;


    // Invite for arrows
    private int _lastRewardTimeInviteForArrows;

    // Propiedades
    public string Id { 
        get{ 
            return _player_id;
        }
        set{
            _player_id = value;
        }
    }

    public string Nombre{
        get{
            return _nombre;
        }
        set{
            _nombre = value;
        }
    }

    public int Exp{
        get{
            return _exp;
        }
        set{
            _exp = value;
        }
    }

    public int Level {
        get {
            // Recomputed on every read, so raising Exp is enough to raise the level.
            return CalcularNivel (_exp);
        }
    }

    public int Coins{
        get{
            return _coins;
        }
        set{
            _coins = value;
        }
    }

    public int Agility{
        get{
            return _agility;
        }
        set{
            _agility = value;
        }
    }

    public int Strength{
        get{
            return _strength;
        }
        set{
            _strength = value;
        }
    }

    public int Velocity{
        get{
            return _velocity;
        }
        set{
            _velocity = value;
        }
    }

    public int Focus{
        get{
            return _focus;
        }
        set{
            _focus = value;
        }
    }

    public string Trophy_1{
        get{
            return _trophy_1;
        }
        set{
            _trophy_1 = value;
        }
    }

    public string Trophy_2{
        get{
            return _trophy_2;
        }
        set{
            _trophy_2 = value;
        }
    }

    public string Trophy_3{
        get{
            return _trophy_3;
        }
        set{
            _trophy_3 = value;
        }
    }

    public int PuntosParaGastar{
        get{
            // Each level gives one point and each point spent on a stat uses one up: a level 3
            // player with Strength 1 and Focus 1 has 1 left.
            return (Level - Agility - Velocity - Strength - Focus);
        }
    }

    // Invite for arrows
    public int LastRewardTimeInviteForProArrows{
        get{
            return _lastRewardTimeInviteForArrows;
        }
        set{
            _lastRewardTimeInviteForArrows = value;
        }
    }

	public Bow SelectedBow{
		get{ 
			return _selectedBow;	
		}
		set{
			_selectedBow = value;
		}
	}


    // Metodos para gestion del jugador
    public void CoinsAdd (int cantidad){
        // Changes the static instance, which is not necessarily the object the method is called
        // on.
        instance._coins += cantidad;
        GameController.instance.UpdateUI();
        GameController.instance.GetComponent<AudioSource>().PlayOneShot(GameController.instance.sonidoCoinAdd);
    }

    public void CoinsRem (int cantidad){
        // Nothing here checks the balance, so a caller that must keep Coins at zero or above has
        // to check it first.
        instance._coins -= cantidad;
        GameController.instance.UpdateUI();
        // Plays the same sound as CoinsAdd.
        GameController.instance.GetComponent<AudioSource>().PlayOneShot(GameController.instance.sonidoCoinAdd);
    }

    // Metodos para definicion de niveles en base a exp acumulada
    public static int CalcularNivel (float exp)
    {
        List<int> niveles = new List<int>();
        niveles.Add (50); //lvl 2
        niveles.Add (150);
        niveles.Add (250);
        niveles.Add (400);
        niveles.Add (750);
        niveles.Add (1000);
        niveles.Add (1400);
        niveles.Add (2000);
        niveles.Add (3500); //lvl 10
        
        int result = 0;

        // Below 50 exp the result is 1. Otherwise the loop keeps the last threshold reached: 160
        // exp passes 50 and 150 but not 250, giving level 3, and anything from 3500 up gives 10.
        if(exp < niveles[0]){
            result = 1;
        }
        else{
            for (int i = 0; i < niveles.Count; i++) {
                if (exp >= niveles [i]) {
                    result = i + 2;
                }
            }
        }

        return result;
    }
}
