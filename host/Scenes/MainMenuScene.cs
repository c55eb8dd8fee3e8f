using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The main menu. Everything sits under the persistent GameController object, as the game keeps
    /// it across scenes: the menu canvas, the modal panel, the message box, audio, language, the
    /// Facebook, purchase and level-loading helpers. On a return to the menu the builder makes a
    /// fresh copy, whose GameController destroys it in Awake, leaving the first one.
    /// </summary>
    public static partial class MainMenuScene
    {
        public static void Build()
        {
            var root = Node("GameController");
            var gc = Add<GameController>(root);
            Add<AudioSource>(root);
            var rt = root.transform;

            // Language first: the other scripts translate in their Awake/OnEnable.
            var lang = Node<LanguageSystem>("LanguageSystem", rt);
            lang.gameTextList = new TranslateText[0];
            var audio = Node<AudioManager>("AudioManager", rt);
            Add<AudioSource>(audio.gameObject);
            foreach (var f in typeof(AudioManager).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Clip(f.Name));

            var cam = Node<Camera>("CanvasCamera", rt);
            Add<AudioListener>(cam.gameObject);
            gc.canvasCamera = cam;

            Node<FacebookManager>("FacebookManager", rt);
            Node<IAPManager>("IAPManager", rt);
            var loader = Node<LoadLevels>("LoadLevels", rt);

            // The modal window (ModalPanel) on its own canvas.
            var modalCanvas = Node<Canvas>("CanvasModal", rt);
            gc.canvasModal = modalCanvas;
            var modal = Add<ModalPanel>(modalCanvas.gameObject);
            var modalObject = Node("ModalPanel", modalCanvas.transform, false);
            modal.modalPanelObject = modalObject;
            modal.title = Label("Title", modalObject.transform);
            modal.question = Label("Question", modalObject.transform);
            modal.iconImage = Picture("Icon", modalObject.transform);
            modal.yesButton = Button("ButtonYes", modalObject.transform, null);
            modal.yesText = Label("Text", modal.yesButton.transform, "Yes");
            modal.noButton = Button("ButtonNo", modalObject.transform, null);
            modal.noText = Label("Text", modal.noButton.transform, "No");

            // The message box: its animation calls Finish when a message has been shown.
            var messageCanvas = Node<Canvas>("CanvasMessageSystem", rt);
            gc.canvasMessageSystem = messageCanvas;
            var messages = Node<MessagesManager>("MessagesManager", messageCanvas.transform);
            messages.animator = Add<Animator>(messages.gameObject);
            messages.animator.AddEventStandIn("ShowMessage", 3f, "Finish");
            messages.uiIcon = Picture("Icon", messages.transform);
            messages.uiMessage = Label("Message", messages.transform);

            // The menu canvas.
            var canvas = Node<Canvas>("Canvas", rt);
            var c = canvas.transform;
            gc.canvas = canvas.gameObject;
            lang.canvas = canvas.gameObject;

            var hud = Node("HUD", c).transform;
            gc.uiPlayerName = Label("PlayerName", hud);
            gc.uiPlayerLevel = Label("PlayerLevel", hud);
            gc.uiPlayerCoins = Label("PlayerCoins", hud);
            gc.uiVersion = Label("Version", hud);
            gc.uiProfilePic = Picture("ProfilePicture", hud);
            gc.profilePicDefault = Blank("profile_default");
            gc.questionIcon = Blank("question");
            gc.sonidoCoinAdd = Clip("coin_add");
            gc.uiContenedorBar = (RectTransform)Node("ExpBar", hud).transform;
            gc.uiContenedorBar.sizeDelta = new Vector2(200, 20);
            gc.uiBar = (RectTransform)Picture("Bar", gc.uiContenedorBar).transform;
            gc.uiBar.sizeDelta = new Vector2(0, 20);

            // Flags: the current language's shows; a click opens the choice, a second picks.
            var flags = Node("Languages", c).transform;
            lang.spa = Button("spa", flags, () => lang.OpenOrChangeLang("esp"), "ES").gameObject;
            lang.eng = Button("eng", flags, () => lang.OpenOrChangeLang("eng"), "EN").gameObject;
            lang.por = Button("por", flags, () => lang.OpenOrChangeLang("por"), "PT").gameObject;

            var menu = Node("Menu", c).transform;
            Translated(Label("Welcome", menu), "welcome");
            gc.buttonLoginFacebook = Button("ButtonLoginFacebook", menu, gc.OnButtonLoginFacebook, "Login Facebook").gameObject;
            gc.buttonLoginDevice = Button("ButtonLoginDevice", menu, gc.OnButtonLoginWithDeviceId, "Login").gameObject;
            gc.buttonInviteFBFriends = Button("ButtonInviteFBFriends", menu, gc.OnButtonFBInviteFriends, "Invite").gameObject;
            gc.buttonLogout = Button("ButtonLogout", menu, gc.OnButtonLogout, "Logout", active: false).gameObject;

            // Reward offers on the main screen.
            var invite = Node("PanelRewardInviteFacebookZeroWind", c);
            gc.panelRewardInviteFacebookZeroWind = invite;
            Translated(Label("Title", invite.transform), "awsome_limited_reward");
            Translated(Label("Text", invite.transform), "invite_friends_reward");
            Button("ButtonInviteReward", invite.transform, gc.OnButtonFBInviteFriends, "Invite");
            var viewAd = Node("PanelRewardViewAdForArrows", c);
            gc.panelRewardViewAdForArrows = viewAd;
            Translated(Label("Text", viewAd.transform), "watch_ad_reward_arrows");
            Button("ButtonViewAd", viewAd.transform, gc.OnButtonViewAdForArrows, "View ad");

            // Practice: each button loads its scene.
            var practice = Node("PracticePanel", c, false).transform;
            Translated(Label("Title", practice), "select_practice");
            gc.contenedorPracticas = Node("Practicas", practice).transform;
            Translated(Button("practice_01", gc.contenedorPracticas, () => loader.LoadLevel("practice_01"), ""), "indoor_practice");
            Translated(Button("practice_02", gc.contenedorPracticas, () => loader.LoadLevel("practice_02"), ""), "outdoor_practice");
            Button("ButtonClose", practice, () => practice.gameObject.SetActive(false), "X");
            Translated(Button("ButtonPractice", menu, () => practice.gameObject.SetActive(true), ""), "practice");

            gc.loadingPanel = Node("LoadingPanel", c, false);
            Label("Text", gc.loadingPanel.transform, "Loading...");

            BuildPanels(root, gc, canvas, menu, loader);
        }

        /// <summary>A TranslateText with that key on the object (a label, or a button whose label it writes).</summary>
        static T Translated<T>(T ui, string id) where T : Component
        {
            Add<TranslateText>(ui.gameObject).string_id = id;
            return ui;
        }
    }
}
