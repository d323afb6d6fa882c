using UnityEngine;

[System.Serializable]
public class damagereceiver : MonoBehaviour
{
   public float hitPoints = 100.0f;

   public void ApplyDamage(float damage)
   {
      hitPoints -= damage;
      // Gone when no hit points are left
      if (hitPoints <= 0.0f)
         Destroy(gameObject);
   }

   public void Main()
   {
   }
}
