/*
 * Drives a melee enemy that patrols autowaypoint points, chases a visible Decoy-tagged object or
 * else the Player, and deals damage after a delay once it is close. Each Update ends expired stun
 * and smoke effects, picks a target, and calls CanSeeTarget. CanSeeTarget stores the target's last
 * known position and distance, which the chase, attack and damage steps then read. Starting the
 * Attack animation launches the damagePlayer coroutine. That coroutine damages a target with a
 * healthmanager, or else a decoy through its damagereceiver.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemyainew : MonoBehaviour
{
   private int viewRange = 30;  //how far this script can "see"
   public int standardViewRange = 30;
   public int smokedViewRange = 6;
   public int smokedSpeed = 10;
   public int viewAngle = 30;  //how wide this script can "see"
   public int standardSpeed = 10;
   public int stunnedSpeed = 1;
   public Transform target; //the target's position will be used by this script
   public int wayPointBuffer = 5;
   public int targetBuffer = 5;
   
   public int hearRange = 7; //how close the agent has to be to the target to automatically spot them
   public bool debugMode = false;
   public bool isChasing = false;
   public bool isChasingTarget = false;
   public bool isWalking = false;
   public bool isAttacking = false;
   public float Damage = 1.0f;
   /// <summary>
   /// Seconds before a hit lands, scaled by the animation speed in damagePlayer.
   /// </summary>
   public float damageDelay;
   private GameObject decoy;
   private float animSpeed;
   
   Animation animate;
	
   Vector3 lastTargetPosition = new Vector3(0,0,0);
   private bool isLastTargetPositionTarget;
   private bool isTargetPosition;
   private int targetDistance = 0;
   private int lastTargetDistance = 0;
   private int wayPointDistance = 0;
	
   public autowaypoint wayPoint;
	

   private ParticleEmitter emitter;
  
   private int speed = 10;
   
   private float stunRecoverTime = 0.0f;
   private bool  stunned = false;

   private float smokeRecoverTime = 0.0f;
   private bool smoked = false;
  
   public GameObject[] enemies;
	
   public void Start()
   {	
      // animSpeed is read once and divides damageDelay, so a missing animationspeedmodifier child
      // makes this lookup fail.
      animSpeed =  (gameObject.GetComponentInChildren(typeof(animationspeedmodifier)) as animationspeedmodifier).animateSpeed;
   
   	  viewRange = standardViewRange;
	  if( target == null && (GameObject.FindWithTag("Player") )) 
	  {
		   target = GameObject.FindWithTag("Player").transform;
           emitter = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
		   (emitter.GetComponent(typeof(ParticleAnimator)) as ParticleAnimator).autodestruct = false;
	  }

      speed = standardSpeed;   

      enemies = null;

      animate = transform.FindChild("CubeModel").GetComponent("Animation") as Animation;
      animate = GetComponentInChildren(typeof(Animation)) as Animation;
   }
  
   public void Update()
   {
      
      // Recovery waits until Time.time exceeds the stored time, e.g. stun(2) at 4 ends after 6.
      if (stunned && Time.time > stunRecoverTime)
      {
         speed = standardSpeed;
         stunned = false;
      }

      if (smoked && Time.time > smokeRecoverTime)
      {
         viewRange = standardViewRange;
         smoked = false;
         speed = standardSpeed;
      }

      
      decoy = GameObject.FindWithTag("Decoy");

      
      // Checking the decoy first also refreshes lastTargetPosition when it is seen, before the
      // real target is checked.
      if( decoy != null && CanSeeTarget(decoy.transform))
      {
         target = decoy.transform;
      }
      else
      {
         target = GameObject.FindWithTag("Player").transform;
      }

      if (target == null)
      {
         Debug.Log("No Target Exists... exiting update()");
         return;
      }
      
      // Cleared each frame so the animation choice below reflects only this frame's decisions.
      isWalking = false;
      isChasing = false;
      isChasingTarget  = false;
      isAttacking  = false;

      
      if( CanSeeTarget( target ) )
      {
         if (debugMode) Debug.Log("Can See Target");

         isChasing = true;
         isChasingTarget = true;
         wayPoint = null;
         
         // Beyond targetBuffer the enemy closes in; within it, it stands still and attacks without
         // turning.
         if ( lastTargetDistance > targetBuffer)
         {
            if (debugMode) Debug.Log("Move Toward Target");
            MoveToward( lastTargetPosition);   
         } else
         {
            isAttacking = true; 
         }
         
         if (!emitter)
         {
            emitter = GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter;
         }

      }

      // Patrol runs whenever no target was seen or heard; emission is switched off here.
      if (!isChasing)
      {
         if (emitter) emitter.emit = false;
         if (wayPoint == null)
         {
            wayPoint = autowaypoint.FindClosest(transform.position);
         }
      
         wayPointDistance = (int) Vector3.Distance(wayPoint.transform.position, transform.position);
         
         // e.g. with wayPointBuffer 5, a truncated distance of 4 advances to the next point before
         // moving.
         if (wayPointDistance < wayPointBuffer)
         {
            wayPoint = autowaypoint.GetNextWayPoint(wayPoint);
         }
         MoveToward( wayPoint.transform.position ); 
      }

      if (animate == null)
      {
         return;
      }

      if (isWalking)
      {
         
         if (!animate.IsPlaying("Walk")) animate.CrossFade("Walk");
      
      }
      else if (isAttacking)
      {
         animate.Stop("Walk");

         
         if (!animate.IsPlaying("Attack"))
         {
            animate.CrossFade("Attack");
            // A new damage coroutine starts each time Attack begins, so hits follow the
            // animation's pace.
            StartCoroutine(damagePlayer());
         }
      }
   }
   public void MoveToward( Vector3 pos )
   {
      // No turning or moving while Drillarm plays.
      if (animate == null || !animate.IsPlaying("Drillarm"))
      {
         Quaternion  rotation = Quaternion.LookRotation(pos - transform.position, Vector3.up);
            
         transform.rotation = Quaternion.Slerp( transform.rotation, rotation, Time.deltaTime * 2 );
         // speed times deltaTime gives a per-second rate along local forward.
         Vector3 forward =  transform.TransformDirection( 0 , 0 , speed);
         rigidbody.MovePosition( rigidbody.position+ forward*Time.deltaTime );
         isWalking = true;
         isAttacking = false;
      }
   }
   
   /// <summary>
   /// Combines a sight cone with a line-of-sight check and a hearing radius. When either succeeds,
   /// it records position and distance. The final distance is measured to the stored position even
   /// if nothing was detected.
   /// </summary>
   public bool CanSeeTarget(Transform aTarget)
   {
      bool visLog = true;

      bool visible = false;
      RaycastHit hit = new RaycastHit();
      
      isTargetPosition = false;
      
      float angle = Vector3.Angle(aTarget.position - transform.position, transform.forward);
      targetDistance =  (int) Vector3.Distance(transform.position, aTarget.position);
      
      if (targetDistance < viewRange && Mathf.Abs(angle) < viewAngle)
      {
      	// Only a ray that reaches the target itself counts; an obstacle in between hides it.
      	if (Physics.Linecast(transform.position, aTarget.position, out hit) && hit.transform == aTarget)
      	{
      	   isTargetPosition = true;
      	   
      	   visLog = true;
      	   visible = true;
         
      	   lastTargetPosition = aTarget.position;
      	   lastTargetDistance = targetDistance;	
      	}
     }

      // Within hearRange the target is detected regardless of facing or walls.
      if (targetDistance < hearRange)
      {
         isTargetPosition = true;
         
         visLog = true;
         visible = true;

         lastTargetPosition = aTarget.position;
         lastTargetDistance = targetDistance;
      }

	  lastTargetDistance = (int) Vector3.Distance(transform.position, lastTargetPosition);

      // Returns true only when this call saw or heard the target, because isTargetPosition is
      // never true without visible.
      if ( visible == visLog || (isTargetPosition == visLog && lastTargetDistance > targetBuffer)  )
      {
         return true;
      }
      
      isTargetPosition = false;
      
      return false;
   }

   public void stun (float stunTime)
   {
      speed = stunnedSpeed;
      stunRecoverTime = Time.time + stunTime;
      stunned = true;
   }

   public void smoke (float smokeTime)
   {
      // Smoke both shortens sight and changes speed until smokeRecoverTime.
      viewRange  = smokedViewRange;
      
      speed = smokedSpeed;
      smokeRecoverTime = Time.time + smokeTime;
      smoked = true;
   }

   /// <summary>
   /// Waits damageDelay/animSpeed seconds, e.g. 0.5/2 gives 0.25. It then uses the latest
   /// targetDistance, which may have changed during the wait. Damage*4 is passed because
   /// ApplyDamage removes a quarter, so Damage 1 costs 1 health. The extra 4 units of reach let a
   /// target just outside targetBuffer still be hit.
   /// </summary>
   public IEnumerator damagePlayer ()
   {
      yield return new WaitForSeconds(damageDelay/animSpeed);
      healthmanager healthManager;
      healthManager =  target.GetComponent("healthmanager") as healthmanager;
      if (healthManager != null && targetDistance <= targetBuffer + 4)
         healthManager.ApplyDamage(Damage * 4);

         else if(healthManager == null)
         {
            // A target without a healthmanager is treated as the decoy found this frame and takes
            // Damage unscaled.
            damagereceiver decoyDM;
            decoyDM = decoy.GetComponent("damagereceiver") as damagereceiver;
            decoyDM.ApplyDamage(Damage);
         }
   }
   public void Main()
   {
   }
}
