/*
 * Keeps the player's owned bows and pro-arrow count in a static singleton, loaded from and saved
 * to a binary file under Application.persistentDataPath named by
 * GameController.instance.item_storage_filename. Init creates the instance and loads it. On first
 * run the file is seeded with the starter bow from BowList, so BowList.Init and GameController
 * must be ready first. The static add, remove and query methods change only memory until SaveData
 * is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Inventory
{
    static Inventory instance = null;
    private bool _isInit = false;

    public int _proArrows;
    public List<Bow> _bowsOwned = new List<Bow>();

    public static bool IsInit{
        get{
            return instance != null && instance._isInit;
        }
        // Throws if called while instance is null, since it writes through it.
        set{
            instance._isInit = value;
        }
    }

    public static List<Bow> BowsOwned{
        get{
            return instance._bowsOwned;
        }
    }

    // Utility methods
    public static void Init (){
        if(instance != null && instance._isInit){
            Debug.Log("[Inventory] Already initialized.");
            return;
        }

        instance = new Inventory();
        instance.LoadData();
        instance._isInit = true;
    }

    public static void SaveData(){
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + GameController.instance.item_storage_filename);

        // Serializes the whole instance, including the private _isInit flag; LoadData reads back
        // only the bow list and the arrow count.
        bf.Serialize(file, instance);
        file.Close();

        Debug.Log("[Inventory] Saved item storage data to " + GameController.instance.item_storage_filename);
    }

    //Complemento de metodos para la gestion del inventario.
    public static void AddBow(Bow bow){
        Debug.Log("[Inventory] Bow " + bow.Nombre + " added to the inventory.");
        instance._bowsOwned.Add(bow);
    }

    public static bool IsBowOwned(string bow_id){

        // The starter bow counts as owned even if it is missing from _bowsOwned.
        if(bow_id == "amt_starter"){
            return true;
        }
        
        Bow _bowFound = instance._bowsOwned.Find(delegate (Bow bow ) {
                return bow.Id == bow_id;
            });

        if(_bowFound != null){
            return true;
        }
        else{
            return false;
        }
    }

    public static void AddProArrows(int cantidad){
        instance._proArrows += cantidad;
    }

    /// <summary>
    /// Clamped so the count never drops below 0: with 3 arrows, removing 5 leaves 0.
    /// </summary>
    public static void RemProArrows(int cantidad){
        instance._proArrows -= cantidad;
        if(instance._proArrows < 0){
            instance._proArrows = 0;
        }
    }

    public static int CountProArrows(){
        return instance._proArrows;
    }

    public static void Clear(){
        instance = null;
    }
    
    public static string ToJson(){
        return JsonUtility.ToJson(instance);
    }

    //Internal methods

    void LoadData(){
        // On first run the starter bow is added and written out, and the read below then picks up
        // that new file.
        if(!File.Exists(Application.persistentDataPath + "/" + GameController.instance.item_storage_filename)){
        Debug.Log("[Inventory] Creating new " + GameController.instance.item_storage_filename);
        
            // En caso de no existir el archivo, lo creamos con el arco inicial.
            AddBow(BowList.Select("amt_starter"));
            SaveData();
        }

        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Open(Application.persistentDataPath + "/" + GameController.instance.item_storage_filename, FileMode.Open);
    
        Inventory _savedInventory = (Inventory) bf.Deserialize(file);
        // Copies only the two data fields onto the live instance, which keeps its own _isInit.
        instance._bowsOwned = _savedInventory._bowsOwned;
        instance._proArrows = _savedInventory._proArrows;

        file.Close();

        Debug.Log("[Inventory] Item storage data loaded from " + GameController.instance.item_storage_filename);
    }

}
