/*
 * Spawns obstacles at the spawn point on road lines and tracks which placed obstacles are on each
 * line. Awake creates a pool for each template in OriginalObstacles and builds one list per line.
 * Start begins the spawn loop and parks the templates inactive under a new holder object. Each
 * cycle picks random templates and tries random lines until one has room. CreateObstacle then
 * places a pooled copy there, adds it to that line's list and removes it again when its Removed
 * event fires.
 */
using UnityEngine;
using System.Collections;
using Altevel.Data;
using System.Collections.Generic;
using Altevel;

namespace Altevel
{
    public class ObstaclesController : Singleton.Singleton<ObstaclesController>
    {
        public LimitedF CreationPeriod = new LimitedF(0.5f, 1, 1);
        /// <summary>
        /// Minimum world-x gap between the spawn point and the nearest obstacle in a line before
        /// another obstacle may spawn in that line.
        /// </summary>
        public float MinDistanceToObstacle = 5;
        public LimitedI ObstaclesPerCycle = new LimitedI(1, 5, 1);

        private List<ObstacleComponent> originalObstacles = new List<ObstacleComponent>();
        public List<ObstacleComponent> OriginalObstacles
        {
            get { return MonoExt.GetComponentsInChildren(this, ref originalObstacles); }
        }

        /// <summary>
        /// Highest valid index into OriginalObstacles, or -1 when there are no templates.
        /// </summary>
        public int MaxID { get { return OriginalObstacles.Count - 1; } }
        public float GetSpawnX { get { return EnvironmentManager.Instance.SpawnPosition; } }

        public Dictionary<int, List<ObstacleComponent>> OnSceneObstacles = new Dictionary<int, List<ObstacleComponent>>();
        protected override void Awake()
        {
            base.Awake();

            foreach (ObstacleComponent item in OriginalObstacles)
            {
                ObjectPool.CreatePool(item.gameObject, 6);
            }

            OnSceneObstacles.Clear();
            for (int I = RoadManager.Instance.Lines.Min; I < RoadManager.Instance.Lines.Max + 1; I++)
            {
                OnSceneObstacles.Add(I, new List<ObstacleComponent>());
            }
        }
        protected virtual void Start()
        {
            StartCoroutine(ObstacleCreationCoroutine());

            GameObject cachedObject = new GameObject("[Original]" + name);
            foreach (ObstacleComponent item in OriginalObstacles)
            {
                item.transform.parent = cachedObject.transform;
                item.gameObject.SetActive(false);
            }
        }
        private ObstacleComponent GetRandomObstacle()
        {
            // The integer Random.Range excludes its upper bound, so MaxID + 1 lets the last
            // template be chosen.
            int id = Random.Range(0, MaxID + 1);
            return OriginalObstacles[id];
        }
        IEnumerator ObstacleCreationCoroutine()
        {
            while (true)
            {
                var rm = RoadManager.Instance;
                var linesCount = rm.LinesCount;

                for (int I = 0; I < ObstaclesPerCycle.Value; I++)
                {
                    var obstacle = GetRandomObstacle();
                    var isDynamic = obstacle is ObstacleDynamicComponent;

                    // Up to linesCount random attempts per obstacle; if every line tried is too
                    // crowded, that obstacle is skipped for this cycle.
                    for (int J = 0; J < linesCount; J++)
                    {
                        int line;

                        if (isDynamic)
                        {
                            // Dynamic obstacles may use any line, because Min + LinesCount is one
                            // past Max and the upper bound is excluded.
                            line = Random.Range(rm.Lines.Min, rm.Lines.Min + rm.LinesCount);
                        }
                        else
                        {
                            // Static obstacles go only on the two outermost lines, with even odds.
                            line = Random.value > 0.5 ? rm.Lines.Min : rm.Lines.Max;
                        }
                        float distance = GetDistanceToObstacle(line);
                        if (distance < MinDistanceToObstacle) continue;

                        CreateObstacle(line, GetSpawnX, obstacle);
                        break;
                    }
                }

                yield return new WaitForSeconds(CreationPeriod.Value);
            }
        }

        public float GetDistanceToObstacle(int line)
        {
            var objectsInLine = OnSceneObstacles[line];
            // An empty line returns float.MaxValue, so it always passes the MinDistanceToObstacle
            // check.
            float result = float.MaxValue;
            foreach (var obstacle in objectsInLine)
            {
                // Positive for obstacles left of the spawn point. The smallest value belongs to
                // the one nearest the spawn point, e.g. with spawn x 20 and obstacles at 12 and
                // 17, the result is 3.
                float distance = GetSpawnX - obstacle.transform.position.x;

                if (distance > result) continue;
                result = distance;
            }
            return result;
        }

        public void CreateObstacle()
        {
            var rm = RoadManager.Instance;
            var line = Random.Range(rm.Lines.Min, rm.Lines.Max + 1);
            CreateObstacle(line);
        }
        public void CreateObstacle(int line)
        {
            int id = Random.Range(0, MaxID + 1);
            CreateObstacle(line, GetSpawnX, id);
        }
        public void CreateObstacle(int line, float positionX, int id)
        {
            CreateObstacle(line, positionX, OriginalObstacles[id]);
        }
        public void CreateObstacle(int line, float positionX, ObstacleComponent obstacle)
        {
            var obstacleComponent = ObjectPool.GetComponent(obstacle);
            obstacleComponent.Line = line;
            var obstacleTransform = obstacleComponent.transform;
            obstacleTransform.parent = transform;
            obstacleTransform.ResetTransforms();
            obstacleComponent.Line = line;

            var oTransformPosition = obstacleTransform.position;
            oTransformPosition.y = RoadManager.Instance.GetLineY(line);
            oTransformPosition.x = positionX;
            obstacleTransform.position = oTransformPosition;

            // Activation triggers OnEnable and so Created, after Line and the position are already
            // set.
            obstacleComponent.gameObject.SetActive(true);
            OnSceneObstacles[line].Add(obstacleComponent);

            obstacleComponent.Removed += Instance_Removed;
        }

        private void Instance_Removed(ObstacleComponent sender)
        {
            // The lookup uses sender.Line, so Line must still hold the value it had at spawn.
            OnSceneObstacles[sender.Line].Remove(sender);
        }
    }
}
