namespace Goodies.SceneSystem
{
    /// <summary>
    /// Work a loaded scene does before it counts as ready; ScenesManager polls IsDone every frame.
    /// </summary>
    public interface IScenePostloader
    {
        void StartPostload();
        bool IsDone { get; }
    }
}
