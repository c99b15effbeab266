/*
 * The store platforms a build can name in BuildData's platform field.
 */
namespace Rendania.Model.Configs
{
    public enum BuildPlatform
    {
        Steam,
        Epic,
        GOG,
        Microsoft
    }
}
