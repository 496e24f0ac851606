/*
 * Runs the match flow as a networked state machine. It starts in Searching, which shows a text
 * object. Once networking is up, the server spawns a player. The server then counts deaths and
 * switches to Loose. Loose and Win both run FinishedGame on the machine as a coroutine and then
 * load an end scene over the network. Escape toggles a global pause on every instance.
 */
using Ennemis.States.Pawns;
using States;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameState
{
    public abstract class GameBaseState : IBaseState
    {
        public abstract void Enter();
        public abstract void Perform();

        public GameStateMachine GameStateMachine { get; set; }

        public virtual void Exit()
        {
        }
    }

    public class GameStateMachine : BaseStateMachine<GameBaseState>
    {
        /// <summary>
        /// Serialized, so the inspector can override these defaults for the pose of the
        /// server-spawned player.
        /// </summary>
        [SerializeField] private Vector3 spawnPosition = new(28.92548f, 1.25f, 151.1762f);
        [SerializeField] private Quaternion spawnRotation = Quaternion.Euler(0, 90, 0);

        private Searching searchingState;
        [SerializeField] private GameObject searchingTextObject;
        [SerializeField] private GameObject pauseTextObject;
        private PauseController pauseController;
        [SerializeField] private GameObject playerPrefab;
        private NetworkObject _networkObject;
        private int _deadPlayers = 0;

        private static bool _created;

        private void Awake()
        {
            // The static flag lets only the first instance call DontDestroyOnLoad; later instances
            // stay bound to their scene.
            if (_created) return;
            DontDestroyOnLoad(gameObject);
            _created = true;
        }

        protected override void Start()
        {
            // The spawn waits in a coroutine because networking may not have started yet;
            // base.Start runs immediately, without waiting for it.
            StartCoroutine(StartAfterNetworkManagerInit());
            base.Start();
        }

        private System.Collections.IEnumerator StartAfterNetworkManagerInit()
        {
            yield return new WaitUntil(() =>
            {
                var m = NetworkManager.Singleton;
                // This is polled every frame until the local peer runs as client or host; a server
                // that is neither never passes it.
                return m.IsClient || m.IsHost;
            });
            // Only the server may spawn; each server instance spawns one player at the same point and
            // facing.
            if (!NetworkManager.Singleton.IsServer) yield break;
            var go = Instantiate(playerPrefab, spawnPosition, spawnRotation);
            var netObj = go.GetComponent<NetworkObject>();
            netObj.Spawn();
        }

        protected override void Initialize()
        {
            // The states are built here from the serialized text prefabs, and the machine begins
            // in Searching.
            _networkObject = GetComponent<NetworkObject>();
            searchingState = new(searchingTextObject);
            pauseController = new(pauseTextObject);

            ChangeState(searchingState);
        }

        public void NotifyDeadPlayer()
        {
            _deadPlayers++;
        }

        protected override void Update()
        {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape)) pauseController.Toggle();
            if (!IsServer) return;
            // For example, with 2 connected clients the second death gives 2 >= 2 and switches to
            // Loose. The > 0 guard stops a loss when no client is connected, and the Loose check
            // stops the state from being re-created every frame.
            if (_deadPlayers >= _networkObject.NetworkManager.ConnectedClients.Count && ActiveState is not Loose
                && _deadPlayers > 0)
            {
                ChangeState(new Loose());
            }
        }

        /// <summary>
        /// Frees the cursor, then optionally waits two seconds of scaled time, which stalls while
        /// paused because timeScale is 0. It then despawns each Player-tagged object through its
        /// NetworkObject.
        /// </summary>
        public System.Collections.IEnumerator FinishedGame(bool waitSomeSecs = true)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            if (waitSomeSecs) yield return new WaitForSeconds(2f);
            var players = GameObject.FindGameObjectsWithTag("Player");
            foreach (var obj in players)
            {
                obj.GetComponent<NetworkObject>().Despawn();
            }
        }

        protected override void FillActiveState()
        {
            ActiveState.GameStateMachine = this;
        }
    }

    public class Loose : GameBaseState
    {
        public override void Enter()
        {
            GameStateMachine.StartCoroutine(LoadGameOverScene());
        }

        private System.Collections.IEnumerator LoadGameOverScene()
        {
            // Yielding the nested enumerator waits until the players are despawned; Single mode
            // then replaces every loaded scene with GameOver.
            yield return GameStateMachine.FinishedGame();
            GameStateMachine.NetworkManager.SceneManager.LoadScene("GameOver", LoadSceneMode.Single);
        }

        public override void Perform()
        {
        }
    }

    /// <summary>
    /// The flag keeps Pause and Unpause alternating, so each Unpause destroys the text copy made by
    /// the matching Pause.
    /// </summary>
    public class PauseController
    {
        private bool pausing;
        private readonly GameObject pauseText;
        private GameObject spawnedPauseText;

        public PauseController(GameObject pauseText)
        {
            this.pauseText = pauseText;
        }

        public void Pause()
        {
            Time.timeScale = 0;
            pausing = true;
            spawnedPauseText = Object.Instantiate(pauseText);
        }

        public void Unpause()
        {
            Time.timeScale = 1;
            pausing = false;
            Object.Destroy(spawnedPauseText);
        }

        public void Toggle()
        {
            if (pausing) Unpause();
            else Pause();
        }
    }

    public class Searching : GameBaseState
    {
        private readonly GameObject searchingText;
        private GameObject spawnedSearchingText;

        public Searching(GameObject searchingText)
        {
            this.searchingText = searchingText;
        }

        public override void Enter()
        {
            spawnedSearchingText = Object.Instantiate(searchingText);
        }

        public override void Perform()
        {
        }

        public override void Exit()
        {
            Object.Destroy(spawnedSearchingText);
        }
    }

    public class Wave : GameBaseState
    {
        private static uint _globalIndex;
        private uint index;

        public Wave()
        {
            // The prefix increment on a static counter gives the first Wave index 1 and the next
            // one 2, counted across all instances.
            index = ++_globalIndex;
        }

        public override void Enter()
        {
        }

        public override void Perform()
        {
        }
    }

    public class Win : GameBaseState
    {
        public override void Enter()
        {
            GameStateMachine.StartCoroutine(LoadWinBossScene());
        }

        public override void Perform()
        {
        }

        private System.Collections.IEnumerator LoadWinBossScene()
        {
            // Passing false skips the two-second delay, so players are despawned at once before
            // WinBoss loads.
            yield return GameStateMachine.FinishedGame(false);
            GameStateMachine.NetworkManager.SceneManager.LoadScene("WinBoss", LoadSceneMode.Single);
        }
    }
}
