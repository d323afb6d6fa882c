/*
 * Runs the wave sequence. Once no spawner is active, no enemies remain and waveAdd is set, Update
 * starts startWave for the next index and advances curWave. startWave clears waveAdd and shows a
 * countdown, then sets the static inWave flag, starts every spawner with that index and sets
 * waveAdd again. OnGUI shows the wave number during a wave and the countdown text between waves,
 * and shows neither in the store state or when scoring.timeup is set.
 */
using System;
using System.Collections;

[Serializable]
public class wavecontroller : UnityEngine.MonoBehaviour
{
    public static bool inWave = true;
    public UnityEngine.GameObject[] spawners;
    public int numWaves;
    public int waveInterval;
    public int curWave;
    public bool waveAdd;
    public bool waveActive;
    public UnityEngine.GUIStyle gStyle;
    public UnityEngine.GUIStyle gStyleBig;
    public string waveDisplay;
    public int displayTime;
    public UnityEngine.GUISkin mySkin;
    public wavecontroller()
    {
        this.curWave = 0;
        this.waveAdd = true;
        this.waveActive = false;
        this.waveDisplay = string.Empty;
    }

    public virtual void Update()
    {
        if ((wavespawn.activeSpawners == 0) && ((enemydamagereceiver.activeEnemies == 0) && this.waveAdd))
        {
            if (this.curWave < this.numWaves)
            {
                if (this.curWave != 0)
                {
                    this.waveDisplay = (("Wave " + this.curWave) + " Complete!");
                }
                wavecontroller.inWave = false;
                this.StartCoroutine_Auto(this.startWave(this.curWave));
                this.curWave = (this.curWave + 1);
            }
            else
            {
                if ((this.curWave == this.numWaves))
                {
                    // curWave is not advanced here, so this message is sent on each frame the
                    // conditions hold after the last wave.
                    this.SendMessage("end");
                }
            }
        }
    }

    public virtual IEnumerator startWave(int w)
    {
        // This runs before Update increments curWave, because a coroutine executes synchronously
        // up to its first yield. With curWave 0 it gives 1, which matches the "Wave 1" label shown
        // once curWave has advanced.
        int nextWave = (this.curWave + 1);
        this.waveActive = false;
        this.waveAdd = false;
        yield return new UnityEngine.WaitForSeconds(this.displayTime);
        this.waveDisplay = ("Starting Wave " + nextWave + "!");
        yield return new UnityEngine.WaitForSeconds(this.displayTime);
        // Shows one number per second. For example, a waveInterval of 3 shows 3..., 2..., 1...
        for (int countdown = this.waveInterval; countdown > 0; countdown = (countdown - 1))
        {
            this.waveDisplay = (countdown + "...");
            yield return new UnityEngine.WaitForSeconds(1);
        }
        this.waveDisplay = "Wave Start!";
        yield return new UnityEngine.WaitForSeconds(1);
        wavecontroller.inWave = true;
        this.SendMessage("changeEndTime");
        for (int i = 0; (i < this.spawners.Length); i = (i + 1))
        {
            ((wavespawn)this.spawners[i].GetComponent("wavespawn")).startWave(w);
        }
        this.waveAdd = true;
        this.waveActive = true;
    }

    public virtual void OnGUI()
    {
        UnityEngine.GUI.skin = this.mySkin;
        if (((guicontroller.state == GUIStates.store) || scoring.timeup))
        {
        }
        else
        {
            if (this.waveActive)
            {
                UnityEngine.GUI.Label(new UnityEngine.Rect((UnityEngine.Screen.width / 2) - 50, 10, 100, 20), ("Wave " + this.curWave), this.gStyle);
            }
            else
            {
                if ((this.waveDisplay != string.Empty))
                {
                    UnityEngine.GUI.Label(new UnityEngine.Rect((UnityEngine.Screen.width / 2) - 250, (UnityEngine.Screen.height / 2) - 20, 500, 40), this.waveDisplay, this.gStyleBig);
                }
            }
        }
    }

    public void Main()
    {
    }
}
