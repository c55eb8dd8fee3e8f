using System;
using System.Collections.Generic;

using UnityEngine;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// All saved player profiles. Loading them also chooses which one becomes Player.instance.
/// </summary>
[System.Serializable]
public class Profiles
{
    static Profiles instance = null;
    private bool _isInit = false;

    public List<Player> _profilesList = new List<Player>();
    
    public static void Init(){
        if(instance != null && instance._isInit){
            Debug.Log("[Profiles] Already initialized.");
            return;
        }
        else{
            instance = new Profiles();
            Debug.Log("[Profiles] Init correct.");
            instance._isInit = true;
            // LoadProfiles sets Player.instance, so Player.instance is only usable after Init.
            instance.LoadProfiles();
        }
    }

    public static void SaveProfiles(){
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates the file, so this replaces every stored profile with the current
        // list.
        FileStream file = File.Create(Application.persistentDataPath + "/" + GameController.instance.player_filename);
        bf.Serialize(file, instance._profilesList);
        file.Close();

        Debug.Log("[Profiles] Saved players data to " + GameController.instance.player_filename);
    }

    public static Player Select(string player_id){

        /* El player id es un identificador unico que determina a cada jugador. Desde la UI se envia este valor para que el
        controller obtenga la metadata del jugador seleccionado. */
        Player _playerSelected = instance._profilesList.Find (delegate (Player playerData) {
                return playerData.Id  == player_id;
        });

        return _playerSelected;
    }

    public static bool ExistsPlayerWithId(string player_id){

        // Uses the same exact id match as Select. True when at least one profile has this id.
        bool _status = instance._profilesList.Exists (delegate (Player element) {
                return element.Id  == player_id;
        });

        if(_status){
            return true;
        }else{
            return false;
        }
    }

    /* Agrega un nuevo perfil a lista. Solo se debe utilizar cuando se crea un nuevo perfil */
    public static void AgregarNuevoPerfil(Player player){
        instance._profilesList.Add(player);
    }

    public static void Clear(){
        instance = null;
    }

    //Internal methods
    void LoadProfiles(){
        Debug.Log("[Profiles] Loading data from " + GameController.instance.player_filename);
        
        if(!File.Exists(Application.persistentDataPath + "/" + GameController.instance.player_filename)){
            Debug.Log("[Profiles] Creating new " + GameController.instance.player_filename);
            // En caso de no existir el archivo, lo creamos con un perfil invitado.
            AgregarNuevoPerfil(new Player() {
                Id = "1", 
                Nombre = "Guest", 
                Trophy_1 = string.Empty, 
                Trophy_2 = string.Empty, 
                Trophy_3 = string.Empty
            });
            SaveProfiles();
            Debug.Log("[Profiles] Loading again from " + GameController.instance.player_filename);
        }

        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Open(Application.persistentDataPath + "/" + GameController.instance.player_filename, FileMode.Open);
        // Replaces any list built above with exactly what the file holds.
        instance._profilesList = (List<Player>) bf.Deserialize(file);
        file.Close();

        //Por defecto, debe cargar siempre el perfil guest de Id "1".
        if(Profiles.ExistsPlayerWithId("1")){
            Player.instance = Profiles.Select("1");    
        }
        else{
            // En caso de que no exista el player con id = 1, toma el primer jugador encontrado en la lista.
            Player.instance = _profilesList[0];       
        }

        // Called after Player.instance is set, because GetDebugInfo reads it.
        GetDebugInfo();
        Debug.Log("[Profiles] Players data loaded from " + GameController.instance.player_filename);        
    }

    public static void GetDebugInfo(){
        Debug.Log("[Profiles] Lista de perfiles disponibles:");
        foreach( Player _perfil in instance._profilesList){
            Debug.Log(">> " + _perfil.Nombre + " (" + _perfil.Id + ")");
        }
        // Throws if Player.instance is null.
        Debug.Log("[Profiles] Perfil actual cargado: " + Player.instance.Nombre + " (" + Player.instance.Id + ")");
    }
}
