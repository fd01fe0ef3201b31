/*
 * A per-frame state machine that loads scenes one after another. Update calls the delegate for the
 * current state, which moves through Reset, Load, Unload, Postload, Ready and Wait. Along the way
 * it shows an optional loading screen, loads the scene asynchronously, unloads unused assets, runs
 * an optional postloader found in the new scene and hides the screen again. Wait idles until the
 * static SwitchScene records a different scene name. Awake seeds the next name from the inspector,
 * so the first cycle loads that scene without any call.
 */
using Goodies.ExtensionMethods;
using UnityEngine;

namespace Goodies.SceneSystem
{
    public class ScenesManager : MonoBehaviour
    {
        [SerializeField] private string _firstSceneToLoad;
        /// <summary>
        /// Optional; when it is null, the Reset and Ready states skip the screen and move straight
        /// on.
        /// </summary>
        [SerializeField] private GameObject _loadingScreenGo;

        /// <summary>
        /// Static so that SwitchScene can reach the manager; it is set in Awake, and the last
        /// manager to wake replaces any earlier one.
        /// </summary>
        private static ScenesManager _instanse;
        
        /// <summary>
        /// Starts at Reset, the enum's zero value, so the first Update begins loading
        /// _firstSceneToLoad.
        /// </summary>
        private SceneState _currentState;

        private string _currentSceneName;
        private string _nextSceneName;
        private string _loadingSceneName;

        private AsyncOperation _sceneLoadOperation;
        private AsyncOperation _resourceUnloadOperation;

        private IScenePostloader _postloader;

        private ILoadingScreen _loadingScreen;

        /// <summary>
        /// Indexed by (int)SceneState, so each entry must sit at its state's index.
        /// </summary>
        private StateDelegate[] _delegates;

        public string CurrentSceneName
        {
            get { return _currentSceneName; }
        }

        private void Awake()
        {
            // The manager must survive the scene loads it starts, or the machine would stop
            // mid-cycle.
            DontDestroyOnLoad(gameObject);

            _instanse = this;

            _delegates = new StateDelegate[(int) SceneState.Count];
            _delegates[(int) SceneState.Reset] = UpdateResetState;
            _delegates[(int) SceneState.Load] = UpdateLoadState;
            _delegates[(int) SceneState.Unload] = UpdateUnloadState;
            _delegates[(int) SceneState.Postload] = UpdatePostloadState;
            _delegates[(int) SceneState.Ready] = UpdateReadyState;
            _delegates[(int) SceneState.Wait] = UpdateWaitState;

            _nextSceneName = _firstSceneToLoad;

            if (_loadingScreenGo != null)
            {
                _loadingScreen = _loadingScreenGo.GetInterface<ILoadingScreen>();
            }
        }

        /// <summary>
        /// Clearing _instanse makes later SwitchScene calls do nothing.
        /// </summary>
        private void OnDestroy()
        {
            if (_delegates != null)
            {
                for (var i = 0; i < _delegates.Length; i++)
                {
                    _delegates[i] = null;
                }

                _delegates = null;
            }

            _sceneLoadOperation = null;
            _resourceUnloadOperation = null;
            _postloader = null;

            _loadingScreen = null;

            _instanse = null;
        }

        /// <summary>
        /// Runs one step of the current state per frame; a state set here takes effect on the next
        /// frame.
        /// </summary>
        private void Update()
        {
            if (_delegates[(int) _currentState] != null)
            {
                _delegates[(int) _currentState]();
            }
        }

        /// <summary>
        /// This only records the request. For example, in Wait with current scene "Menu",
        /// SwitchScene("Game") sets the next name, and the following Update moves to Reset. A
        /// request made during a load overwrites the pending name, and Wait then starts another
        /// cycle for it.
        /// </summary>
        public static void SwitchScene(string sceneName)
        {
            if (_instanse != null && _instanse._currentSceneName != sceneName)
            {
                _instanse._nextSceneName = sceneName;
            }
        }

        /// <summary>
        /// Writes through the static instance, so once it has been cleared the state no longer
        /// changes.
        /// </summary>
        private void ChangeState(SceneState state)
        {
            if (_instanse != null)
            {
                _instanse._currentState = state;
            }
        }

