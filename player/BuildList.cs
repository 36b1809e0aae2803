// The build list: scene names in build order, each with the builder that makes its objects, and
// the resources that Resources.Load finds.
using UnityEngine;

namespace Player
{
    public static class BuildList
    {
        /// <summary>
        /// Adds the scenes one by one, and BuildList's header takes this call order as the build
        /// order, so Init here is build index 0, the scene Program starts. A scene is loaded by the
        /// string given here, so the colouring scene answers only to "Gameplay".
        /// </summary>
        public static void Register()
        {
            Engine.AddScene("Init", MenuScenes.Init);
            Engine.AddScene("Intro", MenuScenes.Intro);
            Engine.AddScene("Splash", MenuScenes.Splash);
            Engine.AddScene("MainScene", MenuScenes.MainMenu);
            Engine.AddScene("LoadingScene", MenuScenes.Loading);
            Engine.AddScene("ChooseBaby", MenuScenes.ChooseBaby);
            Engine.AddScene("Gameplay_Bathroom", BathroomScene.Build);
            Engine.AddScene("Gameplay_Sleep", SleepScene.Build);
            Engine.AddScene("Gameplay_Lunch", LunchScene.Build);
            Engine.AddScene("Gameplay_Playroom", PlayroomScene.Build);
            Engine.AddScene("Gameplay_Playground", PlaygroundScene.Build);
            Engine.AddScene("Gameplay_Birthday", BirthdayScene.Build);
            Engine.AddScene("Gameplay_Learn", LearnScene.Build);
            Engine.AddScene("Gameplay", ColoringScene.Build);
            // After the scenes come the resource registrations: Characters adds the baby prefabs,
            // and each scene's Register adds what that scene loads. Only these four classes add
            // resources; PlayroomScene, PlaygroundScene, BirthdayScene and LearnScene add none.
            Characters.Register();
            BathroomScene.Register();
            SleepScene.Register();
            LunchScene.Register();
            ColoringScene.Register();
        }
    }
}
