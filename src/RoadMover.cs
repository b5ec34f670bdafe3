using Altevel;

using UnityEngine;

/// <summary>
/// Двигатель дорожного полотна
/// </summary>
public class RoadMover : MonoBehaviour
{
    private Material mat;
    private Vector2 pos;
    private Vector2 tile;
    private Vector3 scale;

    // Use this for initialization
    private void Start()
    {
        var rend = this.GetComponent<Renderer>();
        // Accessing .material creates a per-renderer material instance, so the offset does not
        // affect other objects sharing the material.
        this.mat = rend.material;
        this.scale = this.transform.lossyScale;
        this.tile = this.mat.GetTextureScale("_MainTex");
    }

    // Update is called once per frame
    private void Update()
    {
        // Converts world distance to texture offset. Dividing by world scale and multiplying by
        // tiling keeps the texture in step with objects at Speed. For example, speed 10 and scale
        // 20 with tiling 1 gives 0.5 per second.
        this.pos.x += Singleton.Singleton<EnvironmentManager>.Instance.Speed * Time.deltaTime / this.scale.x * this.tile.x;
        this.mat.SetTextureOffset("_MainTex", this.pos);
    }
}
