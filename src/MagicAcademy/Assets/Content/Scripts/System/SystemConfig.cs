/*
 * Holds, for each LevelName, a list of strings in AllLevelConfigs, starting empty. The object
 * survives scene loads from Start on, and Destroy removes its whole GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MagicAcademy.Assets.Content.Scripts.System
{
	public class SystemConfig : MonoBehaviour 
	{
		#region fields
		private Dictionary<LevelName, List<string>> _allLevelConfigs = new Dictionary<LevelName, List<string>>();
		#endregion fields

		#region property
		public Dictionary<LevelName, List<string>> AllLevelConfigs
		{
			get
			{
				return _allLevelConfigs;
			}
			set
			{
				_allLevelConfigs = value;
			}
		}
		#endregion property

		void Start()
		{
			DontDestroyOnLoad (gameObject);
		}

		public void Destroy()
		{
			Destroy (gameObject);
		}
	}
}
