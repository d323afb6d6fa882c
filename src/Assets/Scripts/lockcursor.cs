/*
 * Pauses the game while the mouse cursor is unlocked and resumes it when the cursor is locked.
 * Update watches for lock changes through wasLocked and calls SetPause. SetPause sends DidPause to
 * every GameObject, sets the time scale, moves this object's text, and freezes or unfreezes the
 * player. The static canLock gates locking and pausing; Unlock and Lock switch it.
 */
using System;
using UnityEngine;
[System.Serializable]
public class lockcursor : MonoBehaviour
{
	private bool wasLocked;
	
	public lockcursor()
	{
		wasLocked = false;
	}
	
	/// <summary>
	/// Static, so Unlock on any instance stops every instance from locking or pausing.
	/// </summary>
	public static bool canLock = true;
	
	public virtual void Start()
	{
		this.SetPause(true);
		canLock = true;
	}
	
	public virtual void OnApplicationQuit()
	{
		// Restores normal time, since a pause leaves timeScale at 0.
		Time.timeScale = 1f;
	}
	
	public virtual void SetPause(bool pause)
	{
		GameObject player;
		object[] list;
		player = GameObject.FindWithTag("Player");
		if (canLock)
		{
			Input.ResetInputAxes();
			list = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			for (int i = 0; i < list.Length; i++)
			{
				((GameObject)list[i]).SendMessage("DidPause", pause, SendMessageOptions.DontRequireReceiver);
			}
			transform.position = Vector3.zero;
			if (pause)
			{
				Time.timeScale = 0f;
				// GUIText position is in viewport coordinates, so this centres the text; resuming
				// moves it near the bottom.
				transform.position = new Vector3(0.5f, 0.5f, 0f);
				guiText.anchor = TextAnchor.MiddleCenter;
				player.BroadcastMessage("Freeze");
			}
			else
			{
				guiText.anchor = TextAnchor.UpperCenter;
				transform.position = new Vector3(0.5f, 0.1f, 0f);
				Time.timeScale = 1f;
				player.BroadcastMessage("UnFreeze");
			}
		}
	}
	
	public virtual void DidPause(bool pause)
	{
		if (canLock)
		{
			if (pause)
			{
				guiText.enabled = false;
			}
			else
			{
				guiText.enabled = false;
			}
		}
	}
	
	public virtual void OnMouseDown()
	{
		if (canLock)
		{
			Screen.lockCursor = true;
		}
	}
	
	public virtual void Update()
	{
		if (Input.GetMouseButton(0) && canLock)
		{
			Screen.lockCursor = true;
		}
		// Edge detection: SetPause runs once per lock change, not every frame.
		if (!Screen.lockCursor && wasLocked)
		{
			wasLocked = false;
			this.SetPause(true);
		}
		else if (Screen.lockCursor && !wasLocked)
		{
			wasLocked = true;
			this.SetPause(false);
		}
		if (!(guicontroller.state == GUIStates.store))
		{
			guiText.enabled = true;
		}
		else
		{
			guiText.enabled = false;
		}
	}
	
	public virtual void Unlock()
	{
		Screen.lockCursor = false;
		canLock = false;
	}
	
	public virtual void Lock()
	{
		Screen.lockCursor = true;
		canLock = true;
	}
}
