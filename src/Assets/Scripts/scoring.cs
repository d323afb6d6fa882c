using UnityEngine;
using System.Collections;

[System.Serializable]
public class scoring : MonoBehaviour
{
   private string startURL="http://www.northwindstudio.example/leaderboard/postscores.php?function=startGame&username=";
   /*The player's score*/
   public int score=0;
   /*How much time the player has in a wave*/
   public int timeLimit;
   /*Internal: Time in a wave that the wave ends*/
   public int endTime;
   /*Remaining time in a wave*/
   public int remainingTime;
   /*True if the player is out of time*/
   public static bool timeup=false;
   /*True if the player ran out of time*/
   public bool timeout=false;
   /*Internal: number of kills the player has in a row*/
   public int numMultiplier;
   /*Maximum times the number multiplier can be incremented*/
   public int numMultiplierMax=0;
   /*Internal: the player's score is multiplied by this*/
   public static float multiplier;
   /*How quickly the number multiplier increases*/
   public float addSpeed;
   /*How quickly the number multiplier decreases with time*/
   public float subtractSpeed;
   /*How frequently the number multiplier decreases with time*/
   public float subtractInterval;
   /*Internal: used in creating value above^^*/
   public float subtractTime;
   /*Amount of time the player spends in the current wave*/
   public float timeSpent=0;
   /*Multiplier as a result of time spent in wave*/
   public float timeBonus=0;
   /*Maximum amount of timeBonus*/
   public float timeBonusMax;
   /*Internal: must be false for the game to end*/
   public bool callEnd;
   public bool haveScores=false;

   public float bonus1=1.2f;
   public float bonus2=1.4f;
   public float bonus3=1.6f;
   public float bonus4=1.8f;
   public float bonus5=2f;
   /*Number of kills required to get bonus1*/
   public int numBonus1=10;
   /*Number of kills required to get bonus2*/
   public int numBonus2=15;
   /*Number of kills required to get bonus3*/
   public int numBonus3=21;
   /*Number of kills required to get bonus4*/
   public int numBonus4=28;
   /*Number of kills required to get bonus5*/
   public int numBonus5=36;
   /*Skin holding GUI style*/
   public GUISkin mySkin;
   public static float shotsFired=0;
   public static float shotsHit=0;
   public static bool failed=false;
   /*Shots fired in GUI code for playtesting*/
   public float shotsFired1=0;
   /*Shots hit in GUI code for playtesting*/
   public float shotsHit1=0;
   /*player accuracy*/
   public float accuracy=0;
   private bool gotName=false;
   public string userName=string.Empty;
   public bool startMenu;
   public bool submitScreen=true;
   public GUIStyle bodyText;
   public GUIStyle headerText;
   public void Start (){
      userName=PlayerPrefs.GetString("Player Name");
      callEnd=true;
      numMultiplier=0;
      multiplier=1;
      endTime= (int)Time.time + timeLimit;
      Time.timeScale=1;
      timeup=false;
      failed=false;
      timeout=false;
      timeBonus=1;
      subtractTime=Time.time+subtractInterval;
      startMenu=true;
   }
   //Called by the player to add to score
   public void addScore (int points){
      if (!timeup){
	 float newPoints=points*multiplier;
	 score=(int)(score+newPoints);
	 subtractTime=Time.time+subtractInterval;
	 if(numMultiplier<numMultiplierMax)
	    numMultiplier=(int)(numMultiplier+addSpeed);
      }		
   }
   //Called by the player to subtract from score
   public void subtractScore (int points){
      score-=points;
   }
   public void OnGUI (){
      if (guicontroller.state!=GUIStates.store){
	 GUI.skin=mySkin;
	 GUI.Box(new Rect(10,10,100,20),"Score: "+score);
	 GUI.Box(new Rect(Screen.width-105,10,100,20),"Time Left: "+remainingTime);//Time left indicator
	 GUI.Box(new Rect(Screen.width-105,30,100,20),"Multiplier: "+multiplier);
      }
      if (timeup && failed){
	 GUI.BeginGroup(new Rect(Screen.width/2f-100,10,200,200));
	 GUI.Box(new Rect(0,0,200,130),"Game Over! \n \n Your Score was "+score+"\n Accuracy : "+Mathf.Round((accuracy))+"%  , Bonus : "+Mathf.Round(10*accuracy)+"\n Enemies Killed : "+enemydamagereceiver.enemiesKilled+"\n Damage Taken : "+healthmanager.damageTaken);
	 if (GUI.Button(new Rect(50,105,100,20),"Try again?")){
	    Time.timeScale=1;
	    Application.LoadLevel(1);
	 }
	 GUI.EndGroup();
      } else if (timeup){
	 GUI.BeginGroup(new Rect(Screen.width/2f-100,10,200,200));
	 GUI.Box(new Rect(0,0,200,130),"Congratulations, You Won! \n \n Your Score was "+score+"\n Time Bonus : "+Mathf.Round(timeBonus)+"\n Accuracy : "+Mathf.Round((accuracy))+"%  , Bonus : "+Mathf.Round(10*accuracy)+"\n Enemies Killed : "+enemydamagereceiver.enemiesKilled+"\n Damage Taken : "+healthmanager.damageTaken);	
	 if (GUI.Button(new Rect(50,105,100,20),"Play Again?")){
	    Time.timeScale=1;
	    Application.LoadLevel(1);
	 }
	 GUI.EndGroup();
      }if(startMenu){
	 GUI.BeginGroup(new Rect(Screen.width/2f-170, 55, 340, 320));
	 Time.timeScale=0;
	 guicontroller.state=GUIStates.store;
	 GameObject player = GameObject.FindWithTag("Player");
	 player.BroadcastMessage("Freeze");
	 BroadcastMessage("Unlock");
	 if (gotName){
	    GUI.Box(new Rect(0,0,340,280), "");
	    GUI.Box(new Rect(0,0,340,280), "CubeShooter Arcade - Store Guide", headerText);
	    GUI.Box(new Rect(0,30,340,280),"As you defeat enemies you will gain money, and you can use that money in the store to buy weapons and ammo or to replenish your health. You have four weapon slots; the first contains a pistol, which has infinite ammo. The second and third hold your primary and secondary weapons, which are your main weapons. The fourth slot holds special weapons such as grenades and rocket launchers. To equip a weapon simply select one of the slots, then select the weapon that you wish to equip, then click on either 'purchase' or 'equip', depending on whether you have already bought the weapon. You can also buy ammo; to do this simply click on the weapon that you would like to buy ammo for and click th 'buy ammo button'. Finally, to replenish your health click the 'health' button but be warned; you can only buy health between waves and the cost of health increases with every purchase",bodyText);
	    if (GUI.Button(new Rect(120,290,100,20),"I'm Ready")){
	       startMenu=false;
	       BroadcastMessage("activateStore");
	    }
	 }else if (submitScreen){
	    GUI.Box(new Rect(85,0,170,80),"Submit Name to Continue");
	    userName = GUI.TextField (new Rect (95, 25, 150, 20), userName, 14);
	    if (!haveScores) highScores();
	    if (GUI.Button(new Rect(105,50,130,20),"Submit")){
	       if (userName==string.Empty)
		  userName="Anonymous";
	       PlayerPrefs.SetString("Player Name",userName);
	       gotName=true;
	       leaderboardtest.showScores=false;
	       leaderboardtest.showInput=false;
	       submitScreen=false;
	       StartCoroutine(sendStartGame());
	    }
	 }
	 GUI.EndGroup();
      }

   }

