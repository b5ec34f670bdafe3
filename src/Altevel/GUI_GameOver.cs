/*
 * Shows the game-over object a set delay after the player is destroyed. At Start it subscribes to
 * the Destroyed event of PlayManager's player.
 */
namespace Altevel
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Интерфейс проигрыша
    /// </summary>
    public class GUI_GameOver : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Игровой объект
        /// </summary>
        public GameObject GameOverObject;

        /// <summary>
        /// Задержка активации
        /// </summary>
        public float ActivationDelay = 1;

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Start.
        /// </summary>
        protected virtual void Start()
        {
            Singleton.Singleton<PlayManager>.Instance.Player.Destroyed += this.Player_Destroyed;
        }

        #endregion

        private void Player_Destroyed(PlayerComponent sender)
        {
            // Invoke finds ActivateObject by its name string, so renaming that method silently
            // stops the screen from appearing.
            this.Invoke("ActivateObject", this.ActivationDelay);
        }

        private void ActivateObject()
        {
            this.GameOverObject.SetActive(true);
        }
        #endregion
    }
}
