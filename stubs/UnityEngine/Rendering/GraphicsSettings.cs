// Stand-in for UnityEngine.Rendering (plain, for running the game without Unity): the game only names this namespace; nothing in it is called.
namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
    }
}
