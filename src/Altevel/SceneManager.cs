/*
 * Loads scenes by build index after an optional delay. Each Load method goes through
 * LoadSceneById, which starts a coroutine on this singleton instance, so the instance must stay
 * alive until the wait finishes.
 */
using System.Collections;

using UnityEngine;

namespace Altevel
{
	public class SceneManager: Singleton.Singleton<SceneManager>
	{
		public const string DEBUG_KEY = "";

		public const int MENU_SCENE_ID = 0;
		public const int LOAD_SCENE_ID = 1;
		public const int PLAY_SCENE_ID = 2;

		/// <summary>
		/// Each name joins an index and a suffix, so MENU_SCENE_ID 0 gives "0_MenuScene".
		/// </summary>
		public static string MenuScene = MENU_SCENE_ID + "_MenuScene";
		public static string LoadScene = LOAD_SCENE_ID + "_LoadScene";
		public static string PlayScene = PLAY_SCENE_ID + "_PlayScene";

		public static bool IsMenuScene 
		{ 
			get 
			{ 
				return Application.loadedLevel == MENU_SCENE_ID; 
			} 
		}
		public static bool IsLoadScene 
		{
			get 
			{ 
				return Application.loadedLevel == LOAD_SCENE_ID; 
			} 
		}
		public static bool IsPlayScene 
		{ 
			get 
			{ 
				return Application.loadedLevel == PLAY_SCENE_ID; 
			} 
		}
		
		public void LoadSceneById(int id, float delay)
		{
			StartCoroutine(LoadSceneDelayed(id, delay));	
		}

		private IEnumerator LoadSceneDelayed(int id, float delay)
		{
			yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(delay));
			// Time scale is set back to 1 before loading, so a paused or slowed game does not
			// carry that state into the next scene.
			Time.timeScale = 1;
			Application.LoadLevel (id);
		}

		public void LoadMenuScene(float delay = 0)
		{
			LoadSceneById (MENU_SCENE_ID, delay);
		}

		public void LoadLoadScene(float delay = 0)
		{
			LoadSceneById (LOAD_SCENE_ID, delay);
		}

		public void LoadPlayScene(float delay = 0)
		{
			LoadSceneById (PLAY_SCENE_ID, delay);
		}

		public void ReloadScene(float delay = 0)
		{
			LoadSceneById (Application.loadedLevel, delay);
		}
	}
}
