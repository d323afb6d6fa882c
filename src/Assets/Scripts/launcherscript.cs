/*
 * Fires rigidbody projectiles in spread bursts for one weapon and tracks its clip and reserve
 * ammo. A parent script broadcasts Fire, Cooldown, Reload, aiming and selection messages to it.
 * Fire checks timing and ammo, FireShot and FireOneShot spawn the burst, and Reload refills the
 * clip as a coroutine. FireOneShot records the frame and re-enables the component so LateUpdate
 * can show the muzzle flash for that frame; LateUpdate then disables the component again. Ammo and
 * clip counts go out to other scripts through updateAmmo and updateClips messages.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
[System.Serializable]
public class launcherscript : MonoBehaviour
{
	public Rigidbody projectile;
	public float initialSpeed;
	public float fireRate;
	public int bulletsPerClip;
	public int clips;
	public int maxClips;
	public float reloadTime;
	private ParticleEmitter hitParticles;
	public Renderer muzzleFlash;
	public float waitforReload;
	public int shotCount;
	public float shotSpread;
	public float standardSpread;
	public float spreadRate;
	public float maxSpread;
	public float standardSpreadRate;
	public float aimSpreadRate;
	public float aimSpread;
	public float spDecRate;
	public bool animateChildren;
	public bool gunActive;
	public bool autoFire;
	public bool infiniteAmmo;
	public bool decoyLauncher;
	public int bulletsLeft;
	/// <summary>
	/// Time.time before which Fire refuses to shoot, set to the last shot time plus fireRate.
	/// </summary>
	private float nextFireTime;
	/// <summary>
	/// Frame of the most recent projectile spawn. The -1 start means LateUpdate's frame comparison
	/// fails until the first shot.
	/// </summary>
	private int m_LastFrameShot;
	
	public launcherscript()
	{
		initialSpeed = 20f;
		fireRate = 0.05f;
		bulletsPerClip = 40;
		clips = 20;
		maxClips = 20;
		reloadTime = 0.5f;
		waitforReload = 0f;
		shotCount = 6;
		standardSpread = 0.1f;
		spreadRate = 0.05f;
		maxSpread = 0.25f;
		standardSpreadRate = 0.05f;
		aimSpreadRate = 0.01f;
		aimSpread = 0.01f;
		spDecRate = 0.05f;
		animateChildren = true;
		infiniteAmmo = false;
		decoyLauncher = false;
		bulletsLeft = 0;
		nextFireTime = 0f;
		m_LastFrameShot = -1;
	}
	
	public virtual void aiming()
	{
		shotSpread = aimSpread;
		spreadRate = aimSpreadRate;
	}
	
	public virtual void stopAiming()
	{
		shotSpread = standardSpread;
		spreadRate = standardSpreadRate;
	}
	
	/// <summary>
	/// Shrinks the spread by spDecRate per call, never below standardSpread. The rate is per call,
	/// not per second. Example: 0.25 falls to 0.2, 0.15, then 0.1 over three calls and stays there.
	/// </summary>
	public virtual void Cooldown()
	{
		if (shotSpread > standardSpread)
		{
			shotSpread = Mathf.Max(standardSpread, shotSpread - spDecRate);
		}
	}
	
	public virtual void Start()
	{
		hitParticles = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		shotSpread = standardSpread;
		gunActive = false;
		if (hitParticles)
		{
			hitParticles.emit = false;
		}
		bulletsLeft = bulletsPerClip;
		SendMessage("updateAmmo", bulletsLeft);
		SendMessage("updateClips", clips);
	}
	
	/// <summary>
	/// Besides the muzzle flash, this keeps the shared auto-fire flag in line with this weapon
	/// while it is active, by messaging up to FullAuto or SemiAuto handlers.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (gunActive)
		{
			if (!playerweapons.autoFire && autoFire)
			{
				SendMessageUpwards("FullAuto");
			}
			if (playerweapons.autoFire && !autoFire)
			{
				SendMessageUpwards("SemiAuto");
			}
		}
		if (muzzleFlash)
		{
			// True only during the frame a shot was spawned, so the flash and looping audio last
			// only while shots keep coming each frame.
			if (m_LastFrameShot == Time.frameCount)
			{
				muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
				muzzleFlash.enabled = true;
				if (audio)
				{
					if (!audio.isPlaying)
					{
						audio.Play();
					}
					audio.loop = true;
				}
			}
			else
			{
				muzzleFlash.enabled = false;
				// Turning the component off stops LateUpdate until FireOneShot sets enabled again.
				enabled = false;
				if (audio)
				{
					audio.loop = false;
				}
			}
		}
	}
	
	public virtual void Fire()
	{
		// A decoy launcher cannot fire while any object tagged Decoy exists.
		if (decoyLauncher && GameObject.FindWithTag("Decoy") != null)
		{
			return;
		}
		if (bulletsLeft == 0)
		{
			return;
		}
		// Fire-rate gate: with fireRate 0.05, a shot at time 2.00 blocks further shots until 2.05.
		if (nextFireTime > Time.time)
		{
			return;
		}
		if (!gunActive)
		{
			return;
		}
		animation.Rewind();
		animation.Play("Fire");
		if (animateChildren)
		{
			BroadcastMessage("FireAnim");
		}
		FireShot();
		bulletsLeft--;
		SendMessage("updateAmmo", bulletsLeft);
		nextFireTime = Time.time + fireRate;
		// Emptying the clip starts an automatic reload; Reload itself checks whether reserve clips
		// remain.
		if (bulletsLeft == 0)
		{
			StartCoroutine(Reload());
		}
	}
	
	public virtual void FireShot()
	{
		// Each projectile widens the spread for the next. The check comes before the add, so
		// spread can pass maxSpread by up to spreadRate: at 0.22 with step 0.05 and max 0.25, the
		// next pellet flies at 0.27 and growth then stops.
		for (int i = 0; i < shotCount; i++)
		{
			FireOneShot();
			if (shotSpread < maxSpread)
			{
				shotSpread += spreadRate;
			}
		}
	}
	
	public virtual void FireOneShot()
	{
		Rigidbody rigidbody;
		rigidbody = (Rigidbody)Object.Instantiate(projectile, transform.position, transform.rotation);
		rigidbody.velocity = SprayDirection() * initialSpeed;
		// Keeps the new projectile from colliding with the shooter's root collider; both colliders
		// must exist.
		Physics.IgnoreCollision(rigidbody.collider, transform.root.collider);
		m_LastFrameShot = Time.frameCount;
		enabled = true;
	}
	
	/// <summary>
	/// Builds a local direction with forward 1 and x and y each uniform in [-shotSpread,
	/// shotSpread], then converts it to world space. It is not normalized, so speed grows slightly
	/// with spread: at spread 0.25 a corner direction has length about 1.06, giving about 21.2 with
	/// initialSpeed 20.
	/// </summary>
	public virtual Vector3 SprayDirection()
	{
		float x;
		float y;
		float z = 1f;
		x = ((1 - 2 * Random.value) * shotSpread);
		y = ((1 - 2 * Random.value) * shotSpread);
		return transform.TransformDirection(new Vector3(x, y, z));
	}
	
	/// <summary>
	/// Reloads only when the clip is not full, a reserve clip remains and the gun is active. The
	/// counts are re-sent to the UI in every case.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (bulletsLeft < bulletsPerClip && clips > 0 && gunActive)
		{
			yield return new WaitForSeconds(waitforReload);
			animation.Rewind();
			animation.Play("Reload");
			if (animateChildren)
			{
				BroadcastMessage("ReloadAnim");
			}
			shotSpread = standardSpread;
			yield return new WaitForSeconds(reloadTime);
			// Rechecked after the wait. A refill sets bulletsLeft to a full clip whatever rounds
			// were left, and uses one reserve clip unless infiniteAmmo is set.
			if (clips > 0)
			{
				if (!infiniteAmmo)
				{
					clips--;
				}
				bulletsLeft = bulletsPerClip;
			}
		}
		SendMessage("updateAmmo", bulletsLeft);
		SendMessage("updateClips", clips);
	}
	
	public virtual int GetBulletsLeft()
	{
		return bulletsLeft;
	}
	
	public virtual void selectWeapon()
	{
		gunActive = true;
		// Shows every child renderer except the one named muzzle_flash, whose visibility
		// LateUpdate controls.
		foreach (Renderer renderer in GetComponentsInChildren(typeof(Renderer)))
		{
			if (renderer.name != "muzzle_flash")
			{
				renderer.enabled = true;
			}
		}
	}
	
	public virtual void deselectWeapon()
	{
		gunActive = false;
		foreach (Renderer renderer in GetComponentsInChildren(typeof(Renderer)))
		{
			renderer.enabled = false;
		}
	}
	
	public virtual void Update()
	{
	}
}
