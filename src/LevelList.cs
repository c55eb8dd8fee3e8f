/*
 * Holds the game's levels in a static singleton. Init builds five built-in levels with localized
 * names from LanguageSystem. LoadData then merges them with the copy saved in a binary file named
 * by GameController.instance.levels_filename, keeping some fields from the file and resetting
 * rules and texts to the built-in values. SaveData writes only the merged _levelList, and Select
 * looks levels up by Id, so it needs Init to have run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

[System.Serializable]
public class LevelList
{
    static LevelList instance = null;

    private bool _isInit = false;

    /// <summary>
    /// Holds the built-in levels from Init so that LoadData can restore rules and texts after
    /// reading the file. SaveData writes only _levelList, so this list is rebuilt on every Init
    /// rather than saved.
    /// </summary>
    private List<Level> _levelListOriginal = new List<Level>();

    public List<Level> _levelList = new List<Level>();
    
    public static void Init(){
        if(instance != null && instance._isInit){
            Debug.Log("[LevelList] Already initialized.");
            return;
        }
        instance = new LevelList();
        
        // Inicia los niveles del juego.
        Level prac1 = new Level();
        prac1.Id = "practice_01";
        prac1.Nombre = LanguageSystem.GetTrad("indoor_practice", false);
        prac1.StartArrows = 15;
        prac1.ScoreToWin = 80;
        // Only the first practice level sets IsUnlocked here; the other four leave it untouched,
        // so their lock state can only come from the saved file or other code.
        prac1.IsUnlocked = true;
        prac1.MultiplicadorPuntos = 1;

        Level prac2 = new Level();
        prac2.Id = "practice_02";
        prac2.Nombre = LanguageSystem.GetTrad("outdoor_practice", false);
        prac2.StartArrows = 15;
        prac2.ScoreToWin = 85;
        prac2.MultiplicadorPuntos = 1;

        Level chall1 = new Level();
        chall1.Id = "challenge_01";
        chall1.Nombre = LanguageSystem.GetTrad("hit_the_targets", false);
        chall1.TimeToRepeat = 4 * 60; // 4 Minutes
        chall1.StartTime = 100;
        chall1.PlayerLevelToUnlock = 2;
        chall1.LockedText = LanguageSystem.GetTrad("unlock_practice", false);
        chall1.MultiplicadorPuntos = 1;

        Level chall2 = new Level();
        chall2.Id = "challenge_02";
        chall2.Nombre = LanguageSystem.GetTrad("infinite_desert", false);
        chall2.TimeToRepeat = 6 * 60; // 6 Minutes
        chall2.StartTime = 40;
        chall2.PlayerLevelToUnlock = 2;
        // With PlayerLevelToUnlock 2 this gives the "get_level" text, a space, 2, a space, the
        // "to_unlock" text and a period.
        chall2.LockedText = LanguageSystem.GetTrad("get_level", false) + " " + chall2.PlayerLevelToUnlock + " " + LanguageSystem.GetTrad("to_unlock", false) + ".";
        chall2.MultiplicadorPuntos = 3;

        Level chall3 = new Level();
        chall3.Id = "challenge_03";
        chall3.Nombre = LanguageSystem.GetTrad("breaking_bottles", false);
        chall3.TimeToRepeat = 2 * 60; //2 Minutes
        chall3.StartTime = 2 * 60;
        chall3.PlayerLevelToUnlock = 4;
        chall3.LockedText = LanguageSystem.GetTrad("get_level", false) + " " + chall3.PlayerLevelToUnlock + " " + LanguageSystem.GetTrad("to_unlock", false) + ".";
        chall3.MultiplicadorPuntos = 5;


        // Agrega los niveles del juego a la lista.
        instance._levelList.Add(prac1);
        instance._levelList.Add(prac2);
        instance._levelList.Add(chall1);
        instance._levelList.Add(chall2);
        instance._levelList.Add(chall3);

        // The same Level objects go into both lists, so until LoadData replaces _levelList, a
        // change to a level shows through either list.
        instance._levelListOriginal.Add(prac1);
        instance._levelListOriginal.Add(prac2);
        instance._levelListOriginal.Add(chall1);
        instance._levelListOriginal.Add(chall2); 
        instance._levelListOriginal.Add(chall3); 
        
        Debug.Log("[LevelList] Init correct. Level list and rules created. Total: " + instance._levelList.Count + " levels.");
        instance._isInit = true;
        // Runs only after both lists are filled, since the merge reads _levelListOriginal.
        instance.LoadData();

    }

    public static void SaveData(){
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + GameController.instance.levels_filename);
        bf.Serialize(file, instance._levelList);
        file.Close();

        Debug.Log("[LevelList] Saved levels data to " + GameController.instance.levels_filename);
    }

    public static Level Select(string level_id){

        /* El level id es un identificador unico que determina a cada nivel. Desde la UI se envia este valor para que el
        controller obtenga la metadata del nivel seleccionado. */
        Level _levelSelected = instance._levelList.Find (delegate (Level levelData) {
                return levelData.Id  == level_id;
        });

        return _levelSelected;
    }

    public static void Clear(){
        instance = null;
    }

    public static string ToJson(){
        return JsonUtility.ToJson(instance);
    }

    //Internal methods
    void LoadData(){
        // On first run the built-in levels are written out, so the read below always finds a file.
        if(!File.Exists(Application.persistentDataPath + "/" + GameController.instance.levels_filename)){
            Debug.Log("[LevelList] Creating new " + GameController.instance.levels_filename);
            // En caso de no existir el archivo, lo creamos en base a la metadata cargada en Init()
            SaveData();
        }

        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Open(Application.persistentDataPath + "/" + GameController.instance.levels_filename, FileMode.Open);

       
        // Replaces the built-in list with the saved one, and the merge below then rebuilds it.
        instance._levelList = (List<Level>) bf.Deserialize(file);

        file.Close();

        //Avoid problem if a data are differents: saved levels are matched to the built-in ones by Id
        //(a built-in level missing from the file is added), so both lists line up below
        instance._levelList = _levelListOriginal.ConvertAll(original => Select(original.Id) ?? original);
        // Index i pairs each merged level with its built-in one, because ConvertAll keeps the
        // built-in order and count. Saved levels whose Id is not built in are dropped. For
        // example, a file holding only practice_01 gives five levels, four of them the built-in
        // objects themselves.
        for(int i = 0; i < _levelList.Count; i++){
            // Rules and texts always come from Init, so changing them there also applies to old
            // saves. Fields not copied here, such as IsUnlocked, MultiplicadorPuntos and
            // PlayerLevelToUnlock, keep the values read from the file.
            _levelList[i].Description = _levelListOriginal[i].Description;
            _levelList[i].ScoreToWin = _levelListOriginal[i].ScoreToWin;
            _levelList[i].StartTime = _levelListOriginal[i].StartTime;
            _levelList[i].StartArrows = _levelListOriginal[i].StartArrows;
            _levelList[i].TimeToRepeat = _levelListOriginal[i].TimeToRepeat;
            _levelList[i].LockedText = _levelListOriginal[i].LockedText;
            // Because Nombre and LockedText are copied from Init, names follow the language loaded
            // when Init ran, not the one in use when the file was saved.
            _levelList[i].Nombre = _levelListOriginal[i].Nombre;
        }

        Debug.Log("[LevelList] Levels data loaded from " + GameController.instance.levels_filename);
    }

}
