/*
 * Holds only a public isChasing flag, false by default; Main is empty.
 */
using UnityEngine;

[System.Serializable]
public class enemyaibomber : MonoBehaviour
{
   public bool isChasing = false;

   public void Main()
   {
   }
}
