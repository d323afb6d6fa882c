/*
 * Draws a red editor gizmo ray, 50000 units long, from the object's position along its forward
 * axis while it is selected.
 */
using System;

[Serializable]
public class drawray : UnityEngine.MonoBehaviour
{
    public drawray()
    {
    }

    public virtual void OnDrawGizmosSelected()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.red;
        UnityEngine.Vector3 lineCast;
        lineCast = this.transform.TransformDirection(UnityEngine.Vector3.forward) * 50000;
        UnityEngine.Gizmos.DrawRay(this.transform.position, lineCast);
    }

    public void Main()
    {
    }
}
