// MainScene: the main menu's backdrop and the endless chase.
namespace Host
{
    static class MainScene
    {
        public static void Build()
        {
            Chase.Build(Chase.Camera());
        }
    }
}
