/*
 * Keeps this object's health, lowers it when an ApplyDamage message arrives, and draws it near the
 * bottom-right corner unless the store screen is open. Start must run before Update, because
 * Update sets the pitch on the AudioSource it finds on the ScoreCounter-tagged object. Below 10
 * health, each frame lowers that pitch, broadcasts planeOn and slows time to 0.86. Otherwise it
 * restores them and broadcasts planeOff.
 */
using UnityEngine;

[System.Serializable]
public class healthmanager : MonoBehaviour
{
   public float fullHealth = 100.0f;
   public float currentHealth = 100.0f;
   private GameObject[] gos;
   public GUISkin mySkin;
   public static int damageTaken = 0;
   public GameObject gc;

   
   public bool audioSet = false;
   public AudioSource audioS  = null;
   public void Update()
   {
      if ( currentHealth < 10) 
      {
         audioS.pitch = 0.5f;
         BroadcastMessage("planeOn");

         // Skipping this when timeScale is 0 keeps an existing pause from being undone.
         if ( Time.timeScale != 0)

            Time.timeScale = 0.86f;
         

      }
      else 
      {
         audioS.pitch = 1.0f;
         BroadcastMessage("planeOff");
            if( Time.timeScale != 0)

               Time.timeScale = 1.0f;
        
      }
  }

  public void Start()
  {
     gc = GameObject.FindWithTag("ScoreCounter");
     audioS = gc.GetComponent(typeof(AudioSource)) as AudioSource;
  }
  
   public void ApplyDamage(object damageAmount)
   {
      // The amount arrives as an object and is unboxed to float, so it must be a boxed float; a
      // quarter is subtracted, e.g. 8 removes 2.
      currentHealth -= (float)damageAmount / 4; 
      
      // Static, so this total of rounded damage is shared by every instance.
      damageTaken += (int)Mathf.Round(((float)damageAmount / 4));
      BroadcastMessage("redOn");
	
	 
      if ( currentHealth <= 0)
      {
		scoring.failed = true;
         currentHealth = 0;
	 	 gos = GameObject.FindGameObjectsWithTag("ScoreCounter"); 
	 
	  
		foreach (GameObject go in gos) 
      { 
		 go.SendMessage("end");
	  }
	 
      }
	   currentHealth = Mathf.Round(currentHealth);
   }

   

public void OnGUI()
   {
      if (guicontroller.state != GUIStates.store)
      { 
         GUI.skin = mySkin;
         GUI.Box( new Rect (Screen.width - 110,Screen.height - 55,100,20),"Health: " + currentHealth );
      }
   }  
	
   public void Main()
   {
   }
}