   public void Update (){
      if (wavecontroller.inWave){
	 if (Time.time>=subtractTime){
	    numMultiplier=(int)(numMultiplier-subtractSpeed);
	    subtractTime=Time.time+subtractInterval;
	 } 
	 if (numMultiplier<0)
	    numMultiplier=0;
	 remainingTime=(int)(endTime-Time.time);
	 if (remainingTime<=0){
	    timeout=true;
	    end();
	 }
	 if (remainingTime<0)
	    remainingTime=0;
      }
      if (numMultiplier>=numBonus5)
	 multiplier=bonus5;
      else if (numMultiplier>=numBonus4)
	 multiplier=bonus4;
      else if (numMultiplier>=numBonus3)
	 multiplier=bonus3;
      else if (numMultiplier>=numBonus2)
	 multiplier=bonus2;
      else if (numMultiplier>=numBonus1)
	 multiplier=bonus1;
      else 
	 multiplier=1;
      if (timeup == true && callEnd)
	 end();
      shotsFired1= shotsFired;
      shotsHit1=shotsHit;
      if (shotsFired != 0)
	 accuracy= (shotsHit/shotsFired)*100;
   }

   public void end (){
      if (callEnd){
	 SendMessage("Unlock");
	 timeup=true;
	 callEnd=false;
	 if (!failed)
	    calculateTimeBonus ();
	 Time.timeScale=0;
	 if (shotsFired>=50)
	    score += (int)Mathf.Round(10*accuracy);
      SendMessage("gameEnd",score.ToString());}

      GameObject player = GameObject.FindWithTag("Player");
      player.BroadcastMessage("Freeze");
   }

   public void calculateTimeBonus (){
      timeSpent=timeLimit-remainingTime;
      timeBonus=(timeLimit/timeSpent);
      if (timeBonus>timeBonusMax)
	 timeBonus=timeBonusMax;
      score=(int)(score*timeBonus);
   }

   public void changeEndTime (){
      endTime=(int)Time.time+remainingTime;
   }

   public IEnumerator sendStartGame (){
      string url = startURL + WWW.EscapeURL(userName);
      WWW start = new WWW(url);
      yield return start;
   }
   public void highScores(){
      this.gameObject.BroadcastMessage("getHighScores");
      leaderboardtest.showScores=true;
      leaderboardtest.showInput=true;
      haveScores=true;
   }


}
