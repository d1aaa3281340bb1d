// Stand-in for the game's scene and prefab assets: registers every scene builder and prefab with
// the engine stand-in.
namespace Player
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            MenuScene.Register();
            FightScenes.Register();
        }
    }
}
