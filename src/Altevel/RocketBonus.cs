using Assets.Altevel.Scripts.Bonuses;

namespace Altevel
{
    using UnityEngine;

    /// <summary>
    /// Бонус-ракета
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class RocketBonus : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Объект игрока
        /// </summary>
        private PlayerComponent player;

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected virtual void Start()
        {
            // The player is looked up once, so a rocket expects a PlayerComponent already in the
            // scene.
            this.player = FindObjectOfType<PlayerComponent>();
        }

        /// <summary>
        /// OnTriggerEnter2D is called when the Collider2D other enters the trigger (2D physics only).
        /// </summary>
        /// <param name="collision">The other Collider2D involved in this collision.</param>
        public void OnTriggerEnter2D(Collider2D collision)
        {
            // Only colliders on the player layer collect the rocket. Other layers pass through.
            if (collision.gameObject.layer == Globals.PlayerLayerID)
            {
                // Deactivating rather than destroying keeps the rocket in the pool for reuse.
                this.player.RocketsCount++;
                this.gameObject.SetActive(false);
            }
        }

        #endregion

        #endregion
    }
}
