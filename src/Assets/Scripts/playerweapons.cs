/*
 * Routes player input to the weapon objects listed in weapons. Each frame it broadcasts Fire,
 * Cooldown and Reload down the hierarchy. Keys 1 to 5 select a weapon unless that weapon's
 * weaponlocking reports it locked. SelectWeapon activates one entry and deactivates the rest. The
 * static autoFire flag, set by weapons through FullAuto and SemiAuto, decides whether holding the
 * fire button keeps firing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
[System.Serializable]
public class playerweapons : MonoBehaviour
{
	public Texture crosshairText;
	public Rect crosshairPos;
	public bool crosshair;
	public GameObject[] weapons;
	
	/// <summary>
	/// Static so weapon scripts can read it directly; launcherscript compares it with its own
	/// setting.
	/// </summary>
	public static bool autoFire;
	
	public playerweapons()
	{
	}
	
	public virtual void Start()
	{
		this.SelectWeapon(0);
		crosshairPos.x = Screen.width / 2 - 22;
		crosshairPos.y = Screen.height / 2 - 22;
		crosshair = true;
	}
	
	public virtual void Update()
	{
		if (!Input.GetButton("Fire1"))
		{
			BroadcastMessage("Cooldown");
		}
		// With auto fire, Fire is sent every frame the button is held, and the weapon's fire rate
		// limits the shots. Otherwise Fire is sent only on the frame of the press.
		if (Input.GetButton("Fire1") && autoFire)
		{
			BroadcastMessage("Fire");
		}
		else if (Input.GetButtonDown("Fire1"))
		{
			BroadcastMessage("Fire");
		}
		// The && skips the lookup when the key is not pressed. Only a pressed key's entry must
		// exist and carry a weaponlocking component.
		if (Input.GetKeyDown("1") && !((weaponlocking)weapons[0].gameObject.GetComponent("weaponlocking")).isLocked)
		{
			this.SelectWeapon(0);
		}
		else if (Input.GetKeyDown("2") && !((weaponlocking)weapons[1].gameObject.GetComponent("weaponlocking")).isLocked)
		{
			this.SelectWeapon(1);
		}
		else if (Input.GetKeyDown("3") && !((weaponlocking)weapons[2].gameObject.GetComponent("weaponlocking")).isLocked)
		{
			this.SelectWeapon(2);
		}
		else if (Input.GetKeyDown("4") && !((weaponlocking)weapons[3].gameObject.GetComponent("weaponlocking")).isLocked)
		{
			this.SelectWeapon(3);
		}
		else if (Input.GetKeyDown("5") && !((weaponlocking)weapons[4].gameObject.GetComponent("weaponlocking")).isLocked)
		{
			this.SelectWeapon(4);
		}
		if (Input.GetButtonDown("Reload"))
		{
			BroadcastMessage("Reload");
		}
	}
	
	public virtual void SelectWeapon(int index)
	{
		// Weapon switching is ignored while the store is open.
		if (store.storeActive)
		{
			return;
		}
		int i;
		for (i = 0; i < weapons.Length; i++)
		{
			if (i == index)
			{
				weapons[i].gameObject.BroadcastMessage("selectWeapon");
			}
			else
			{
				weapons[i].gameObject.BroadcastMessage("deselectWeapon");
			}
		}
	}
	
	public virtual void OnGUI()
	{
		if (crosshair && !(guicontroller.state == GUIStates.store))
		{
			GUI.DrawTexture(crosshairPos, crosshairText);
		}
		// Recomputed on every call so the crosshair follows screen size changes. Its top-left sits
		// 22 pixels up and left of the screen centre.
		crosshairPos.x = Screen.width / 2 - 22;
		crosshairPos.y = Screen.height / 2 - 22;
	}
	
	public virtual void aiming()
	{
		crosshair = false;
	}
	
	public virtual void normalSpeed()
	{
		crosshair = true;
	}
	
	public virtual void sprinting()
	{
		crosshair = false;
	}
	
	public virtual void FullAuto()
	{
		autoFire = true;
	}
	
	public virtual void SemiAuto()
	{
		autoFire = false;
	}
	
	public virtual void deactivateWeapons()
	{
		int i;
		for (i = 0; i < weapons.Length; i++)
		{
			weapons[i].gameObject.BroadcastMessage("deselectWeapon");
		}
	}
	
	public virtual void setWeapon(GameObject gun, int element)
	{
		weapons[element] = gun;
	}
}
