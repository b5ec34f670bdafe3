/*
 * Builds a row of environment chunks side by side from one template and keeps the row endless by
 * moving its trailing chunk past its leading one. Awake allocates the chunks, hooks the player's
 * Destroyed event and then parks the template, switched off, under a new holder object. While the
 * player lives, each Update moves at most one chunk. Speed is the shared scroll rate that
 * EnvironmentObject and RoadMover read, and Player_Destroyed sets it to zero.
 */
namespace Altevel
{
    using System.Collections.Generic;

    using Singleton;

    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Менеджер окружения
    /// </summary>
    public class EnvironmentManager : Singleton<EnvironmentManager>
    {
        #region Fields

        /// <summary>
        /// Насыщение массива объектами
        /// </summary>
        public int AllocatedChunksCount = 4;

        /// <summary>
        /// Чанки
        /// </summary>
        public List<EnvironmentChunk> Chunks = new List<EnvironmentChunk>();

        /// <summary>
        /// Оригинал чанка
        /// </summary>
        public EnvironmentChunk Original;

        /// <summary>
        /// Скорость
        /// </summary>
        public float Speed;

        /// <summary>
        /// Объект игрока
        /// </summary>
        private PlayerComponent player;

        /// <summary>
        /// Позиция спавна
        /// </summary>
        public float SpawnPosition = 50;

        /// <summary>
        /// Позиция уничтожения
        /// </summary>
        public float DestroyPosition = -50;

        /// <summary>
        /// Позиция предварительного уничтожения чанка
        /// </summary>
        public float ChunkRegeneratePostion = -50;

        #endregion

        #region Properties

        /// <summary>
        /// Самый правый чанк
        /// </summary>
        public EnvironmentChunk TopRightChunk
        {
            // Scans every chunk for the largest world x. Only strictly smaller values are skipped,
            // so a tie goes to the later chunk in the list, and an empty list yields null.
            get
            {
                EnvironmentChunk ret = null;
                float mp = float.MinValue;
                foreach (var ch in this.Chunks)
                {
                    float x = ch.transform.position.x;
                    if (x < mp)
                    {
                        continue;
                    }

                    mp = x;
                    ret = ch;
                }
                return ret;
            }
        }

        /// <summary>
        /// Самый левый чанк
        /// </summary>
        public EnvironmentChunk TopLeftChunk
        {
            // Same scan for the smallest world x. Ties again go to the later chunk, and an empty
            // list gives null.
            get
            {
                EnvironmentChunk ret = null;
                float mp = float.MaxValue;
                foreach (var ch in this.Chunks)
                {
                    float x = ch.transform.position.x;
                    if (x > mp)
                    {
                        continue;
                    }

                    mp = x;
                    ret = ch;
                }
                return ret;
            }
        }

        /// <summary>
        /// Последний
        /// </summary>
        public EnvironmentChunk LastChunk
        {
            // EnvironmentObject moves toward lower x for positive Speed, so the leftmost chunk
            // trails and the rightmost leads. A negative Speed swaps them, and zero counts as
            // positive here.
            get
            {
                return this.Speed < 0 ? this.TopRightChunk : this.TopLeftChunk;
            }
        }

        /// <summary>
        /// Первый
        /// </summary>
        public EnvironmentChunk FirstChunk
        {
            get
            {
                return this.Speed < 0 ? this.TopLeftChunk : this.TopRightChunk;
            }
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Allocate runs before the template is switched off and re-parented, so the pool is
            // created while the template is still active and in place.
            this.Allocate();

            // Архивируем оригинал
            this.player = Object.FindObjectOfType<PlayerComponent>();
            this.player.Destroyed += this.Player_Destroyed;

            // The template goes under a new holder named "[Original]" plus its own name and is
            // deactivated, so it no longer shows as a live chunk.
            GameObject origin = new GameObject("[Original]" + this.Original.name);
            this.Original.gameObject.SetActive(false);
            this.Original.transform.parent = origin.transform;
        }

