// The scene list of the player (IntroScene first); each scene's objects come from its builder.
// Each group of scenes registers its builders in its own file.
namespace Host
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            UnityEngine.Engine.RegisterScene("IntroScene", IntroScene);
            UnityEngine.Engine.RegisterScene("LoadingScene", LoadingScene);
            UnityEngine.Engine.RegisterScene("MainScene", MainScene);
            RegisterStory();
            RegisterWorld();
            RegisterBattle();
            RegisterEndless();
        }

        /// <summary>OpeingMagicCube, EndingMagicCube, CreditScene.</summary>
        static partial void RegisterStory();
        /// <summary>WorldScene.</summary>
        static partial void RegisterWorld();
        /// <summary>InGameScene.</summary>
        static partial void RegisterBattle();
        /// <summary>EndlessChoiceScene, EndlessScene.</summary>
        static partial void RegisterEndless();
    }
}
