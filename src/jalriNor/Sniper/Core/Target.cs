using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Sniper.Messages;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// A person of the mission, standing where its spawn row puts it, tagged as the row is ("Target" for the
	/// mission's targets). A shot hits its head or its body; its death counts og_kill_&lt;tag&gt;_count up.
	/// </summary>
	public class Target : MonoBehaviour
	{
		public const float EXPLODE_RADIUS = 3f;

		public float hp = 50;
		public SphereCollider head;
		public SphereCollider body;
		private bool wounded;

		void Awake()
		{
			head = transform.Find("head").GetComponent<SphereCollider>();
			head.transform.localPosition = new Vector3(0, 1.7f, 0);
			head.radius = 0.25f;
			body = transform.Find("body").GetComponent<SphereCollider>();
			body.transform.localPosition = new Vector3(0, 1.1f, 0);
			body.radius = 0.5f;
		}

		/// <summary>The target that collider belongs to, or null.</summary>
		public static Target Of(Collider collider)
		{
			Transform parent = collider.transform.parent;
			return parent == null ? null : parent.GetComponent<Target>();
		}

		/// <summary>
		/// A shot of gun on the head or the body: the gun's damage, times its head-shot scale on the head. An
		/// exploding bullet kills every target within EXPLODE_RADIUS of where it hit.
		/// </summary>
		public static void Shoot(AbsGunPlayer gun, RaycastHit hit)
		{
			Target target = Of(hit.collider);
			if (target != null)
			{
				bool onHead = hit.collider == target.head;
				if (onHead)
				{
					GameContext.Instance.og_headshot_count++;
					GameContext.Instance.st_headshot_total++;
					DoodleLegion.Instance.EventPost(new HeadShotEvent());
				}
				target.Damage(gun, gun.weaponInfo.GetDamageCurrent() * (onHead ? gun.GetHeadShotScale() : 1), false);
			}
			if (gun.isExplode)
			{
				foreach (Target other in FindObjectsOfType<Target>())
				{
					if (Vector3.Distance(other.body.transform.position, hit.point) <= EXPLODE_RADIUS)
					{
						other.Damage(gun, other.hp, true);
					}
				}
			}
		}

		private void Damage(AbsGunPlayer gun, float damage, bool exploded)
		{
			if (hp <= 0)
			{
				return;
			}
			// A target killed by the first hit it takes is a quick kill.
			bool firstHit = !wounded;
			wounded = true;
			hp -= damage;
			if (hp > 0)
			{
				return;
			}
			// Dead: it falls out of sight and out of the way of later shots.
			gameObject.SetActive(false);
			string key = "og_kill_" + tag.ToLower() + "_count";
			GameContext.Instance.SetKv(key, GameContext.Instance.GetKv<int>(key) + 1);
			if (!CompareTag("Target"))
			{
				return;
			}
			GameContext.Instance.st_enemy_killed_total++;
			if (exploded)
			{
				GameContext.Instance.st_explode_killed++;
			}
			if (firstHit)
			{
				GameContext.Instance.st_quick_killed++;
			}
			switch (gun.weaponInfo.type)
			{
			case WeaponInfo.TYPE_SNIPER:
				GameContext.Instance.st_sniper_killed++;
				break;
			case WeaponInfo.TYPE_ASSUALT:
				GameContext.Instance.st_assault_killed++;
				break;
			case WeaponInfo.TYPE_PISTOL:
				GameContext.Instance.st_pistol_killed++;
				break;
			}
		}
	}
}
