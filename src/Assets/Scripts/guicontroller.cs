using UnityEngine;

[System.Serializable]
public class guicontroller : MonoBehaviour
{
   /*What the GUI shows now; the HUD hides itself while it is store*/
   public static GUIStates state = GUIStates.startup;

   public void Main()
   {
   }
}
