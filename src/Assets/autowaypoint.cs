using UnityEngine;

[System.Serializable]
public class autowaypoint : MonoBehaviour
{
   //The waypoint of the level nearest to pos
   public static autowaypoint FindClosest(Vector3 pos)
   {
      autowaypoint closest = null;
      float closestDistance = float.MaxValue;
      foreach (autowaypoint cur in FindObjectsOfType(typeof(autowaypoint)))
      {
         float distance = Vector3.Distance(cur.transform.position, pos);
         if (distance < closestDistance)
         {
            closest = cur;
            closestDistance = distance;
         }
      }
      return closest;
   }

   //The waypoint after current in level order, round the loop
   public static autowaypoint GetNextWayPoint(autowaypoint current)
   {
      Object[] waypoints = FindObjectsOfType(typeof(autowaypoint));
      int i = System.Array.IndexOf(waypoints, current);
      return (autowaypoint)waypoints[(i + 1) % waypoints.Length];
   }

   public void Main()
   {
   }
}