        /// <summary>
        /// Without a screen, this state collects garbage and moves on in the same frame. With a
        /// screen, it starts Show once; the IsShowing check stops later frames from adding the
        /// listener again while the state waits for the callback.
        /// </summary>
        private void UpdateResetState()
        {
            if (_loadingScreen == null)
            {
                System.GC.Collect();
                
                ChangeState(SceneState.Load);
            }
            else if (!_loadingScreen.IsShowing)
            {
                _loadingScreen.ShowCompleted.AddListener(OnLoadingScreenShowCompelted);
                _loadingScreen.Show();
            }
        }

        private void OnLoadingScreenShowCompelted()
        {
            // Removed so that the next cycle's AddListener does not leave two listeners that would
            // each change state.
            _loadingScreen.ShowCompleted.RemoveListener(OnLoadingScreenShowCompelted);
            System.GC.Collect();
            
            ChangeState(SceneState.Load);
        }

        private void UpdateLoadState()
        {
            if (_sceneLoadOperation == null)
            {
                // The operation is kept so later frames can poll isDone instead of starting a
                // second load. The name is kept too, since SwitchScene may change the next one
                // meanwhile.
                _loadingSceneName = _nextSceneName;
                _sceneLoadOperation = Application.LoadLevelAsync(_loadingSceneName);
            }
            else if (_sceneLoadOperation.isDone)
            {
                // Cleared so the next Load state starts a new operation instead of finding this
                // finished one.
                _sceneLoadOperation = null;
                ChangeState(SceneState.Unload);
            }
            else
            {
                
            }
        }

        private void UpdateUnloadState()
        {
            if (_resourceUnloadOperation == null)
            {
                // Started only after the new scene has loaded, and polled every frame like the
                // scene load.
                _resourceUnloadOperation = Resources.UnloadUnusedAssets();
            }
            else if (_resourceUnloadOperation.isDone)
            {
                _resourceUnloadOperation = null;
                ChangeState(SceneState.Postload);
            }
            else
            {
                
            }
        }

        private void UpdatePostloadState()
        {
            // The loaded scene counts as current from here on, so a SwitchScene call to it is ignored.
            _currentSceneName = _loadingSceneName;

            if (_postloader == null)
            {
                // Searches the newly loaded scene for the first active MonoBehaviour that
                // implements IScenePostloader; when there is none, the state goes straight to
                // Ready.
                _postloader = this.FindObjectOfInterface<IScenePostloader>();

                if (_postloader != null)
                {
                    _postloader.StartPostload();
                }
                else
                {
                    ChangeState(SceneState.Ready);
                }
            }
            else if (_postloader.IsDone)
            {
                // Cleared so the next cycle searches the scene it loads instead of reusing this
                // postloader.
                _postloader = null;
                ChangeState(SceneState.Ready);
            }
            else
            {
                
            }
        }

        /// <summary>
        /// Mirrors the Reset state with Hide: the IsHiding check keeps the listener from being
        /// added on every frame while the hide runs.
        /// </summary>
        private void UpdateReadyState()
        {
            if (_loadingScreen == null)
            {
                System.GC.Collect();
                
                ChangeState(SceneState.Wait);
            }
            else if (!_loadingScreen.IsHiding)
            {
                _loadingScreen.HideCompleted.AddListener(OnLoadingScreenHideCompleted);
                _loadingScreen.Hide();
            }
        }

        private void OnLoadingScreenHideCompleted()
        {
            _loadingScreen.HideCompleted.RemoveListener(OnLoadingScreenHideCompleted);
            System.GC.Collect();
            
            ChangeState(SceneState.Wait);
        }

        private void UpdateWaitState()
        {
            // The names differ only after a SwitchScene call for another scene, or when a request
            // arrived during the last load.
            if (_currentSceneName != _nextSceneName)
            {
                ChangeState(SceneState.Reset);
            }
        }

        /// <summary>
        /// Count must stay last because it sizes _delegates, and Reset must stay first because it
        /// is the starting state.
        /// </summary>
        private enum SceneState
        {
            Reset,
            Load,
            Unload,
            Postload,
            Ready,
            Wait,
            Count
        }

        private delegate void StateDelegate();
    }
}
