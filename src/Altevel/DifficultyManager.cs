namespace Altevel
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// Класс, отвечающий за изменение игровой сложность в процессе игры
    /// </summary>
    public class DifficultyManager : Singleton.Singleton<DifficultyManager>
    {
        #region Fields

        /// <summary>
        /// Ограничение на скорость
        /// </summary>
        public float SpeedLimit = 30;

        /// <summary>
        /// Скорость роста скорости
        /// </summary>
        public float SpeedIncreaseRate;

        /// <summary>
        /// Значение на которое уменьшается период спавна препятствий в секунду
        /// </summary>
        public float ObstaclesSpawnPeriodDecrease;

        /// <summary>
        /// Значение на которое каждые несколько секунд увеличивается скорость перемещения
        /// </summary>
        public float SpeedIncreaseValue;

        /// <summary>
        /// Дистанция через которую будет увеличиваться количество спавнящихся препятствий за один цикл
        /// </summary>
        public int ObstaclesSpawnIncreaseDistance = 500;

        /// <summary>
        /// Дистанция через которую будет увеличиваться скорость
        /// </summary>
        public int SpeedIncreaseDistance;

        /// <summary>
        /// Период обновление сложности
        /// </summary>
        public float DifficultyUpdatePeriod = 1;

        /// <summary>
        /// Объект игрока
        /// </summary>
        private PlayerComponent player;

        /// <summary>
        /// Время последнего обновления
        /// </summary>
        private float lastUpdateTime = -1;

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected virtual void Start()
        {
            // Ramps speed and obstacle density on a fixed period until the player is destroyed.
            this.player = FindObjectOfType<PlayerComponent>();

            // Stops ramping once the player dies, so speed and spawn rates freeze at their last
            // values.
            this.player.Destroyed += this.Player_Destroyed;

            // Seeds the timer so the first step's dt measures from Start, not from time zero.
            this.lastUpdateTime = Time.time;

            this.StartCoroutine(this.UpdateDifficulty());
        }

        #endregion

        private void Player_Destroyed(PlayerComponent sender)
        {
            this.StopAllCoroutines();
        }

        private IEnumerator UpdateDifficulty()
        {
            while (true)
            {
                // dt is measured rather than assumed equal to the period, because the real wait
                // can run slightly longer than requested.
                yield return new WaitForSeconds(this.DifficultyUpdatePeriod);

                float t = Time.time;
                float dt = t - this.lastUpdateTime;
                this.lastUpdateTime = t;

                var em = EnvironmentManager.Instance;
                var oc = ObstaclesController.Instance;

                // The speed growth is per second, scaled by the actual elapsed time, then clamped
                // to SpeedLimit.
                em.Speed += this.SpeedIncreaseRate * dt;
                if (em.Speed > this.SpeedLimit)
                {
                    em.Speed = this.SpeedLimit;
                }

                // Вычислить количество спавнящихся за один раз объектов
                // The count stops at the limit of ObstaclesPerCycle, so past it the period goes
                // on shortening.
                int cnt = System.Math.Min((int)(this.player.TravelDistance / this.ObstaclesSpawnIncreaseDistance) + 1, oc.ObstaclesPerCycle.Max);

                // Обновить количество спавнящихся объектов и период
                if (cnt != oc.ObstaclesPerCycle.Value)
                {
                    // Each time the per-cycle count steps up, the period resets to its maximum.
                    // The extra obstacle is offset by slower cycles, which then shorten again. For
                    // example, at 1200 distance with a step of 500, the count is 1200/500 + 1 = 3.
                    oc.ObstaclesPerCycle.Value = cnt;
                    oc.CreationPeriod.Value = oc.CreationPeriod.Max;
                }

                // Увеличить частоту вызова препятствий
                oc.CreationPeriod.Value -= this.ObstaclesSpawnPeriodDecrease * dt;
            }
        }

        #endregion
    }
}
