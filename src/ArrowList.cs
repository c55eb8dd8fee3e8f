/*
 * Builds the game's fixed arrow catalogue in a static singleton and looks arrows up by Id. Init
 * must run before Select, because Select reads the static instance directly. Clear drops the
 * catalogue so that a later Init rebuilds it from scratch.
 */
using System;
using System.Collections.Generic;

using UnityEngine.Purchasing;

[System.Serializable]
public class ArrowList
{
    /// <summary>
    /// Shared by all the static methods; it is null until Init runs and null again after Clear.
    /// </summary>
    static ArrowList instance = null;
    private bool _isInit = false;

    private List<Arrow> _arrowList = new List<Arrow>();

    // Util methods
    public static void Init(){
        // A second Init does nothing only when a finished instance exists; a null or unfinished
        // instance is replaced with a fresh one.
        if(instance != null && instance._isInit){
            UnityEngine.Debug.Log("[Arrow] Already initialized.");
            return;
        }
        instance = new ArrowList();

        //Se crean las diferentes flechas del juego.

        Arrow _amt_starter = Arrow.Create("amt_starter");
        _amt_starter.Nombre = "AMT Starter";
        _amt_starter.Description = "AMT starter arrow is best choice for beginner archers.";
        _amt_starter.Weight = 0.1f;
        _amt_starter.Price = 500;

        Arrow _amt_home = Arrow.Create("amt_home");
        _amt_home.Nombre = "AMT Home";
        _amt_home.Description = "AMT Home arrow is best choice for intermediate archers.";
        _amt_home.Weight = 0.2f;
        _amt_home.Price = 800;

        Arrow _zero_wind = Arrow.Create("zero_wind");
        _zero_wind.Nombre = "Zero Wind";
        _zero_wind.Description = "Zero Wind arrow are specially designed to be really stable in the air. <b>This arrows are not affected by the wind forces.</b>";
        _zero_wind.Weight = 0.12f;
        _zero_wind.Price = 1300;
        // Only the two arrows that set OnlyBuyWithRealMoney get a StoreId; the starter and home
        // arrows leave it null.
        _zero_wind.StoreId = "arrow_zero_wind_100";
        _zero_wind.OnlyBuyWithRealMoney = true;

        Arrow _lucky_fire = Arrow.Create("lucky_fire");
        _lucky_fire.Nombre = "Lucky Fire";
        _lucky_fire.Description = "If you like fireworks, you will have a lot of fun with Lucky Fire arrows. <b>Lucky Fire are explosive arrows.</b>";
        _lucky_fire.Weight = 0.25f;
        _lucky_fire.Price = 1000;
        _lucky_fire.StoreId = "arrow_lucky_fire_100";
        _lucky_fire.OnlyBuyWithRealMoney = true;

        //Se agregan las flechas a la lista
        instance._arrowList.Add(_amt_starter);
        instance._arrowList.Add(_amt_home);
        instance._arrowList.Add(_zero_wind);
        instance._arrowList.Add(_lucky_fire);

        UnityEngine.Debug.Log("[Arrow] Init correct. Arrow list created. Total: " + instance._arrowList.Count + " arrows.");
        // Set last, so the guard at the top treats the catalogue as ready only after all four
        // arrows are in the list.
        instance._isInit = true;
    }

    public static Arrow Select(string id){
        // List.Find returns null when no arrow has a matching Id, so callers must handle null.
        // Calling before Init throws because instance is still null.
        Arrow _arrowSelected = instance._arrowList.Find (delegate (Arrow arrowData) {
                return arrowData.Id == id;
        });

        return _arrowSelected;
    }

    //Util methods
    public static void Clear(){
        instance = null;
    }
}