        /// <summary>
        /// Производим остановку, когда игрок проиграл
        /// </summary>
        /// <param name="sender"></param>
        private void Player_Destroyed(PlayerComponent sender)
        {
            // Zero Speed halts everything that scrolls by it, and UpdateChunksOrder does nothing
            // when Speed is not above zero.
            this.Speed = 0;
        }

        /// <summary>
        /// Обновление элементов окружения
        /// </summary>
        protected virtual void Update()
        {
            // Once the player is destroyed, no chunk is moved any more.
            if (this.player.IsDestroyed)
            {
                return;
            }

            // Обновить окружение
            this.UpdateChunksOrder();
        }

        /// <summary>
        /// Draw debug gizmos
        /// </summary>
        protected virtual void OnDrawGizmos()
        {
            // Each call passes equal min and max x offsets, so each rectangle collapses to a
            // vertical segment from y -10 to 10 at that offset from the manager. Spawn and
            // regenerate lines are green, and the destroy line is red.
            Vector2[] sc = Globals.GetCorners(this.transform.position, this.SpawnPosition, this.SpawnPosition, -10, 10);
            Vector2[] st = Globals.GetCorners(this.transform.position, this.DestroyPosition, this.DestroyPosition, -10, 10);
            Vector2[] sm = Globals.GetCorners(this.transform.position, this.ChunkRegeneratePostion, this.ChunkRegeneratePostion, -10, 10);

            Globals.DrawCorners(sc, Color.green);
            Globals.DrawCorners(st, Color.red);
            Globals.DrawCorners(sm, Color.green);
        }

        #endregion

        /// <summary>
        /// Обновить порядок чанков
        /// </summary>
        private void UpdateChunksOrder()
        {
            // Reordering happens only for positive Speed; with zero or negative Speed the chunks
            // stay where they are.
            if (this.Speed > 0)
            {
                // Example with chunks 20 wide, the manager at x 0 and ChunkRegeneratePostion -50:
                // when the leftmost chunk reaches -51 and the rightmost is at 9, the leftmost
                // moves to 29.
                if (this.LastChunk.transform.position.x < this.transform.position.x + this.ChunkRegeneratePostion)
                {
                    Vector3 ps = this.FirstChunk.transform.position;
                    // The step uses the moved chunk's own width, so the row stays gap-free only
                    // while all chunks share one width.
                    ps.x += this.LastChunk.Size.x;
                    this.LastChunk.transform.position = ps;
                }
            }
        }

        /// <summary>
        /// Allocates the chunks.
        /// </summary>
        public void Allocate()
        {
            // Вычисляем параметры сегментов
            ObjectPool.CreatePool(this.Original, this.AllocatedChunksCount);

            // Удаляем существующие элементы
            while (this.Chunks.Count > 0)
            {
                // Index 0 is removed until the list is empty, and each chunk's GameObject is
                // destroyed outright rather than returned to the pool.
                Destroy(this.Chunks[0].gameObject);
                this.Chunks.RemoveAt(0);
            }

            // Насыщаем список элементов
            for (int i = 0; i < this.AllocatedChunksCount; i++)
            {
                // Each chunk is parented to the manager, reset, then set at local x equal to i
                // times its width. With four chunks 20 wide, that gives 0, 20, 40 and 60.
                var el = ObjectPool.GetComponent(this.Original);
                
                
                el.transform.parent = this.transform;
                el.transform.ResetTransforms();

                // Выставляем координаты
                el.transform.localPosition = new Vector3(i * el.Size.x, 0);

                // Настраиваем случайный фон
                el.RandomizeEnvironment();
                // RandomizeEnvironment regenerates every randomizer of the chunk before the chunk
                // joins Chunks.
                this.Chunks.Add(el);
            }
        }
        #endregion
    }
}
