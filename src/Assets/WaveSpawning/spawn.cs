/*
 * Creates a copy of SpawnCharacter at this object's position and rotation every SpawnTime seconds
 * until the limit is reached; the Start coroutine keeps waking after that.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
        
public class spawn : MonoBehaviour 
{
	
  public GameObject SpawnCharacter;
  public int SpawnTime = 1;
  public int spawnNumber;

  private int spawned;

  public IEnumerator Start()
  {
	  for(;;)
      {
		  // Because of <=, spawnNumber + 1 copies are made, e.g. 3 gives 4.
		  if (spawned <= spawnNumber) spawnChar();
	      
        yield return new WaitForSeconds(SpawnTime);

			
      }
  }
	
	public void spawnChar()
	{
			 Instantiate(SpawnCharacter, transform.position, transform.rotation);
			
				spawned ++;
	}

		
		
   public void Main()
   {
   }
}
