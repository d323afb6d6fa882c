/*
 * Keeps a lock flag that Lock and Unlock set. It is locked by default and the component also runs
 * in edit mode.
 */
using System;

[Serializable]
[UnityEngine.ExecuteInEditMode()]
public class weaponlocking : UnityEngine.MonoBehaviour
{
    public bool isLocked;
    public weaponlocking()
    {
        this.isLocked = true;
    }

    public virtual void Lock()
    {
        this.isLocked = true;
    }

    public virtual void Unlock()
    {
        this.isLocked = false;
    }

    public void Main()
    {
    }
}
