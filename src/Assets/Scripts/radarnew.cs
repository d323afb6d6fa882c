/*
 * Draws a square radar overlay with one blip per object carrying the enemy tag, placed by distance
 * and bearing from the center object and turned with its heading. Start sizes and places the radar
 * once, then OnGUI draws the background and blips around that same stored center, with
 * DrawBlipsForEnemies choosing each blip texture and drawBlip placing it.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class radarnew : MonoBehaviour
{
   public Texture blip;
   public Texture blipChasing;
   public Texture radarBG;
   public Transform centerObject;
   public float mapScale=0.3f;
   public int mapSizePercent=15;
   public bool checkAIscript=true;
   public string enemyTag="Enemy";
   public radarLocationValues radarLocation=radarLocationValues.bottomLeft;
   private float mapWidth;
   private float mapHeight;
   private Vector2 mapCenter;
   public Vector2 mapCenterCustom;
   public void Start (){
      setMapLocation();
   }
   public void OnGUI (){	
      // The whole radar, blips included, is hidden while the GUI state is the store.
      if (guicontroller.state != GUIStates.store){
	 GUI.DrawTexture(new Rect(mapCenter.x-(mapWidth/2),mapCenter.y-(mapHeight/2),mapWidth,mapHeight),radarBG);
	 DrawBlipsForEnemies();
      }
   }
   public void drawBlip (object go, object aTexture){   
      Vector3 centerPos=centerObject.position;
      Vector3 itemPos=((GameObject)go).transform.position;
      float dist=Vector3.Distance(centerPos,itemPos);
      float dx=centerPos.x - itemPos.x;
      float dz=centerPos.z - itemPos.z;
      // Bearing of the enemy in screen terms, minus the center object's yaw so the radar turns
      // with it. At yaw 0 an enemy straight ahead on +z gives Atan2(0,-d)=180, so -90 degrees, cos
      // 0 and sin -1, and the blip sits directly above the center because GUI y grows downward.
      float degreeItem = Mathf.Atan2(dx,dz) * Mathf.Rad2Deg - 270 - centerObject.eulerAngles.y;
      float itemX=dist* Mathf.Cos(degreeItem*Mathf.Deg2Rad);
      float itemZ=dist* Mathf.Sin(degreeItem*Mathf.Deg2Rad);
      itemX=itemX*mapScale;
      itemZ=itemZ*mapScale;
      // Skips enemies whose scaled distance would pass the radar's radius; with a 150-pixel map
      // and scale 0.3 that limit is 250 world units.
      if (dist>(mapWidth*0.5f)/mapScale) 
	 return;
      GUI.DrawTexture(new Rect(mapCenter.x+itemX,mapCenter.y+itemZ,4,4),(Texture)aTexture);
   }
   public void DrawBlipsForEnemies (){
      var tempEnemies =new GameObject[] {};
      tempEnemies = GameObject.FindGameObjectsWithTag(enemyTag);
      foreach (var tempEnemy in tempEnemies) {
	 var txtr=blip;
	 if(checkAIscript){
	    // The first of the three AI components found, in this order, decides whether the chasing
	    // texture is used; an enemy with none keeps the normal blip.
	    var tempAI=(enemyainew)tempEnemy.GetComponent("enemyainew");
	    var tempAIbomber=(enemyaibomber)null;
	    var tempAIlauncher=(enemyailauncher)null;
	    if (tempAI==null)
	       tempAIbomber=(enemyaibomber)tempEnemy.GetComponent("enemyaibomber");
	    if (tempAIbomber==null)
	       tempAIlauncher=(enemyailauncher)tempEnemy.GetComponent("enemyailauncher");
	    if (tempAI!=null){
	       if(tempAI.isChasing)
		  txtr=blipChasing;
	    }else if (tempAIbomber!=null){
	       if(tempAIbomber.isChasing==true)
		  txtr=blipChasing;
	    }else if (tempAIlauncher!=null){
	       if(tempAIlauncher.isChasing==true)
		  txtr=blipChasing;
	    }
	 }
	 drawBlip(tempEnemy,txtr);
      }
   }
   public void setMapLocation (){
      // The square is sized from screen width alone and set once from Start. A 1000-pixel width at
      // 15 percent gives 150, and bottomLeft on an 800-pixel-high screen centers it at (75, 725).
      mapWidth=(Screen.width*mapSizePercent)/100f;
      mapHeight=mapWidth;
      if (radarLocation==radarLocationValues.topLeft)
	 mapCenter=new Vector2((mapWidth/2),(mapHeight/2));
      else if (radarLocation==radarLocationValues.topCenter)
	 mapCenter=new Vector2((Screen.width/2),(mapHeight/2));
      else if (radarLocation==radarLocationValues.topRight)
	 mapCenter=new Vector2(Screen.width-(mapWidth/2),(mapHeight/2));
      else if (radarLocation==radarLocationValues.middleLeft)
	 mapCenter=new Vector2((mapWidth/2),(Screen.height/2));
      else if (radarLocation==radarLocationValues.middleCenter)
	 mapCenter=new Vector2((Screen.width/2),(Screen.height/2));
      else if (radarLocation==radarLocationValues.middleRight)
	 mapCenter=new Vector2(Screen.width-(mapWidth/2),(Screen.height/2));
      else if (radarLocation==radarLocationValues.bottomLeft)
	 mapCenter=new Vector2((mapWidth/2),Screen.height-(mapHeight/2));
      else if (radarLocation==radarLocationValues.bottomCenter)
	 mapCenter=new Vector2((Screen.width/2),Screen.height-(mapHeight/2));
      else if (radarLocation==radarLocationValues.bottomRight)
	 mapCenter=new Vector2(Screen.width-(mapWidth/2),Screen.height-(mapHeight/2));
      else if (radarLocation==radarLocationValues.custom)
	 mapCenter=mapCenterCustom; 
   }


}
