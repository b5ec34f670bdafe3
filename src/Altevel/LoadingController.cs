/*
 * Loads the play scene asynchronously, shows its progress as the image fill each frame, and allows
 * the scene to activate once progress passes 0.75.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Altevel
{
    public class LoadingController : MonoBehaviour
    {
        public Image LoadingProgress;
        private AsyncOperation async;
        protected IEnumerator Start()
        {
            async = Application.LoadLevelAsync(SceneManager.PlayScene);
            // While activation is held, Unity stops progress at 0.9, which is still high enough
            // for the 0.75 check in Update to release it.
            async.allowSceneActivation = false;
            yield return async;
        }
        protected virtual void Update()
        {
            LoadingProgress.fillAmount = async.progress;
            if (async.progress > 0.75f)
            {
                async.allowSceneActivation = true;
            }
        }
    }
}
