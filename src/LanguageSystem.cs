/*
 * Keeps the active UI language: a static dictionary maps string IDs to text loaded from a
 * per-language XML resource, and GetTrad reads from it. Awake makes the first component the
 * singleton, picks Spanish, Portuguese or English from the system language through ChangeLang,
 * then gathers the TranslateText components under canvas. ChangeLang shows the object for the
 * chosen language, reloads the dictionary through CargarXml and asks each gathered text to
 * refresh. OpenOrChangeLang alternates between showing all three language objects and applying a
 * choice. Separate in-code dictionaries, filled by ConfigurarTraducciones, feed only the
 * word-count and XML-export helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;

public class LanguageSystem : MonoBehaviour {

	public GameObject canvas;
	public TranslateText [] gameTextList;

	/// <summary>
	/// ChangeLang and CargarXml check only Spanish and Portugues explicitly, so English is also the
	/// result for any other value.
	/// </summary>
	public enum Lang {Spanish, English, Portugues};					// Idiomas que por ahora soporta el juego
    /// <summary>
    /// The Spanish, English and Portuguese dictionaries are filled only by AddTrad and read only by
    /// ContarPalabras and GenerarXML; the text shown in game comes from dict_lang.
    /// </summary>
    static Dictionary<string, string> dict_spanish = new Dictionary<string, string>();
	static Dictionary<string, string> dict_english = new Dictionary<string, string>();
    static Dictionary<string, string> dict_portugues = new Dictionary<string, string>();
    /// <summary>
    /// Static and shared by every instance: CargarXml clears and refills it, and GetTrad reads it.
    /// </summary>
    static Dictionary<string, string> dict_lang = new Dictionary<string, string>();


    /// <summary>
    /// The first LanguageSystem to run Awake; the static ChangeLang dereferences it, so calling it
    /// before any Awake has run throws.
    /// </summary>
    public static LanguageSystem instance;

	XmlDocument xmlDoc;

    /// <summary>
    /// False means the language objects are collapsed to the active one; true means all three are
    /// shown and the next OpenOrChangeLang call applies a choice.
    /// </summary>
    bool alreadyOpen = false;
    /// <summary>
    /// The per-language objects; ChangeLang activates only the one for the chosen language, and
    /// OpenOrChangeLang can show all three.
    /// </summary>
    public GameObject spa;
    public GameObject eng;
    public GameObject por;

    void Awake () 
	{

		// A later LanguageSystem returns here without setting the language or gathering texts; the
		// static methods keep using the first instance's objects and list.
		if(instance == null)
			instance = this;
		else return;
        //Determinamos que idioma es visible a primera carga del juego
        if(Application.systemLanguage == SystemLanguage.Spanish)
        {
            ChangeLang(Lang.Spanish);
        }
        else if(Application.systemLanguage == SystemLanguage.Portuguese)
        {
            ChangeLang(Lang.Portugues);
        }
        else 
        {
            // Any other system language, for example French, falls back to English.
            ChangeLang(Lang.English);
        }

        // Runs after the first ChangeLang above, so that call refreshes only the texts already in
        // the serialized array; the true argument includes inactive children.
        gameTextList = canvas.GetComponentsInChildren<TranslateText>(true);	//Buscamos todos nuestros objetos hijos que tengan script TranslateText
	}

	public static void ChangeLang(Lang lang)
	{
		// All three are hidden first, so exactly one is active once the branch below has run.
		instance.spa.SetActive (false);
		instance.eng.SetActive (false);
        instance.por.SetActive(false);

        // Each branch loads the dictionary before the refresh loop at the end, so every
        // TranslateText updates only after dict_lang holds the new language.
        if (lang == Lang.Spanish) 			//castellano
		{
			instance.spa.SetActive (true);
            CargarXml(Lang.Spanish);

        }
        else if(lang == Lang.Portugues)
        {
            instance.por.SetActive(true);
            CargarXml(Lang.Portugues);
        }

        else 				//Ira por defecto en ingles
        {
			instance.eng.SetActive (true);
            CargarXml(Lang.English);
        }

		//Actualiza el idioma
		foreach (TranslateText ts in instance.gameTextList)
			ts.UpdateText ();
	}

	/// <summary>
	/// Loads Traducciones/lang_es, lang_pt or lang_en through Resources.Load and rebuilds dict_lang
	/// from every string element, keyed by its name attribute. Resources.Load gives null for a
	/// missing asset and the as cast gives null for a non-text asset, and either makes xml.text
	/// throw. A repeated name makes Dictionary.Add throw partway through, leaving dict_lang partly
	/// filled.
	/// </summary>
	public static void CargarXml(Lang lang)
	{
		// Cleared first so that keys from the previous language never stay behind.
		dict_lang.Clear ();
		TextAsset xml;


		if (lang == Lang.Spanish) 			//castellano
		{
            xml = Resources.Load ("Traducciones/lang_es") as TextAsset;
		}
        else if (lang == Lang.Portugues)
        {
            xml = Resources.Load("Traducciones/lang_pt") as TextAsset;
        }


        else 								//Ira por defecto en ingles
        {
			xml = Resources.Load ("Traducciones/lang_en") as TextAsset;
		}

		XmlDocument xmlDoc = new XmlDocument ();
		// With no resolver, external resources the document refers to, such as an external DTD,
		// are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (xml.text);

		// Matches string elements at any depth; each one needs a name attribute, or the indexer
		// returns null and the Value access throws.
		XmlNodeList itemList = xmlDoc.GetElementsByTagName("string");

		foreach(XmlNode item in itemList)
			dict_lang.Add(item.Attributes["name"].Value, item.InnerText);

	}

	/// <summary>
	/// Reads only the currently loaded language. The indexer throws KeyNotFoundException for an ID
	/// absent from that language's XML. With toUpper true, the looked-up text is returned in
	/// uppercase.
	/// </summary>
	public static string GetTrad (string string_id, bool toUpper=false)
	{
		string txt = dict_lang[string_id];
		if (toUpper)
			txt = txt.ToUpper();
		return txt;
	}



	/// <summary>
	/// Expects esp, por or eng. The first call only reveals all three language objects; the next
	/// call clears the flag and applies the choice, and ChangeLang then hides the two not chosen.
	/// On that second call any other string selects English.
	/// </summary>
	public void OpenOrChangeLang (string lang)
	{
		if (alreadyOpen) 
		{
			alreadyOpen = false;

            if (lang == "esp")
            {
                ChangeLang(Lang.Spanish);
            }
            else if(lang == "por")
            {
                ChangeLang(Lang.Portugues);
            }
            else if (lang == "eng")
            {
                ChangeLang(Lang.English);
            }
            else
            {
                ChangeLang(Lang.English);
            }
        } 
		else 
		{
			alreadyOpen = true;
			spa.SetActive (true);
			eng.SetActive (true);
            por.SetActive(true);
        }
	}



    /// <summary>
    /// Splits each Spanish value on single spaces only, so double spaces add empty pieces and
    /// newlines do not separate words. Example: the value "Tus Arcos" adds 2 to the total. The
    /// dictionary stays empty until ConfigurarTraducciones has run.
    /// </summary>
    public static void ContarPalabras()
    {
        int TOTAL_PALABRAS = 0;

        foreach(var value in dict_spanish.Values)
        {
            string[] total_palabras_por_valor_individual = value.Split(' ');
            TOTAL_PALABRAS += total_palabras_por_valor_individual.Length;
            print("[LINEA] " + value + " - Contiene " + total_palabras_por_valor_individual.Length + " palabras. Sumadas a las anteriores son: " + TOTAL_PALABRAS);
        }

        print("[TOTAL DE LINEAS] " + dict_spanish.Count);
        print("[TOTAL DE PALABRAS] " + TOTAL_PALABRAS);
    }

    /// <summary>
    /// Prints one string element per English entry, in the dictionary's enumeration order, using
    /// the same element-and-name-attribute shape that CargarXml reads back. SecurityElement.Escape
    /// replaces characters such as &lt; and &amp; in the value, while the key is written as is.
    /// </summary>
    public void GenerarXML()
    {
        string XML = string.Empty;
        
        foreach (var pair in dict_english)
        {
            XML += ("<string name='" + pair.Key + "'>" + System.Security.SecurityElement.Escape(pair.Value) + "</string>" + '\n');
        }

        print(XML);

    }

    /// <summary>
    /// Fills the three in-code dictionaries through AddTrad. They are static and AddTrad uses
    /// Dictionary.Add, so a second call in the same session throws ArgumentException at the first
    /// repeated ID. The Portuguese argument is empty for every entry here, so ContarPalabras and
    /// GenerarXML see no Portuguese text from this method.
    /// </summary>
    public void ConfigurarTraducciones()
    {

        //Variables INGLES - ESPAÑOL

        //PORTADA
        AddTrad("welcome", "Bienvenido", "Welcome", "");

        AddTrad("practice", "Practicar", "Practice", "");
        AddTrad("challenges", "Desafios", "Challenges", "");
        AddTrad("multiplayer", "Multijugador", "Multiplayer", "");
        AddTrad("tournament", "Torneo", "Tournament", "");
        AddTrad("your_bows", "Tus Arcos", "Your Bows", "");
        AddTrad("shop", "Shop", "Shop", "");
        AddTrad("settings", "Opciones","Settings", "");

        //LEADERBOARD FRIENDS
        AddTrad("leader_title_top_5_friend", "Tu top 5 de amigos", "Your top 5 friends", "");
        AddTrad("leader_top_5_msg_login_with_fb", "Loguéate con Facebook para obtener el ranking de amigos.", "Login with Facebook to get your friends leaderboard.", "");
        AddTrad("leader_top_5_msg_waiting", "Cargando ranking...", "Loading leaderboard...", "");
        AddTrad("leader_top_5_msg_play_to_get", "¡Comienza a jugar para entrar al ranking!", "Start playing to get on the leaderboard!", "");
        AddTrad("leader_top_5_msg_dont_social", "No tienes amigos jugando. ¡Invita algunos!", "You don't have any friends playing this game. Invite some!", "");
        AddTrad("leader_top_5_msg_error", "Hubo un error al obtener el ranking.", "Error retrieving leaderboard data.", "");

        //WINDOWS
        AddTrad("rewards", "premios", "rewards", "");
        AddTrad("awsome_limited_reward", "Premio fantástico limitado", "Awesome limited reward", "");
        AddTrad("invite_friends_reward", "¡Invita a tus amigos de Facebook y obtén flechas Zero Wind!", "Invite your Facebook friends and get Zero Wind arrows!", "");
        AddTrad("tap_assign_points", "Tap para asignar puntos", "Tap to assign points", "");
        AddTrad("rate_this_game", "Califica este juego", "Rate this game", "");
        AddTrad("you_help_us", "¡Me ayudarás a mejorarlo!", "You'll help me improve it!", "");

        AddTrad("", "", "", "");


        //PRACTICA
        AddTrad("select_practice", "Selecciona una Práctica", "Select Practice", "");
        AddTrad("play", "Jugar", "Play", "");
        AddTrad("best_score", "Mejor Puntaje", "Best Score", "");
        AddTrad("indoor_practice", "Práctica Indoor", "Indoor Practice", "");
        AddTrad("outdoor_practice", "Práctica Outdoor", "Outdoor Practice", "");
        AddTrad("locked_outdoor", "Completa la práctica INDOOR para desbloquear.", "Complete INDOOR practice to unlock.", "");
        AddTrad("gain", "Suma", "Gain", "");
        AddTrad("hitting_the_target","puntos o más dándole al blanco. Tienes", "points or more hitting the target. You have", "");

        // The b and color rich-text tags are part of the stored value; they render only in a text
        // component with rich text enabled, and elsewhere they show as literal text.
        AddTrad("indoor_practice_desc", "Escenario: Interior\nViento: No\nTiempo: Ilimitado\n\n" + "<b><color=white>No ganas experiencia ni oro en el modo Práctica</color></b>", "Environment: Indoor\nWind: No\nTime: Unlimited\n\n<b><color=white>You don't gain any experience or gold in Practice mode.</color></b>", "");
        AddTrad("outdoor_practice_desc", "Escenario: Outdoor\nViento: Bajo\nTiempo: Ilimitado\n\n" + "<b><color=white>No ganas experiencia ni oro en el modo Práctica</color></b>", "Environment: Outdoor\nWind: Low\nTime: Unlimited\n\n<b><color=white>You don't gain any experience or gold in Practice mode.</color></b>", "");

        //CHALLENGES
        AddTrad("select_challenge", "Selecciona un Desafío", "Select Challenge", "");
        AddTrad("watch_ad_to_unlock", "¡Mira un anuncio y quita los tiempos de espera!", "Watch an ad to remove all time-locks now!", "");
        AddTrad("breaking_bottles", "Rompiendo Botellas", "Breaking Bottles", "");
        AddTrad("hit_the_targets","Golpea los Blancos", "Hit the Targets", "");
        AddTrad("infinite_desert", "Desierto Infinito", "Infinite Desert", "");
        AddTrad("unlock_practice","Completa el modo PRACTICA para desbloquear.", "Complete PRACTICE mode to unlock.", "");
        AddTrad("get_level","Sube al nivel", "Reach level", "");
        AddTrad("to_unlock","para desbloquear", "to unlock", "");
        AddTrad("time_to_repeat", "Tiempo para repetir", "Available again in", "");

        // These three descriptions end right after the Time or Start Time label with no value.
        AddTrad("hit_the_targets_desc", "¡Blancos que suben y bajan! Intenta acertar a todos los que puedas antes de que termine el tiempo. Cuanto más lejos esté el blanco, más puntos te dará.\n" +
        "\nEscenario: Valley\nViento: Medium\nTiempo:", "Targets are going up and down! Try to hit as many as you can before time runs out. You'll get more points the further you are from the targets.\n" +
        "\nEnvironment: Valley\nWind: Medium\nTime:", "");
        AddTrad("flying_bottles_desc", "Botellas que vuelan, ¡qué divertido! ¿Cuántas puedes romper antes de que termine el tiempo?\n" +
        "\nEscenario: Montañas\nViento: bajo\nTiempo:", "Flying bottles? That's fun! How many can you shoot before time runs out?\n" +
        "\nEnvironment: Mountain\nWind: Low\nTime:", "");
        AddTrad("infinite_desert_desc", "¿Sabes cuán grande es el desierto? Averígualo: Cada vez que le das al blanco, te alejas 2 metros. Además, recibes tiempo extra y cuanto mas lejos estés, ¡más puntos obtienes!\n" +
        "\nEscenario: Desierto\nViento: bajo\nTiempo Inicial:", "How big is the desert? Let's find out: Every time you hit the target, you'll move 2 meters away and gain extra time and extra points.\n" +
        "\nEnvironment: Desert\nWind: Low\nStart Time:", "");

        //MP
        AddTrad("real_time_mp_soon", "¡Pronto podrás jugar en tiempo real contra personas de todo el mundo!", "Soon you'll be able to play in real time against people from all over the world!", "");

        //CHALLENGE WINDOW
        AddTrad("select_friend_to_challenge", "Elige un amigo para desafiar", "Select a friend to challenge", "");
        AddTrad("received", "Recibidos", "Received", "");
        AddTrad("finished", "Finalizados", "Finished", "");
            //Challenge Event
            AddTrad("challenge_issued_msg", "te ha enviado un desafío! Encuéntralo en la sección Multijugador.", "has issued a challenge! Find it on the Multiplayer menu.", "");
            AddTrad("challenge_lost_msg", "Has perdido el desafío contra", "You lost the challenge against", "");
            AddTrad("challenge_win_msg", "Has ganado un desafío contra un amigo!", "You won the challenge against your friend!", "");
            AddTrad("challenge_draw_msg", "Has empatado un desafío contra un amigo.", "You and your friend tied the game.", "");

        //BOW WINDOW
        AddTrad("select_bow", "Elige un Arco", "Select Bow", "");


        //CONTROLIT
        AddTrad("gyro_not_supported", "Giroscopio no disponible", "Gyro not supported", "");
        AddTrad("aim_mode", "Apuntar usando", "Aim Mode", "");

        if (true)
        {
            AddTrad("buttons", "Botones", "Buttons", "");
            AddTrad("gyro", "Giroscopio", "Gyroscope", "");
        }

        //IAPSHOP
        AddTrad("bows", "Arcos", "Bows", "");
        AddTrad("arrows", "Flechas", "Arrows", "");
        AddTrad("arrow_s", "Flecha(s)", "Arrow(s)", "");
        AddTrad("coins", "Monedas", "Coins", "");
        AddTrad("coins_desc", "Las monedas te permiten comprar nuevos arcos y pases para el torneo mundial.", "Use coins to purchase new bows and tournament tickets.","");
        AddTrad("accessories", "Accesorios", "Accessories", "");

        //IAPPANEL
        AddTrad("description", "Descripción", "Description", "");
        AddTrad("power", "Potencia (lbs)", "Power (lbs)", "");
        AddTrad("stability", "Estabilidad", "Stability", "");
        AddTrad("reload_speed", "Vel. Recarga", "Reload Speed", "");
        AddTrad("price", "Precio", "Price", "");
        AddTrad("buy", "Comprar", "Purchase", "");
        // This is the ID IAPManager.ProcessPurchase passes to GetTrad, but that lookup reads the
        // XML-loaded dict_lang, not the entry added here.
        AddTrad("you_bought", "Has comprado", "You purchased", "");
        AddTrad("include_100_arrows", "INCLUYE 100 FLECHAS", "INCLUDES 100 ARROWS", "");
        AddTrad("watch_ad_reward_arrows", "MIRA UN ANUNCIO Y GANA 10 FLECHAS ZERO WIND!", "WATCH AN AD AND GET 10 ZERO WIND ARROWS!", "");
        AddTrad("in_your_inventory", "En tu inventario:", "In your inventory:", "");
        AddTrad("pro_arrows_added", "Se han agregado 10 flechas Zero Wind a tu inventario.", "Added 10 Zero Wind arrows to your inventory.", "");
        AddTrad("agility_info", "Agilidad - Aumenta la velocidad de recarga.", "Agility - Increases reload speed.", "");
        AddTrad("strength_info", "Fuerza - Permite usar mejores arcos.", "Strength - Lets you use better bows.", "");
        AddTrad("velocity_info", "Puntería - Incrementa tu velocidad al apuntar.", "Aim Speed - Increases your aim speed.", "");
        AddTrad("focus_info", "Concentración - Reduce el movimiento de manos involuntario.", "Focus - Reduces involuntary hand movement.", "");
        AddTrad("abilities", "Habilidades", "Abilities", "");
        AddTrad("agility", "Agilidad", "Agility", "");
        AddTrad("strength", "Fuerza", "Strength", "");
        AddTrad("velocity", "Puntería", "Aim Speed", "");
        AddTrad("focus", "Concentracion", "Focus", "");
        AddTrad("save", "Guardar", "Save", "");
        AddTrad("you_have", "Tienes", "You have", "");
        AddTrad("points_to_spend", "punto(s) para gastar", "point(s) to spend", "");
        AddTrad("must_be_at_least", "Debes tener un nivel mínimo de", "You must be at least level", "");
        AddTrad("to_play_tournament", "para jugar al Torneo.", "to play the Tournament.", "");

        //GAME WON
        AddTrad("i_obtained", "He obtenido", "I've obtained", "");
        AddTrad("and_im_on_rank", "puntos y estoy en el puesto #", "points and I'm on world rank #", "");
        AddTrad("can_you_beat_me", "del ranking mundial, ¿puedes vencerme?", "can you beat me?", "");


        //TORNEO
        AddTrad("tournament_intro", "<b>Bienvenido al Torneo Mundial</b>.\n\nAquí puedes demostrar que eres el mejor arquero del mundo.\n\n" +
        "Tu objetivo es completar el circuito sumando la mayor cantidad de puntos en el menor tiempo posible.\n\n" +
        "Tu puntaje competirá contra todos los jugadores de Archery Master Tournament a nivel mundial.\n\n<b> ¡Buena suerte, arquero!</b>", "<b>Welcome to the World Tournament</b>.\n\nYou're here to prove that you’re the best archer in the world.\n\n" +
        "Complete the circuit getting the highest score in the least amount of time.\n\n" +
        "Your score will compete with all the other players’ scores from all over the world.\n\n<b> Good luck, archer!</b>", "");
        AddTrad("tournament_world_rank", "Ranking mundial del Torneo", "Tournament World Ranking", "");
        AddTrad("your_trophys", "Tus Trofeos", "Your Trophies", "");
        AddTrad("your_current_rank", "Tu posicion actual", "Your current rank", "");
        AddTrad("top_rank_tournament", "Top Ranking Torneo", "Top Ranking Tournament", "");
        AddTrad("cant_get_score", "Error al obtener puntajes, intenta más tarde.", "Error retrieving scores. Try again later.", "");
        AddTrad("calculating", "Cargando...", "Loading...", "");
        AddTrad("play_tournament", "Jugar Torneo", "Play Tournament", "");
        AddTrad("not_ranked", "No estas rankeado aún", "Not ranked yet", "");

        AddTrad("dont_have_enough_coins", "¡No tienes suficientes monedas! Consíguelas jugando desafíos o comprándolas en el Shop.", "You don't have enough coins! Get more by playing challenges or purchase them in the Shop.", "");
        AddTrad("choose_arrow", "Elige una flecha para cargar", "Choose an arrow to load", "");




    }

    /// <summary>
    /// Adds the ID to the Spanish, English and Portuguese dictionaries in that order. An ID already
    /// present throws on dict_spanish before the other two are touched.
    /// </summary>
    void AddTrad(string string_id, string spanish, string english, string portugues= "")
	{
		dict_spanish.Add (string_id, spanish);
		dict_english.Add (string_id, english);
        dict_portugues.Add(string_id, portugues);

    }

}
