/*
 * Pools rocket bonuses and, by chance once per second, drops one into a random lane at the spawn
 * edge. Awake switches the template off, builds a pool of four and starts the coroutine that calls
 * Spawn.
 */
using Altevel;

namespace Assets.Altevel.Scripts.Bonuses
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Менеджер, позволяющий создавать бонусы
    /// </summary>
    public class BonusManager : Singleton.Singleton<BonusManager>
    {
        #region Fields

        /// <summary>
        /// Бонус-ракета
        /// </summary>
        public RocketBonus BonusRocket;

        /// <summary>
        /// Вероятность появления бонуса
        /// </summary>
        public float Probability = 0.01f;

        #endregion

        #region Methods

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            this.BonusRocket.gameObject.SetActive(false);
            ObjectPool.CreatePool(this.BonusRocket, 4);

            this.StartCoroutine(this.SpawnCoroutine());
        }

        private IEnumerator SpawnCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(1.0f);

                // Random.value lies in [0, 1], so a Probability of 0.01 spawns on about one check
                // in a hundred, roughly once per 100 seconds. A Probability of 0 never spawns.
                if (Random.value < this.Probability)
                {
                    this.Spawn();
                }
            }
        }

        /// <summary>
        /// Создать бонус
        /// </summary>
        public void Spawn()
        {
            // Unity's integer Random.Range excludes its max, so the +1 below lets the highest lane
            // be chosen.
            var item = ObjectPool.GetComponent(this.BonusRocket);

            // Get line
            int line = Random.Range(Singleton.Singleton<RoadManager>.Instance.Lines.Min, Singleton.Singleton<RoadManager>.Instance.Lines.Max + 1);

            // Set position
            item.transform.ResetTransforms();
            // SpawnPosition is used directly as a world x, and y is the chosen lane's height.
            float x = Singleton.Singleton<EnvironmentManager>.Instance.SpawnPosition;
            float y = Singleton.Singleton<RoadManager>.Instance.GetLineY(line);
            item.transform.position = new Vector3(x, y);
        }

        #endregion
    }
}
