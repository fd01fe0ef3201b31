using UnityEngine.Events;

namespace Goodies.SceneSystem
{
    /// <summary>
    /// Screen that ScenesManager shows before a scene loads and hides once it is ready; each
    /// Completed event fires when its transition has finished.
    /// </summary>
    public interface ILoadingScreen
    {
        bool IsShowing { get; }
        bool IsHiding { get; }

        UnityEvent ShowCompleted { get; }
        UnityEvent HideCompleted { get; }

        void Show();
        void Hide();
    }
}
