using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// The camera of the weapon preview; renderTexture is the preview's texture and the gun sits under GunRoot. A drag turns the gun,
/// and the turn runs on with velocity, which dies down.
/// </summary>
public class GunCamera : SingletonScript<GunCamera>
{
	public RenderTexture renderTexture = new RenderTexture(512, 512, 16);
	public Vector2 velocity;

	private Transform gunRoot;

	/// <summary>The previewed gun goes under this child, in front of the camera.</summary>
	public Transform GunRoot
	{
		get
		{
			if (gunRoot == null)
			{
				gunRoot = new GameObject("Gun").transform;
				gunRoot.parent = transform;
				gunRoot.localPosition = new Vector3(0f, 0f, 1f);
			}
			return gunRoot;
		}
	}

	public void Rotate(Vector2 delta)
	{
		velocity = delta;
		Turn(delta);
	}

	private void Turn(Vector2 delta)
	{
		Vector3 angles = GunRoot.localEulerAngles;
		GunRoot.localEulerAngles = new Vector3(angles.x + delta.y, angles.y - delta.x, angles.z);
	}

	void Update()
	{
		if (velocity.x * velocity.x + velocity.y * velocity.y < 0.01f)
		{
			velocity = Vector2.zero;
			return;
		}
		velocity = velocity * 0.9f;
		Turn(velocity);
	}
}
