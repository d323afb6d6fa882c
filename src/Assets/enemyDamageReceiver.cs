using UnityEngine;


[System.Serializable]
[RequireComponent(typeof (Rigidbody))]
public class enemydamagereceiver : MonoBehaviour
{
   public float hitPoints = 100.0f;
   
   // How long after depletion the object blows up.
   public float detonationDelay = 0.0f;

   // Explosion to apply after detonation delay.
   public Transform explosion = null;

   public int pointsValue = 10;

   private GameObject[] gos; 

   // Replace the object with this on detonation
   public Rigidbody deadReplacement = null;

   public static int activeEnemies = 0;
   public static int enemiesKilled = 0;
   public void Start()
   { 
      activeEnemies++;
   }

   public void ApplyDamage(float damage)
   {
      if ( hitPoints <= 0.0f)         
         return;
      // Subtract damage
      hitPoints -= damage;
      // Detonate if killed
      if ( hitPoints <= 0.0f)
      {
         ParticleEmitter emitter  =  GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
	    if (emitter) emitter.emit = true;
         // Call "Detonate" in delay seconds
         Invoke("DelayedDetonate", detonationDelay);
	 
      }
   }

   public void DelayedDetonate()
   {
       BroadcastMessage("Detonate");
   }

   public void Detonate()
   {
      activeEnemies--;
      enemiesKilled++;
      Destroy( gameObject);
	  gos = GameObject.FindGameObjectsWithTag("ScoreCounter"); 
	 
	  foreach (GameObject go in gos) 
      { 
		go.SendMessage("addScore", pointsValue);
	  }
      
	   

      // Show detonation effect
      if ( explosion)
         Instantiate( explosion, transform.position, transform.rotation);

      if ( deadReplacement)
      {
         // Spawn a dead body that looks like the character when it's dead
         Rigidbody dead =  Instantiate( deadReplacement,transform.position,transform.rotation) as Rigidbody;
         dead.rigidbody.velocity = rigidbody.velocity;
         dead.angularVelocity = rigidbody.angularVelocity;
      }

      ParticleEmitter emitter  =  GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
      if (emitter)
      {
         emitter.emit = false;
         emitter.transform.parent = null;
      }
   }
	
   public void accuracy(){
		scoring.shotsHit++;
	}

   public void Main()
   {
   }
}
