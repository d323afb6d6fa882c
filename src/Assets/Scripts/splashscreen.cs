/*
 * Runs the title screen: a logo with a loading label shows first, a menu with About and Controls
 * panels replaces it after logoTime seconds, and the Start button waits for scene index 1 to be
 * streamable while animating dots, then loads it. The flags standard, loading, about and controls
 * select what OnGUI draws, with standard checked before loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class splashscreen : MonoBehaviour
{
   public Texture logoTexture;
   public Texture headerTexture;
   public int logoTime = 3;
   public GUIStyle buttonStyle;
   public GUIStyle headerStyle;
   public GUIStyle textStyle;
   public bool standard = false;
   public bool loading = true;
   public string loadingString = "...";
   public int loadingStringInt = 3;
   public bool about = true;
   public bool controls = false;

   public IEnumerator Start (){
      yield return new WaitForSeconds(logoTime);
      // Until this runs, loading is already true, so OnGUI shows the logo with the loading label.
      standard = true;
   }

   public IEnumerator LoadNewLevel (){
      about = false;
      controls = false;
      // Clearing standard drops OnGUI back to the logo and loading label branch.
      standard = false;
      loading = true;
      // Polls every 0.3 seconds; the counter cycles 3, 0, 1, 2, 3, so the label goes from three
      // dots to none and back up by one dot per step.
      while (!Application.CanStreamedLevelBeLoaded(1)){
	 if (loadingStringInt == 3) {
	    loadingString = string.Empty;
	    loadingStringInt = 0;
	 }else if (loadingStringInt == 0) {
	    loadingString = ".";
	    loadingStringInt = 1;
	 }else if (loadingStringInt ==1) {
	    loadingString = "..";
	    loadingStringInt = 2;
	 }else if (loadingStringInt ==2) {
	    loadingString = "...";
	    loadingStringInt = 3;
	 }
	 yield return new WaitForSeconds(0.3f);
      }
      Application.LoadLevel(1);
   }
   public void OnGUI (){
      if (standard) {
	 // All menu rectangles use fixed pixel coordinates inside a 600 by 450 area at the top left,
	 // whatever the screen size.
	 GUI.DrawTexture(new Rect(0,0,600,450),headerTexture);
	 if (GUI.Button(new Rect(240,200,120,40),"Start",buttonStyle)) {
	    StartCoroutine(LoadNewLevel());
	    Debug.Log("Start");
	 }
	 if (GUI.Button(new Rect(115,200,120,40),"About",buttonStyle)) {
	    // About and Controls each clear the other's flag, so at most one panel shows after a
	    // click.
	    controls = false;
	    about = true;
	    Debug.Log("About");
	 }
	 if (GUI.Button(new Rect(365,200,120,40),"Controls",buttonStyle)) {
	    controls = true;
	    about = false;
	    Debug.Log("Controls");
	 }
	 if (about) {
	    GUI.Box(new Rect(120,250,360,180), " ");
	    GUI.Label(new Rect(120,250,360,190),"About", headerStyle);
	    GUI.Label(new Rect(120,260,360,180),"CubeShooter Arcade is a Wave-Defense shooter in which the player must defend against hordes of cubular attackers using only their wits, reflexes, and an alarming amount of firepower. Fight through 25 exciting waves and choose from 17 weapons in a fight for survival unlike anything you have experienced before! \n\n Created by Northwind Studio \nAll Rights Reserved www.northwindstudio.example", textStyle);
	 }
	 if (controls) {
	    GUI.Box(new Rect(160,250,280,180), " ");
	    GUI.Label(new Rect(160,250,280,180),"Controls", headerStyle);
	    GUI.Label(new Rect(160,260,280,170),"w/a/s/d - move \nspacebar - jump\nleft mouse button - shoot\nright mouse button \t- aim\ntab or q - access store \nshift - sprint\nnumber keys 1-4 - switch weapon\nescape - pause/free cursor", textStyle);
	 }
      } else if (loading){
	 GUI.DrawTexture(new Rect(0,0,600,450),logoTexture);
	 GUI.Label(new Rect(490,390,100,20),"Loading"+loadingString);
      } else
	 GUI.DrawTexture(new Rect(0,0,600,450),logoTexture);
   }
   public void Update (){
      if (loading){
	 return;
      }
   }
}
