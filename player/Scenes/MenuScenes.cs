// The start and menu scenes: Init, Intro, Splash, MainScene, LoadingScene and ChooseBaby.
using UnityEngine;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Builds the start and menu scenes, one static method per scene. Init creates the objects of
    /// build index 0, including a SoundManager with one AudioSource child per AudioName and a
    /// GameController with its message texts. MainMenu uses MenuCanvas with the battle pop-up and
    /// adds one button per Activities entry plus the top-row buttons. ChooseBaby reuses MenuCanvas
    /// and adds one button per baby.
    /// </summary>
    public static class MenuScenes
    {
        /// <summary>Build index 0: the Splash script and the objects that live for the whole run.</summary>
        public static void Init()
        {
            Obj("Splash").Add<Splash>();
            Obj("GlobalVariables").Add<GlobalVariables>();
            var sound = Obj("SoundManager");
            sound.Add<SoundManager>();
            foreach (AudioName name in System.Enum.GetValues(typeof(AudioName)))
            {
                // Only GameplayMusic and GameplayDisco loop and get 60-second clips; every other
                // sound gets a 1-second clip.
                bool music = name == AudioName.GameplayMusic || name == AudioName.GameplayDisco;
                Obj(name.ToString(), sound.transform).Add<AudioSource>(a =>
                {
                    a.loop = music;
                    a.clip = new AudioClip { name = name.ToString(), length = music ? 60f : 1f };
                });
            }
            Obj("AndroidInterface").Add<AndroidInterface>();
            // Message texts are kept in XML under the element names as they stand.
            Obj("GameController").Add<GameController>(g => g.messages = new TextAsset(
                "<xml><inappunavailable>In app purchase not available.</inappunavailable><videounavaiable>Video not available.</videounavaiable></xml>"));
        }

        public static void Intro() => Obj("IntroLoading").Add<IntroLoading>();

        public static void Splash() => Obj("SplashScene").Add<SplashScene>();

        public static void Loading() => Obj("LoadingScene").Add<LoadingScene>();

        /// <summary>
        /// Eight scene names; an entry's index sets its button's position in MainMenu.
        /// </summary>
        public static readonly string[] Activities =
        {
            "Gameplay_Bathroom", "Gameplay_Sleep", "Gameplay_Lunch", "Gameplay_Playroom",
            "Gameplay_Playground", "Gameplay_Birthday", "Gameplay_Learn", "Gameplay",
        };

        /// <summary>The main menu: a button per activity, the rate, contact-us, sound, info,
        /// privacy and more-games buttons, and the menu canvas's pop-ups.</summary>
        public static void MainMenu()
        {
            Camera();
            var menu = Common.MenuCanvas(battle: true);
            var canvas = menu.transform;
            var activities = Ui("ActivitiesHolder", canvas, 0, 0, 1600, 600).transform;
            // Buttons sit at x = -700 + 200·i, running from -700 to 700. Gameplay_ is removed
            // before Gameplay, so Gameplay_Learn becomes ButtonLearn while plain Gameplay becomes
            // ButtonColoring.
            for (int i = 0; i < Activities.Length; i++)
                Ui("Button" + Activities[i].Replace("Gameplay_", "").Replace("Gameplay", "Coloring"), activities, -700 + 200 * i, 0, 180, 180)
                    .Button((menu, "ButtonClickSound", null), (menu, "LoadAdequateScene", Activities[i]));

            var buttons = canvas.Find("UIButtonsHolder");
            // The store address is built from Application.identifier when the menu is built.
            Ui("RateButton", buttons, 800, 450).Button((menu, "ButtonClickSound", null),
                (menu, "OpenURL", "market://details?id=" + Application.identifier));
            var contactUs = Ui("ContactUsButton", buttons, 600, 450);
            contactUs.Button((menu, "ButtonClickSound", null), (menu, "OpenURL", "mailto:support@example.com"));
            menu.contactUs = contactUs;

            var sound = Ui("SoundButton", buttons, -800, 450);
            var settings = sound.Add<SoundSettings>();
            // The SoundOff mark starts hidden, and the button toggles through SoundSettings
            // without a click sound.
            settings.soundOnOff = Ui("SoundOff", sound.transform, 0, 0, 100, 100, active: false);
            settings.soundOnOff.Image("SoundOffMark");
            sound.Button((settings, "SoundOnOff", null));

            // Calls run in order: the click sound, then the message pop-up's title, then its text.
            Ui("InfoButton", buttons, -600, 450).Button((menu, "ButtonClickSound", null),
                (menu, "ShowPopUpMessageTitleText", "Info"),
                (menu, "ShowPopUpMessageCustomMessageText", "Take care of the baby in every room."));
            Ui("PrivacyButton", buttons, -400, 450).Button((menu, "ButtonClickSound", null),
                (menu, "ShowPopUpDialogTitleText", "Privacy Policy"),
                (menu, "ShowPopUpDialogCustomMessageText", "Do you want to read the privacy policy?"));
            // The Inspector's scene name was left empty.
            Ui("ButtonMoreGames", buttons, -200, 450).Button((menu, "ButtonClickSound", null), (menu, "LoadScene", ""));
        }

        /// <summary>The baby choice: BabyBoy and BabyGirl call MenuManager.ChooseBaby.</summary>
        public static void ChooseBaby()
        {
            Camera();
            var menu = Common.MenuCanvas();
            // Each button passes its own name to ChooseBaby; BabyBoy sits at x -300 and BabyGirl
            // at x 300.
            foreach (var (baby, x) in new[] { ("BabyBoy", -300f), ("BabyGirl", 300f) })
                Ui(baby, menu.transform, x, 0, 400, 600).Button((menu, "ButtonClickSound", null), (menu, "ChooseBaby", baby));
        }
    }
}
