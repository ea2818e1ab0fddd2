// The scene list of the player (IntroScene first); each scene's objects come from its builder.
namespace Host
{
    public static partial class Scenes
    {
        public static readonly string[] Names =
        {
            "IntroScene", "LoadingScene", "MainScene", "OpeingMagicCube", "WorldScene", "InGameScene",
            "EndingMagicCube", "CreditScene", "EndlessChoiceScene", "EndlessScene",
        };

        public static void RegisterAll()
        {
            UnityEngine.Engine.RegisterScene("IntroScene", IntroScene);
            UnityEngine.Engine.RegisterScene("LoadingScene", LoadingScene);
            RegisterMore();
        }

        /// <summary>The other scenes' builders register here as they are written.</summary>
        static partial void RegisterMore();
    }
}
