/*
 * Session singleton that exposes pause state through PauseManager and game over through the
 * player's destroyed flag. When the player is destroyed, it stores the travel distance as the new
 * best unless the saved maximum is larger.
 */
using UnityEngine;
using Altevel;
using Altevel.Data;

namespace Altevel
{
    public class PlayManager : Singleton.Singleton<PlayManager>
    {
        private PlayerComponent player;
        public bool IsPaused
        {
            get { return PauseManager.IsPaused; }
            set { PauseManager.IsPaused = value; }
        }
        public bool IsGameOver { get { return Player.IsDestroyed; } }

        public PlayerComponent Player
        {
            get { return MonoExt.FindComponent(this, ref player); }
        }

        protected override void Awake()
        {
            base.Awake();
            Player.Destroyed += Player_Destroyed;
        }

        private void Player_Destroyed(PlayerComponent sender)
        {
            // Only a strictly larger stored maximum skips the save; an equal distance is still
            // written.
            if (UserSettings.Instance.MaxDistance > sender.TravelDistance) return;
            UserSettings.Instance.MaxDistance = sender.TravelDistance;
            UserSettings.Instance.Save();
        }
    }
}
