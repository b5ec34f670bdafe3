/*
 * After the player is destroyed, slides the camera's x toward the player and widens its
 * orthographic size each frame until the x gap falls below 0.1.
 */
using Altevel;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class GameOverCameraFollower : MonoBehaviour
{
	private PlayerComponent player;
	public PlayerComponent Player { get { return this.FindComponent (ref this.player); } }

	private Camera cam;
	public Camera Cam { get { return this.GetComponent<Camera> (ref this.cam); } }

	public float SizeIncreasseRate;
	public float MoveSpeed;

	protected virtual void Update ()
	{
		if (!this.Player.IsDestroyed) {
			return;
		}

		Vector3 delta = this.Player.transform.position - this.transform.position;
		float dx = delta.x;

		if (Mathf.Abs (dx) < 0.1f) {
			return;
		}

		Vector3 np = this.transform.position;
		// The lerp factor is MoveSpeed times frame time. MoveSpeed 2 over a 0.02 s frame closes 4%
		// of the gap, 0.2 of a gap of 5.
		np.x = Mathf.Lerp (this.transform.position.x, this.Player.transform.position.x, this.MoveSpeed * Time.deltaTime);
		this.transform.position = np;

		this.Cam.orthographicSize += this.SizeIncreasseRate * Time.deltaTime;
	}
}
