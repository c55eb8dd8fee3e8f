/*
 * Builds the fixed bow catalogue in a static singleton. Each Bow gets a name, description, base
 * stats, zeroed requirements and a price, and all of them go into a list that Select searches by
 * Id. Init has to run before Select and before Inventory's first-run setup, which looks up
 * "amt_starter" here. Clear drops the catalogue so the next Init builds it again.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class BowList
{
    /// <summary>
    /// Null until Init runs and again after Clear; every static member reads it directly.
    /// </summary>
    static BowList instance = null;
    private bool _isInit = false;

    private List<Bow> _bowList = new List<Bow>();

    // Util methods
    public static void Init(){
        // The guard skips work only for a fully built instance; a null instance, or one left
        // unfinished, is replaced.
        if(instance != null && instance._isInit){
            UnityEngine.Debug.Log("[BowList] Already initialized.");
            return;
        }
        instance = new BowList();

        //Se crean los diferentes arcos del juego.

        // AMT Starter (Starter bow)  
        Bow _amt_starter = Bow.Create("amt_starter");
        _amt_starter.Nombre = "AMT Starter";
        _amt_starter.Description = "Your first bow! Just a training bow made with low quality fiberglass, but you will learn the basic with this toy.";
        _amt_starter.BasePower = 20;
        _amt_starter.BaseStability = 1;
        _amt_starter.BaseReloading = 1;
        // Create is called on a throwaway RequiredStats only to build a new one. Every bow here
        // gets all four minimums at zero, so no bow is gated by player stats.
        _amt_starter.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _amt_starter.Price = 0;

        // AMT Escuela 
        Bow _amt_escuela = Bow.Create("amt_escuela");
        _amt_escuela.Nombre = "AMT Escuela";
        _amt_escuela.Description = "This training bow was made with low quality fiberglass, but you will learn the basic with this toy.";
        _amt_escuela.BasePower = 25;
        _amt_escuela.BaseStability = 2;
        _amt_escuela.BaseReloading = 2;
        _amt_escuela.RequiredStats = new RequiredStats().Create(0, 0, 0, 0);         
        _amt_escuela.Price = 500;

        // Prana Gold Medal 
        Bow _prana_gold_medal = Bow.Create("prana_gold_medal");
        _prana_gold_medal.Nombre = "Prana Gold Medal";
        _prana_gold_medal.Description = "Manufactured in Argentina, this is an excellent choise for beginners and intermediate archers that want to get more serious bows that just the AMT Escuela.";
        _prana_gold_medal.BasePower = 30;
        _prana_gold_medal.BaseStability = 4;
        _prana_gold_medal.BaseReloading = 2;
        _prana_gold_medal.RequiredStats = new RequiredStats().Create(0, 0, 0, 0);         
        _prana_gold_medal.Price = 1000;

        // B. Cub 
        Bow _bear_cub = Bow.Create("bear_cub");
        _bear_cub.Nombre = "B. Cub";
        _bear_cub.Description = "The Cub traditional youth bow features a riser handcrafted from black laminated Hard-Rock Maple and limbs backed with high strength black fiberglass.";
        _bear_cub.BasePower = 30;
        _bear_cub.BaseStability = 3;
        _bear_cub.BaseReloading = 4;
        _bear_cub.RequiredStats = new RequiredStats().Create(0, 0, 0, 0);         
        _bear_cub.Price = 2000;

        // B. Cheyenne    
        Bow _bear_cheyenne = Bow.Create("bear_cheyenne");
        _bear_cheyenne.Nombre = "B. Cheyenne";
        _bear_cheyenne.Description = "The 2-piece riser is crafted from black and red Hard-Rock Maple featuring limbs overlaid with clear maple, backed and faced with high strength black fiberglass. The tips are handcrafted and layered with black and white fiberglass.";
        _bear_cheyenne.BasePower = 35;
        _bear_cheyenne.BaseStability = 6;
        _bear_cheyenne.BaseReloading = 4;
        _bear_cheyenne.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _bear_cheyenne.Price = 4000;

        // B. Kodiak 
        Bow _bear_kodiak = Bow.Create("bear_kodiak");
        _bear_kodiak.Nombre = "B. Kodiak";
        _bear_kodiak.Description = "The single piece green maple riser is capped with green and white fiberglass and features limbs overlaid clear maple cores, backed and faced with high strength “Grayling Green” fiberglass. The tips are handcrafted and layered with green and white fiberglass.";
        _bear_kodiak.BasePower = 35;
        _bear_kodiak.BaseStability = 4;
        _bear_kodiak.BaseReloading = 6;
        _bear_kodiak.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _bear_kodiak.Price = 5500;
        
        // B. Mag 48
        Bow _bear_mag_48 = Bow.Create("bear_mag_48");
        _bear_mag_48.Nombre = "B. Mag 48";
        _bear_mag_48.Description = "The Bubinga riser features limbs overlaid with clear maple, and backed and faced with high strength black fiberglass. The tips are handcrafted and layered with black and white fiberglass.";
        _bear_mag_48.BasePower = 40;
        _bear_mag_48.BaseStability = 5;
        _bear_mag_48.BaseReloading = 6;
        _bear_mag_48.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _bear_mag_48.Price = 6800;


        // M. Freedom
        Bow _martin_freedom = Bow.Create("martin_freedom");
        _martin_freedom.Nombre = "M. Freedom";
        _martin_freedom.Description = "Riser made of exotic hardwoods. Limbs made of Eastern Hard Maple laminations and black fiberglass, limb tips of Bubinga and black fiberglass. The Freedom has generous brace height for added forgiveness and accuracy, making it a true joy to shoot!";
        _martin_freedom.BasePower = 40;
        _martin_freedom.BaseStability = 6;
        _martin_freedom.BaseReloading = 5;
        _martin_freedom.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _martin_freedom.Price = 8000;
        
        // M. Panther 
        Bow _martin_panther = Bow.Create("martin_panther");
        _martin_panther.Nombre = "M. Panther";
        _martin_panther.Description = "When you want the ultimate take-down recurve, look no further than the Panther. A bridged riser and italian wood libs give the Panther the sleek and modern appearance you want and the accuracy and speed you need.";
        _martin_panther.BasePower = 45;
        _martin_panther.BaseStability = 5;
        _martin_panther.BaseReloading = 7;
        _martin_panther.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _martin_panther.Price = 10000;

        // EAT Ingo 
        Bow _eat_ingo = Bow.Create("eat_ingo");
        _eat_ingo.Nombre = "EAT Ingo";
        _eat_ingo.Description = "EAT Ingo reflects many years of tradition, refined into one of today’s most popular hunting models. Riser woods are Bubinga with an outlined Shedua and Maple stripes. Limbs made of Eastern Hard Maple laminations and black fiberglass, with Bubinga and black fiberglass overlays.";
        _eat_ingo.BasePower = 50;
        _eat_ingo.BaseStability = 8;
        _eat_ingo.BaseReloading = 6;
        _eat_ingo.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _eat_ingo.Price = 12000;

        // EAT Pigui
        Bow _eat_pigui = Bow.Create("eat_pigui");
        _eat_pigui.Nombre = "EAT Pigui";
        _eat_pigui.Description = "Featuring individually stained hemlock wood fused with high-quality gordon glass and hand-shaped in the USA. Each peace of wood is hand picked and each bow is carefully hand-made to perfection. This one of-a-kind damon Howatt recurve isn't just eye-catching, but it's also built on the legendary quality you expect.";
        _eat_pigui.BasePower = 55;
        _eat_pigui.BaseStability = 8;
        _eat_pigui.BaseReloading = 8;
        _eat_pigui.RequiredStats = new RequiredStats().Create(0, 0, 0, 0); 
        _eat_pigui.Price = 15000;

        //Se agregan los arcos a la lista
        instance._bowList.Add(_amt_starter);
        instance._bowList.Add(_amt_escuela);
        instance._bowList.Add(_bear_cub);
        instance._bowList.Add(_bear_cheyenne);
        instance._bowList.Add(_bear_kodiak);
        instance._bowList.Add(_bear_mag_48);
        instance._bowList.Add(_martin_freedom);
        instance._bowList.Add(_martin_panther);
        instance._bowList.Add(_eat_ingo);
        instance._bowList.Add(_eat_pigui);
        instance._bowList.Add(_prana_gold_medal);

        // The logged total is 11, one for each Add call above.
        UnityEngine.Debug.Log("[BowList] Init correct. Bow list created. Total: " + instance._bowList.Count + " bows.");
        // Marked as initialised only after every bow is in the list, which is what the guard at
        // the top of Init checks.
        instance._isInit = true;
    }

    public static Bow Select(string id){
        // Returns null when no bow has the requested Id. Because the Ids are unique, the
        // front-to-back search finds at most one match. Throws before Init because instance is
        // null.
        Bow _bowSelected = instance._bowList.Find (delegate (Bow bowData) {
                return bowData.Id == id;
        });

        return _bowSelected;
    }

    //Util methods
    public static void Clear(){
        // Also resets the guard in Init, so the next Init builds a fresh list.
        instance = null;
    }
}
