/*
 * Boots the game once and survives scene loads. Start creates SystemConfig, spawns the UI manager,
 * scene manager, UI canvas and event system prefabs under fixed names, takes their components,
 * checks them and starts the menu. It then loads the levels config and opens a map location. The
 * location is an index from 1 to 8 that maps to a scene name: the first location on a first run,
 * otherwise derived from the saved level. ChangeLocation and LoadLocation later switch between
 * these scenes, hiding all pop-ups first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MagicAcademy.Assets.Content.Scripts.System
{
	public class ApplicationContainer : Singleton<ApplicationContainer> 
	{
		#region Fields
		/// <summary>
		/// These names are the keys in _addedPrefabs and also the names given to the spawned
		/// objects.
		/// </summary>
		private const string UI_MANAGER_NAME = "UIManager";
		private const string SCENE_MANAGER_NAME = "SceneManager";
		private const string UI_CANVAS_NAME = "SceneUICanvas";
		private const string EVENT_SYSTEM_NAME = "EventSystem";
		/// <summary>
		/// Ресет всех данных
		/// </summary>
		public bool restorAllData;
		public bool loadCurrentLevel;
		/// <summary>
		/// Только для теста.
		/// </summary>
		public bool clearCrystal;
		/// <summary>
		/// Сброс системы глобальный (по ресету информации в системных файлах)
		/// </summary>
		public bool clearLive;
		/// <summary>
		/// Сброс маны
		/// </summary>
		public bool clearMana;

		public GameObject uiManagerPrefab;
	    public GameObject sceneManagerPrefab;
		public GameObject uiPrefab;
		public GameObject eventSystemPrefab;

		private UIManager _uiManager;
		private SceneManager _sceneManager;
		private MenuUIController _menuUIController;
		private SystemConfig _systemConfig;
		private UIController _uiController;
		/// <summary>
		/// Текущий игровой уровень
		/// </summary>
		private int _currentLocation;
		private DecorativeTimer _dTimer;
		private FileManager _fileManager;

		/// <summary>
		/// Filled by InstatiatePrefabs, and each name can be added only once.
		/// </summary>
		private Dictionary<string, GameObject> _addedPrefabs = new Dictionary<string, GameObject>();
		#endregion Fields
		#region Property

		public UIManager UiManager
		{
			set
			{
				_uiManager = value;
			}
			get
			{
				return _uiManager;
			}
		}

		public SceneManager SceneManager
		{
			set
			{
				_sceneManager = value;
			}
			get
			{
				return _sceneManager;
			}
		}

		public MenuUIController MenuUIController
		{
			set
			{
				_menuUIController = value;
			}
			get
			{
				return _menuUIController;
			}
		}

		public SystemConfig SystemConfig
		{
			set
			{
				_systemConfig = value;
			}
			get
			{
				return _systemConfig;
			}
		}

		public UIController UIController
		{
			set
			{
				_uiController = value;
			}
			get
			{
				return _uiController;
			}
		}

		public int CurrentLocation
		{
			set
			{
				_currentLocation = value;
			}
			get
			{
				return _currentLocation;
			}
		}

		public DecorativeTimer DTimer
		{
			set
			{
				_dTimer = value;
			}
			get
			{
				return _dTimer;
			}
		}

		public FileManager FileManager
		{
			set
			{
				_fileManager = value;
			}
			get
			{
				return _fileManager;
			}
		}
		#endregion Property

		#region Singleton
		//---------------------------------------------------------------------
		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake()
		{
			// Keeps the container, and the references it holds, through every scene load.
			DontDestroyOnLoad(gameObject);
		}
		#endregion Singleton
		#region Start
		//---------------------------------------------------------------------
		private void Start()
	    {	
			#warning 10|104 = Version; 037 = revision
			Debug.Log ("VERSION: " + "ARMv7 | " + "10104037 | " + "ATC");

			InitStructure ();
	    }

		/// <summary>
		/// The order matters. Each component is fetched right after its prefab spawns,
		/// CheckInstanceObjects needs all of them before the menu starts, and the scene load comes
		/// last, after the levels config is read. A missing prefab only logs an error, and the
		/// later check then fails.
		/// </summary>
		private void InitStructure()
		{
			#region SystemConfig
			GameObject systemConfigObject = new GameObject("SystemConfig");
			_systemConfig = systemConfigObject.AddComponent<SystemConfig> ();
			#endregion SystemConfig
			#region UIManager
			if (uiManagerPrefab == null)
			{
				Debug.LogError(string.Format("[{0}][InitStructure]uiManagerPrefab == null", GetType().Name));
			}
			else
			{
				InstatiatePrefabs (uiManagerPrefab, UI_MANAGER_NAME);
				_uiManager = _addedPrefabs[UI_MANAGER_NAME].GetComponent<UIManager>();
				_dTimer = _addedPrefabs[UI_MANAGER_NAME].GetComponent<DecorativeTimer>();
			}
			#endregion UIManager
			#region SceneManager
			if (sceneManagerPrefab == null)
			{
				Debug.LogError(string.Format("[{0}][InitStructure]sceneManagerPrefab == null", GetType().Name));
			}
			else
			{
				InstatiatePrefabs (sceneManagerPrefab, SCENE_MANAGER_NAME);

				_sceneManager = _addedPrefabs[SCENE_MANAGER_NAME].GetComponent<SceneManager>();
				_menuUIController = _addedPrefabs[SCENE_MANAGER_NAME].GetComponent<MenuUIController>();
			}
			#endregion SceneManager
			#region UIController
			if (uiPrefab == null)
			{
				Debug.LogError(string.Format("[{0}][InitStructure]uiPrefab == null", GetType().Name));
			}
			else
			{
				InstatiatePrefabs (uiPrefab, UI_CANVAS_NAME);
				// Of the spawned objects, this method marks only the canvas and the event system
				// to survive scene loads.
				DontDestroyOnLoad (_addedPrefabs [UI_CANVAS_NAME]);
				_uiController = _addedPrefabs[UI_CANVAS_NAME].GetComponent<UIController>();
				_uiController.HideAllPopUp();

				// The event system is created only when uiPrefab is set.
				InstatiatePrefabs (eventSystemPrefab, EVENT_SYSTEM_NAME);
				DontDestroyOnLoad (_addedPrefabs[EVENT_SYSTEM_NAME]);
			}
			#endregion UIController

			// InitStart runs only when all five components were found; otherwise the errors are
			// logged and the menu is not started.
			if (CheckInstanceObjects()) 
			{
				_menuUIController.InitStart ();
			}

			#region FileManager
			// The levels config is loaded before LoadLevel picks a scene.
			GameObject fileManagerObject = new GameObject ();
			_fileManager = fileManagerObject.AddComponent<FileManager> ();
			_fileManager.LoadLevelsConfig ();
			#endregion FileManager


			LoadLevel ();
		}

		private void LoadLevel ()
		{
			// On a first run, with level 0 not yet passed, this marks it passed, sets location 1
			// and opens the first location. Later runs derive the location from the saved level.
			if (!PlayerInfoIO.IsLevelPassed(0))
			{
				_currentLocation = 1;
				PlayerInfoIO.SetPassedLevel(0, 1);
				_sceneManager.LoadScene("Location_Academy");
			}
			else
			{
				_currentLocation = GetIndexOfLoadedLevel();
				_sceneManager.LoadScene(GetNameOfLoadedLevel(_currentLocation));
			}
		}

		/// <summary>
		/// Gets the index of level loaded.
		/// </summary>
		/// <returns>The index of level loaded.</returns>
		public int GetIndexOfLoadedLevel()
		{
			// Traced values: level 0 gives 0, then 1; level 19 gives 0, then 1; level 20 gives 1,
			// then 2; level 45 gives 2, then 3.
			int levelId = PlayerInfoIO.level / 20;

			if (PlayerInfoIO.level - levelId >= 0)
				levelId++;

			return levelId;
		}

		/// <summary>
		/// Gets the index of level icon.
		/// </summary>
		/// <returns>The index of level icon.</returns>
		public int GetIndexOfLevelIcon()
		{
			// The location of GameInfoKeeper.LevelId, from 1: levels 1 to 20 give 1, 21 to 40 give 2.
			int levelId = GameInfoKeeper.LevelId / 20;
			
			if (GameInfoKeeper.LevelId - levelId * 20 > 0)
				levelId++;
			
			return levelId;
		}

		private string GetNameOfLoadedLevel(int index)
		{
			// Maps indexes 1 to 8 to location scenes; any other index returns an empty name.
			string name = string.Empty;
			switch (index)
			{
			case 1:
				name = "Location_Academy";
				break;
			case 2:
				name = "Location_Ship";
				break;
			case 3:
				name = "Location_Trash";
				break;
			case 4:
				name = "Location_Winter";
				break;
			case 5:
				name = "Location_Mars";
				break;
			case 6:
				name = "Location_Underground";
				break;
			case 7:
				name = "Location_Fish";
				break;
			case 8:
				name = "Location_Bridge";
				break;
			}

			return name;
		}
		#endregion Start

		private void InstatiatePrefabs(GameObject prefab, string prefabName)
		{
			// Dictionary.Add throws if the name is already present, so each name can be spawned
			// only once per container.
			_addedPrefabs.Add (prefabName, Instantiate (prefab));
			_addedPrefabs [prefabName].name = prefabName;
		}

		/// <summary>
		/// Checks the instance objects.
		/// </summary>
		/// <returns>The instance objects.</returns>
		private bool CheckInstanceObjects()
		{
			// Checks every reference instead of stopping at the first gap, so each missing one is
			// logged. SystemConfig and FileManager are not checked.
			bool isSuccessInit = true;

			if (_uiManager == null)
			{
				isSuccessInit = false;
				Debug.LogError (string.Format ("[{0}][InitStructure]_uiManager == null", GetType ().Name));
			}

			if (_sceneManager == null)
			{
				isSuccessInit = false;
				Debug.LogError (string.Format ("[{0}][InitStructure]_sceneManager == null", GetType ().Name));
			}

			if (_menuUIController == null)
			{
				isSuccessInit = false;
				Debug.LogError (string.Format ("[{0}][InitStructure]_menuUIController == null", GetType ().Name));
			}
			
			if (_uiController == null)
			{
				isSuccessInit = false;
				Debug.LogError (string.Format ("[{0}][InitStructure]_uiController == null", GetType ().Name));
			}

			if (_dTimer == null)
			{
				isSuccessInit = false;
				Debug.LogError (string.Format ("[{0}][InitStructure]_dTimer == null", GetType ().Name));
			}

			return isSuccessInit;
		}

		#region Методы
		/// <summary>
		/// Смена уровня на картах с лева и права
		/// </summary>
		/// <param name="direction"></param>
		public void ChangeLocation(LocationDirection direction)
		{
			// At an edge the index stays where it is and the same location loads again: at 8,
			// Right keeps 8 and reloads it.
			switch (direction)
			{
			case LocationDirection.Left:
				if (_currentLocation > 1)
					_currentLocation--;
				break;
				
			case LocationDirection.Right:
				if (_currentLocation < 8)
					_currentLocation++;
				break;
			}
			LoadLocation (_currentLocation);
		}

		/// <summary>
		/// Loads the location.
		/// </summary>
		/// <param name="locaId">Current level</param>
		public void LoadLocation(int locaId)
		{
			// Pop-ups are hidden before the scene changes, and the index is stored without a range
			// check.
			_currentLocation = locaId;
			_uiController.HideAllPopUp();
			_sceneManager.LoadScene(GetNameOfLoadedLevel(locaId));
		}
		#endregion Методы
	}
}
