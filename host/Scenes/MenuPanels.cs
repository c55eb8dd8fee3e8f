/*
 * Builds the main menu's panels and the menu buttons that open them. It is called from Build with
 * the GameController root, its controller, the menu canvas, the menu column and the level loader.
 * Most panels start inactive and are switched by their open and close buttons; the abilities
 * canvas, the friends boards and the multiplayer section start active. Each panel's component gets
 * its labels, bars, buttons and row templates through its fields, and list rows are built once and
 * made prefab assets for the components to clone. Stats serves both bow selection and the shop,
 * and Board serves both friends leaderboards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The main menu's panels: bow selection, challenges, shop, abilities, ranking, friends and settings.</summary>
    public static partial class MainMenuScene
    {
        static void BuildPanels(GameObject root, GameController gc, Canvas canvas, Transform menu, LoadLevels loader)
        {
            var c = canvas.transform;

            // Bow selection and aim (SelectGear): the preview container is a 3D object beside the canvas.
            var gear = Node("SelectGear", c, false);
            // The challenges panel's play button opens this same object, so a chosen challenge
            // leads to bow selection.
            gc.selectBowAndPlayPanel = gear;
            var select = Add<SelectBowAndPlay>(gear);
            // This reads gc.loadingPanel, so Build has to set it before calling BuildPanels, as it
            // does.
            select.loadingPanel = gc.loadingPanel;
            // The bow preview hangs under the GameController root, outside the canvas, and starts
            // inactive.
            select.arcoContainer = Node("BowPreview", root.transform, false).transform;
            select.arcosPrefab = Prefabs.Bows().ToArray();
            Translated(Label("Title", gear.transform), "select_bow");
            select.uiBowName = Label("BowName", gear.transform);
            // Stats hands the three bars straight into the SelectBowAndPlay fields through out
            // parameters.
            Stats(gear.transform, out select.powerBar, out select.stabilityBar, out select.reloadBar);
            Button("ButtonNext", gear.transform, select.SiguienteArco, ">");
            Button("ButtonPrevious", gear.transform, select.AnteriorArco, "<");
            Translated(Label("AimMode", gear.transform), "aim_mode");
            // aimButton and aimGyro hold the Image child that Button always creates, looked up by
            // the name Image, not the buttons themselves.
            select.aimButton = Translated(Button("ButtonAimButtons", gear.transform, select.SetAimWithButtons, ""), "buttons").transform.Find("Image").GetComponent<Image>();
            select.aimGyro = Translated(Button("ButtonAimGyro", gear.transform, select.SetAimWithGyroscope, ""), "gyro").transform.Find("Image").GetComponent<Image>();
            // The gyro notice is built and hidden at once.
            select.gyroStatus = Translated(Label("GyroStatus", gear.transform), "gyro_not_supported").gameObject;
            select.gyroStatus.SetActive(false);
            select.selectedColor = Color.green;
            select.unselectedColor = Color.white;
            gc.playButton = Translated(Button("PlayButton", gear.transform, select.PlayLevel, ""), "play").gameObject;
            Button("ButtonClose", gear.transform, () => gear.SetActive(false), "X");

            // Challenges: one button per challenge level, named by its id, with its lock overlays.
            var chPanel = Node("ChallengesPanel", c, false);
            var challenges = Add<ChallengesPanel>(chPanel);
            Translated(Label("Title", chPanel.transform), "select_challenge");
            challenges.titulo = Label("ChallengeTitle", chPanel.transform);
            challenges.reglas = Label("Rules", chPanel.transform);
            challenges.bestScore = Label("BestScore", chPanel.transform);
            // One container object serves both the GameController and the ChallengesPanel.
            gc.contenedorChallenges = challenges.contenedorLevels = Node("Challenges", chPanel.transform).transform;
            // Each pair is the scene id, used as the button's name, and its translation key.
            foreach (var (id, name) in new[] { ("challenge_01", "hit_the_targets"), ("challenge_02", "infinite_desert"), ("challenge_03", "breaking_bottles") })
            {
                // button is declared before it is assigned, so the lambda captures the variable.
                // When clicked, it passes SetLevelToPlay the Button built on this same iteration.
                Button button = null;
                button = Translated(Button(id, gc.contenedorChallenges, () => challenges.SetLevelToPlay(button), ""), name);
                // Every challenge button gets a TimerBloqueo plus two overlay children: Bloqueado,
                // with a Text, and BloqueadoTemporal.
                Add<TimerBloqueo>(button.gameObject);
                Label("Text", Node("Bloqueado", button.transform).transform);
                Node("BloqueadoTemporal", button.transform);
            }
            // Play opens the bow selection panel rather than loading the scene.
            challenges.botonJugar = Translated(Button("ButtonPlayChallenge", chPanel.transform, () => gear.SetActive(true), ""), "play");
            Translated(Label("WatchAd", chPanel.transform), "watch_ad_to_unlock");
            Button("ButtonAdRemoveTime", chPanel.transform, gc.OnButtonAdRemoveTime, "Ad");
            Button("ButtonClose", chPanel.transform, () => chPanel.SetActive(false), "X");
            Translated(Button("ButtonChallenges", menu, () => chPanel.SetActive(true), ""), "challenges");
            // The tournament has no panel; its button calls PlayTournament directly.
            Translated(Button("ButtonTournament", menu, gc.PlayTournament, ""), "tournament");

            // Shop, abilities, ranking and friends each have their own builder; settings follow
            // inline.
            BuildShop(root, c, menu);
            BuildAbilities(gc, c, menu);
            BuildRanking(c, menu);
            BuildFriends(gc, c);

            // Settings: rate, clear local and cloud data.
            var settings = Node("SettingsPanel", c, false);
            Translated(Label("Title", settings.transform), "settings");
            Translated(Label("Rate", settings.transform), "rate_this_game");
            Button("ButtonRateApp", settings.transform, gc.OnButtonRateApp, "Rate");
            Button("ButtonClearData", settings.transform, gc.OnButtonClearData, "Clear data");
            Button("ButtonClearCloudData", settings.transform, gc.OnButtonClearGameSparksData, "Clear cloud data");
            Button("ButtonClose", settings.transform, () => settings.SetActive(false), "X");
            Translated(Button("ButtonSettings", menu, () => settings.SetActive(true), ""), "settings");
        }

        /// <summary>The three stat bars (power, stability, reload) under a Stats panel.</summary>
        static GameObject Stats(Transform parent, out Image power, out Image stability, out Image reload)
        {
            // Each stat gets a translated label followed by its bar, in the order power,
            // stability, reload. All sit under one Stats object, which is returned.
            var stats = Node("Stats", parent);
            Translated(Label("PowerLabel", stats.transform), "power");
            power = Picture("PowerBar", stats.transform);
            Translated(Label("StabilityLabel", stats.transform), "stability");
            stability = Picture("StabilityBar", stats.transform);
            Translated(Label("ReloadLabel", stats.transform), "reload_speed");
            reload = Picture("ReloadBar", stats.transform);
            return stats;
        }

        static void BuildShop(GameObject root, Transform c, Transform menu)
        {
            var panel = Node("ShopPanel", c, false);
            var p = panel.transform;
            var shop = Add<ShopManager>(panel);
            // The 3D shop view and its bow and arrow containers sit under the GameController root,
            // outside the canvas, and start hidden with Shop3D inactive.
            shop.shop3D = Node("Shop3D", root.transform, false);
            shop.arcoContainer = Node("BowContainer", shop.shop3D.transform).transform;
            shop.flechaContainer = Node("ArrowContainer", shop.shop3D.transform).transform;
            // ToArray gives the shop an array of its own, apart from the one bow selection holds.
            shop.arcosPrefab = Prefabs.Bows().ToArray();
            shop.flechaPrefab = Prefabs.ArrowModels();
            Translated(Button("ButtonBows", p, shop.ActivarCategoriaBows, ""), "bows");
            Translated(Button("ButtonArrows", p, shop.ActivarCategoriaArrows, ""), "arrows");
            Translated(Button("ButtonCoins", p, shop.ActivarCategoriaCoins, ""), "coins");
            shop.uiTitle = Label("ItemTitle", p);
            Translated(Label("DescriptionLabel", p), "description");
            shop.uiDescription = Label("Description", p);

            shop.panelCategoryBows = Node("CategoryBows", p);
            Button("ButtonNext", shop.panelCategoryBows.transform, shop.SiguienteArco, ">");
            Button("ButtonPrevious", shop.panelCategoryBows.transform, shop.AnteriorArco, "<");
            // The stats block sits directly under the shop panel, not inside a category, and its
            // root object is kept as uiPanelStats.
            shop.uiPanelStats = Stats(p, out shop.powerBar, out shop.stabilityBar, out shop.reloadBar);
            shop.uiRequiredPanel = Node("RequiredPanel", p);
            shop.uiRequiredStats = Label("RequiredStats", shop.uiRequiredPanel.transform);
            shop.uiBuyWithCoinsPanel = Node("BuyWithCoins", p);
            Translated(Label("PriceLabel", shop.uiBuyWithCoinsPanel.transform), "price");
            shop.uiPrice = Label("Price", shop.uiBuyWithCoinsPanel.transform);
            // The coin-price buy button lives in BuyWithCoins, while the real-money panel below is
            // a separate sibling.
            shop.botonBuy = Translated(Button("ButtonBuy", shop.uiBuyWithCoinsPanel.transform, shop.BuyItemWithVirtualCoins, ""), "buy");

            // Arrows are bought with money from the arrows category; the owned count shows there.
            shop.panelCategoryArrows = Node("CategoryArrows", p);
            var arrows = shop.panelCategoryArrows.transform;
            Button("ButtonNext", arrows, shop.SiguienteArrow, ">");
            Button("ButtonPrevious", arrows, shop.AnteriorArrow, "<");
            shop.flechasInventario = Label("InInventory", arrows);
            Translated(Label("Includes", arrows), "include_100_arrows");
            // The arrows buy button calls BuyItemWithRealMoney, unlike the coin-price buy button.
            Translated(Button("ButtonBuyArrows", arrows, shop.BuyItemWithRealMoney, ""), "buy");
            shop.uiBuyWithRealMoneyPanel = Node("BuyWithMoney", p);
            shop.uiPriceMoney = Label("PriceMoney", shop.uiBuyWithRealMoneyPanel.transform);

            shop.uiPanelCoins = Node("CategoryCoins", p);
            int n = 0;
            // n is raised before use, so the buttons are ButtonCoins1 to ButtonCoins4, each
            // labelled with its product id. Each lambda captures its own id, so ButtonCoins3 buys
            // coins_3, and IAPManager.instance is read at click time, not while building.
            foreach (var id in new[] { "coins_1", "coins_2", "coins_3", "coins_4" })
                Button("ButtonCoins" + ++n, shop.uiPanelCoins.transform, () => IAPManager.instance.BuyProductID(id), id);

            // Closing hides the 3D shop view before the panel itself.
            Button("ButtonClose", p, () => { shop.DesactivarShop3D(); panel.SetActive(false); }, "X");
            Translated(Button("ButtonShop", menu, () => panel.SetActive(true), ""), "shop");
        }

        static void BuildAbilities(GameController gc, Transform c, Transform menu)
        {
            // Shown and hidden through its CanvasGroup, not by switching the object.
            var canvas = Node<Canvas>("CanvasAbilities", c);
            gc.canvasAbilities = canvas;
            var a = Add<AbilitiesPanel>(canvas.gameObject);
            // While this CanvasGroup blocks no raycasts or is not interactable, GameHost.Click
            // refuses every button under it.
            Add<CanvasGroup>(canvas.gameObject);
            Add<DeactivateMe>(canvas.gameObject);
            var t = canvas.transform;
            Translated(Label("Title", t), "abilities");
            a.uiInfo = Label("Info", t);
            a.uiPuntosParaGastar = Label("PointsToSpend", t);
            // The up, down and value lists fill in the order of the stats below, so the up and
            // down arrays and the four value labels line up by index.
            var up = new List<Button>();
            var down = new List<Button>();
            var values = new List<Text>();
            foreach (var stat in new[] { "Agility", "Strength", "Velocity", "Focus" })
            {
                var s = Node(stat, t).transform;
                // The lower-cased name is both the translation key and the ShowInfo key: Agility
                // gives agility.
                var key = stat.ToLower();
                Translated(Label("Name", s), key);
                values.Add(Label("Value", s, "0"));
                // u and d are declared first, so each lambda passes the button made in its own
                // iteration.
                Button u = null, d = null;
                u = Button("Up", s, () => a.SubirHabilidad(u), "+");
                d = Button("Down", s, () => a.BajarHabilidad(d), "-");
                // Every Down button starts non-interactable; only Up can be clicked at first.
                d.interactable = false;
                up.Add(u); down.Add(d);
                Button("Info", s, () => a.ShowInfo(key), "?");
            }
            a.up = up.ToArray();
            a.down = down.ToArray();
            // values[0] to values[3] follow the stat order: Agility, Strength, Velocity, Focus.
            a.uiAgility = values[0]; a.uiStrength = values[1]; a.uiVelocity = values[2]; a.uiFocus = values[3];
            Translated(Button("ButtonSave", t, a.Save, ""), "save");
            Button("ButtonClose", t, a.Desactivar, "X");

            // The HUD's reminder of unspent points; a tap opens the panel.
            var aviso = Button("AvisoPuntosParaGastar", c, a.Activar, "0");
            // The reminder object is shared by the GameController and the AbilitiesPanel. It
            // starts showing 0 and sits on the menu canvas, outside the abilities canvas.
            gc.uiAvisoPuntosParaGastar = a.uiAvisoPuntosParaGastar = aviso.gameObject;
            Translated(Button("ButtonAbilities", menu, a.Activar, ""), "abilities");
        }

        static void BuildRanking(Transform c, Transform menu)
        {
            var panel = Node("RankingPanel", c, false);
            var p = panel.transform;
            Translated(Label("Title", p), "top_rank_tournament");
            var board = Node("TournamentLeaderboard", p);
            var top = Add<TournamentLeaderboard>(board);
            top.statusText = Label("Status", board.transform);
            top.entryContainer = Node("Entries", board.transform).transform;
            // The row template is built at the scene root as an Image with rankValue, nameValue
            // and scoreValue labels, then made a prefab asset.
            var entry = Node<Image>("Entry").gameObject;
            foreach (var n in new[] { "rankValue", "nameValue", "scoreValue" }) Label(n, entry.transform);
            top.entryPrefab = (RectTransform)Prefab(entry).transform;
            top.calculateOnEnable = true;
            top.globalLeaderboard = true;
            Button("ButtonShare", p, top.ShareTournamentOnFB, "Share");

            var rank = Add<CurrentRankPanel>(Node("CurrentRankPanel", p));
            Translated(Label("Title", rank.transform), "your_current_rank");
            rank.currentRankValue = Label("Value", rank.transform);

            var trophies = Add<TrohpyManager>(Node("Trophies", p));
            Translated(Label("Title", trophies.transform), "your_trophys");
            trophies.trohpy_1 = Picture("Trophy_1", trophies.transform);
            trophies.trohpy_2 = Picture("Trophy_2", trophies.transform);
            trophies.trohpy_3 = Picture("Trophy_3", trophies.transform);
            // All three trophies start grey.
            foreach (var i in new[] { trophies.trohpy_1, trophies.trohpy_2, trophies.trohpy_3 }) i.color = Color.gray;

            Button("ButtonClose", p, () => panel.SetActive(false), "X");
            Button("ButtonRanking", menu, () => panel.SetActive(true), "Ranking");
        }

        /// <summary>
        /// Friends boards and friend challenges sit on the main screen: the game's messages reach
        /// them through instances set when they first wake, so they start shown.
        /// </summary>
        static void BuildFriends(GameController gc, Transform c)
        {
            // The top five friends board sits on the main canvas, without challenge buttons and
            // with the current player listed.
            Board(gc, c, "leaderboard_top_5_friends", 5, false, "leader_title_top_5_friend");
            var mp = Node("Multiplayer", c).transform;
            Translated(Label("Title", mp), "multiplayer");
            // Closing and opening the section again refreshes its lists (their OnEnable asks the backend).
            Button("ButtonCloseMultiplayer", mp, () => mp.gameObject.SetActive(false), "X");
            Button("ButtonMultiplayer", c, () => mp.gameObject.SetActive(true), "Multiplayer");
            // The challenge board inside the multiplayer section asks for 50 results, shows
            // challenge buttons and hides the current player, both set from the one challenge
            // flag.
            Board(gc, mp, "leaderboard_challenge_friend", 50, true, "select_friend_to_challenge");

            var received = Add<MPReceivedPanel>(Node("MPReceivedPanel", mp));
            Translated(Label("Title", received.transform), "received");
            received.containerInvites = Node("Invites", received.transform).transform;
            // waitingIds starts as an empty list rather than null.
            received.waitingIds = new List<string>();
            // Invite rows carry a name, an end label, a picture, and Accept and Decline buttons
            // bound to that row's own ChallengeInviteEntry.
            var invite = Node<Image>("ChallengeInviteEntry").gameObject;
            var ie = Add<ChallengeInviteEntry>(invite);
            ie.uiInviteName = Label("Name", invite.transform);
            ie.uiInviteEnds = Label("Ends", invite.transform);
            ie.uiProfilePicture = Picture("Picture", invite.transform);
            Button("ButtonAccept", invite.transform, ie.AcceptChallenge, "Accept");
            Button("ButtonDecline", invite.transform, ie.DeclineChallenge, "Decline");
            received.invitePrefab = (RectTransform)Prefab(invite).transform;

            var finished = Add<MPFinishedPanel>(Node("MPFinishedPanel", mp));
            Translated(Label("Title", finished.transform), "finished");
            finished.containerFinished = Node("Results", finished.transform).transform;
            finished.colorWin = Color.green; finished.colorLose = Color.red; finished.colorEmpate = Color.yellow;
            var result = Node<Image>("MPResultEntry").gameObject;
            var re = Add<MPResultEntry>(result);
            re.uiNameP1 = Label("NameP1", result.transform);
            re.uiScoreP1 = Label("ScoreP1", result.transform);
            re.uiNameP2 = Label("NameP2", result.transform);
            re.uiScoreP2 = Label("ScoreP2", result.transform);
            finished.finishedPrefab = (RectTransform)Prefab(result).transform;

            // Running challenges use a row with a challenge label, a status label and a Play
            // button bound to its ChallengeRunningEntry.
            var running = Add<MultiplayerChallengesRunning>(Node("MultiplayerChallengesRunning", mp));
            running.containerRunning = Node("Running", running.transform).transform;
            var row = Node<Image>("ChallengeRunningEntry").gameObject;
            var ce = Add<ChallengeRunningEntry>(row);
            ce.challengeLabel = Label("Challenge", row.transform);
            ce.statusLabel = Label("Status", row.transform);
            Button("ButtonPlay", row.transform, ce.PlayGame, "Play");
            running.runningPrefab = (RectTransform)Prefab(row).transform;
        }

        /// <summary>
        /// name is both the object's name and leaderboard_name, and challenge sets both
        /// mostrarBotonChallenge and ocultarJugadorActual.
        /// </summary>
        static void Board(GameController gc, Transform parent, string name, int count, bool challenge, string title)
        {
            var board = Add<FriendsLeaderboard>(Node(name, parent));
            var t = board.transform;
            board.leaderboard_name = name;
            board.cantidadResultados = count;
            board.mostrarBotonChallenge = challenge;
            board.ocultarJugadorActual = challenge;
            Translated(Label("Title", t), title);
            board.statusText = Label("Status", t);
            board.entryContainer = Node("Entries", t).transform;
            // Both boards' login and invite buttons call the same GameController handlers as the
            // menu's.
            board.buttonLogin = Button("ButtonLogin", t, gc.OnButtonLoginFacebook, "Login Facebook").gameObject;
            board.buttonInvite = Button("ButtonInvite", t, gc.OnButtonFBInviteFriends, "Invite").gameObject;
            var entry = Node<Image>("FriendLeaderboardEntry").gameObject;
            var fe = Add<FriendLeaderboardEntry>(entry);
            fe.uiPos = Label("Position", entry.transform);
            fe.uiName = Label("Name", entry.transform);
            fe.uiLevel = Label("Level", entry.transform);
            fe.uiProfilePicture = Picture("Picture", entry.transform);
            // Each row has a Challenge button bound to its own FriendLeaderboardEntry and a
            // Waiting label, and both are stored on the entry.
            fe.buttonChallenge = Button("ButtonChallenge", entry.transform, fe.ChallengeFriend, "Challenge").gameObject;
            fe.buttonWaiting = Label("Waiting", entry.transform, "Waiting...").gameObject;
            // Once made a prefab asset, the row template stays out of the scene, and each board
            // gets a template of its own.
            board.entryPrefab = (RectTransform)Prefab(entry).transform;
        }
    }
}
