/*
 * On start, damages and pushes every collider within explosionRadius of this object, briefly turns
 * on its particle emitter if one is attached, then schedules its own destruction. Damage goes out
 * through SendMessage to ApplyDamage, and colliders with no receiver are skipped without error.
 */
using System;
using System.Collections;

[Serializable]
public class explosion : UnityEngine.MonoBehaviour
{
    public float explosionRadius;
    public float explosionPower;
    public float explosionDamage;
    public float explosionTimeout;
    public explosion()
    {
        this.explosionRadius = 5f;
        this.explosionPower = 10f;
        this.explosionDamage = 100f;
        this.explosionTimeout = 2f;
    }

    public virtual IEnumerator Start()
    {
        UnityEngine.Vector3 explosionPosition = this.transform.position;
        UnityEngine.Collider[] colliders = UnityEngine.Physics.OverlapSphere(explosionPosition, this.explosionRadius);
        foreach (UnityEngine.Collider hit in colliders)
        {
            UnityEngine.Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
            float distance = UnityEngine.Vector3.Distance(closestPoint, explosionPosition);
            // Damage falls off linearly from the nearest point of the collider's bounds: with
            // radius 5 and damage 100, a hit 2 units away gets (1 - 0.4) * 100 = 60, and anything
            // at or beyond the radius gets 0.
            float hitPoints = (1f - UnityEngine.Mathf.Clamp01((distance / this.explosionRadius)));
            hitPoints = (hitPoints * this.explosionDamage);
            hit.SendMessage("ApplyDamage", hitPoints, UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
        colliders = UnityEngine.Physics.OverlapSphere(explosionPosition, this.explosionRadius);
        foreach (UnityEngine.Collider hit in colliders)
        {
            if (hit.rigidbody)
            {
                // The final 3 is the upwards modifier, which lifts bodies as well as pushing them
                // outward.
                hit.rigidbody.AddExplosionForce(this.explosionPower, explosionPosition, this.explosionRadius, 3f);
            }
        }
        if (this.particleEmitter)
        {
            this.particleEmitter.emit = true;
            yield return new UnityEngine.WaitForSeconds(0.5f);
            this.particleEmitter.emit = false;
        }
        // The timeout is counted from this point, which is half a second after Start when an
        // emitter exists.
        UnityEngine.Object.Destroy(this.gameObject, this.explosionTimeout);
    }

    public void Main()
    {
    }
}
