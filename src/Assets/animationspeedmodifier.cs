using UnityEngine;

[System.Serializable]
public class animationspeedmodifier : MonoBehaviour
{
   /*How fast the model's animations play; the attack's damage comes after damageDelay / animateSpeed*/
   public float animateSpeed = 1.0f;

   public void Main()
   {
   }
}
