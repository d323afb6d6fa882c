/*
 * Runs an in-game weapon store with Unity's immediate-mode GUI. Start collects the weapons tagged
 * Sidearm, Primary and Special, sorts each group by cost, and builds parallel per-slot arrays of
 * names, captions, labels and stats. Each array ends with one extra entry for the object tagged
 * nullWeapon, which means the slot is empty. Update opens and closes the store with the
 * AccessStore button and pays wave earnings into money between waves. While the store is open,
 * OnGUI draws the grids and buttons every frame. A purchase stays tentative (purchasedInSession)
 * until exitStore commits it, and Cancel rolls back to the snapshot that backupWeapons takes in
 * activateStore.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityScript.Lang;

[Serializable]
public class store : MonoBehaviour
{
	/// <summary>
	/// Static flag shared across instances. Update uses it to decide whether AccessStore opens or
	/// closes the store, and OnGUI draws nothing while it is false.
	/// </summary>
	public static bool storeActive = false;

	public Texture storeImage;

	/// <summary>
	/// Found by the Player tag in Start; its healthmanager is what the health button changes.
	/// </summary>
	private GameObject player;

	private healthmanager playerhealth;

	public int healthAdd;

	/// <summary>
	/// Current price of one health purchase; each purchase raises it by hcostAdd, e.g. 100 then 150
	/// then 200 with hcostAdd 50.
	/// </summary>
	public int healthCost;

	public int hcostAdd;

	public int money;

	/// <summary>
	/// Earnings gathered by addScore during a wave; Update moves them into money once
	/// wavecontroller.inWave is false.
	/// </summary>
	public int waveMoney;

	public int startMoney;

	/// <summary>
	/// The three backup fields are captured by backupWeapons when the store opens and written back
	/// by restoreWeapons on Cancel.
	/// </summary>
	private int moneyBackup;

	private float healthBackup;

	private int healthCostBackup;

	/// <summary>
	/// Weapons whose purchased flag was cleared by Sell in this session, so that Cancel can set the
	/// flag again. Replaced with a new list on each store opening.
	/// </summary>
	private List<weaponstats> soldInSession;

	/// <summary>
	/// Maps a gun component to its clip count before the first ammo purchase of the session;
	/// restoreWeapons writes these values back.
	/// </summary>
	private Dictionary<object, object> clipsBackup;

	/// <summary>
	/// Its stats fill the last entry of every slot list, and setWeapons installs it in any slot
	/// whose equipped index equals the list length.
	/// </summary>
	private GameObject nullWeapon;

	public GUIStyle toolTipGStyle;

	public GUIStyle storeStyle;

	public GUIStyle textBottomStyle;

	public GUIStyle labelStyle;

	public GUIStyle titleStyle;

	/// <summary>
	/// Equipped indices into the slot lists; a value equal to the weapon count (the trailing null
	/// entry) marks the slot as empty.
	/// </summary>
	private int equippedSidearm;

	private int equippedPrimary;

	private int equippedSecondary;

	private int equippedSpecial;

	/// <summary>
	/// infoString, gunName and gunCost are filled by pickWeaponStats for the info panel; OnGUI then
	/// overwrites gunCost with the price or resale value shown next to Sell.
	/// </summary>
	private string infoString;

	private string gunName;

	private int gunCost;

	public int ammoCost;

	public GameObject weapon;

	private weaponstats selectedStats;

	/// <summary>
	/// Captions of the four slot tabs; updateSlots rewrites them from the equipped indices.
	/// </summary>
	private string[] slots;

	/// <summary>
	/// Tab chosen in the slot grid: 0 sidearm, 1 primary, 2 secondary, 3 special. It picks which
	/// weapon grid is drawn and which arrays the helpers read.
	/// </summary>
	private int selectedSlot;

	private GameObject[] sidearms;

	private string[] sidearmNames;

	private GUIContent[] sidearmGUIContent;

	/// <summary>
	/// Highlighted cell in the sidearm grid; it only becomes the equipped weapon when equipWeapon
	/// runs.
	/// </summary>
	private int selectedSidearm;

	/// <summary>
	/// Despite the names, the four *Backup indices hold the equipped indices, not the grid
	/// selections.
	/// </summary>
	private int selectedSidearmBackup;

	private string[] sidearmLabels;

	private weaponstats[] sidearmWeaponStats;

	private GameObject[] primaries;

	private string[] primaryNames;

	private GUIContent[] primaryGUIContent;

	private Texture[] primaryTextureSelected;

	private int selectedPrimary;

	private int selectedPrimaryBackup;

	private string[] primaryLabels;

	private weaponstats[] primaryWeaponStats;

	/// <summary>
	/// Secondary arrays are built from the primaries list and hold the same weaponstats objects, so
	/// ownership is shared between the two slots.
	/// </summary>
	private GUIContent[] secondaryGUIContent;

	private Texture[] secondaryTextureSelected;

	private int selectedSecondary;

	private int selectedSecondaryBackup;

	private string[] secondaryLabels;

	private weaponstats[] secondaryWeaponStats;

	private GameObject[] specials;

	private string[] specialNames;

	private GUIContent[] specialGUIContent;

	private int selectedSpecial;

	private int selectedSpecialBackup;

	private string[] specialLabels;

	private weaponstats[] specialWeaponStats;

	private Rect storeBox;

	public int storeWidth;

	public int storeHeight;

	/// <summary>
	/// Kept as a float so that count / weaponListXCount is fractional and Mathf.Ceil gives the
	/// number of grid rows.
	/// </summary>
	private float weaponListXCount;

	private int weaponListButtonWidth;

	public int weaponListButtonHeight;

	public int weaponListHeight;

	public int weaponListYOff;

	/// <summary>
	/// The list rects below are relative to storeBox because they are drawn inside its GUI group.
	/// </summary>
	private Rect sidearmsListBox;

	private Rect primaryListBox;

	private Rect secondaryListBox;

	private Rect specialListBox;

	public Texture weaponListTexture;

	private Rect weaponListBox;

	public int weaponListBoxBuffer;

	private Rect slotsBox;

	private Rect slotsBackgroundBox;

	private Rect infoBox;

	private Rect purchaseBox;

	public int purchaseBoxHeight;

	private Rect moneyBox;

	private Rect buttonBox;

	/// <summary>
	/// Defaults for the layout sizes; Start replaces every selected index.
	/// </summary>
	public store()
	{
		slots = new string[]
		{
			"Sidearm",
			"Primary",
			"Secondary",
			"Special"
		};
		selectedSidearm = 0;
		selectedPrimary = -1;
		selectedSecondary = -1;
		selectedSpecial = -1;
        storeWidth = 500;
        storeHeight = 310;
        weaponListXCount = 5f;
        weaponListButtonWidth = 100;
        weaponListButtonHeight = 50;
        weaponListHeight = 200;
        weaponListYOff = 5;
        weaponListBoxBuffer = 30;
        purchaseBoxHeight = 150;
	}

	/// <summary>
	/// Each slot list is sized weapon count + 1 so the null entry fits at index count. Equipped and
	/// selected indices start on that entry for primary, secondary and special, and at 0 (the
	/// cheapest sidearm) for the sidearm.
	/// </summary>
	public void Start()
	{
		player = GameObject.FindWithTag("Player");
		playerhealth = (healthmanager)player.GetComponent(typeof(healthmanager));
		weaponstats weaponStats = null;
		int i = 0;
		money = startMoney;
		// With no sidearms, index 0 is the null entry, so equippedSidearm = 0 still means an empty
		// slot.
		sidearms = sortWeapons(GameObject.FindGameObjectsWithTag("Sidearm"));
		sidearmNames = new string[sidearms.Length + 1];
		sidearmGUIContent = new GUIContent[sidearms.Length + 1];
		sidearmLabels = new string[sidearms.Length + 1];
		sidearmWeaponStats = new weaponstats[sidearms.Length + 1];
		nullWeapon = GameObject.FindWithTag("nullWeapon");
		weaponstats nullStats = (weaponstats)nullWeapon.GetComponentInChildren(typeof(weaponstats));
		i = 0;
		foreach (GameObject w in sidearms)
		{
			weaponStats = (weaponstats)w.GetComponentInChildren(typeof(weaponstats));
			sidearmNames[i] = weaponStats.description;
			sidearmGUIContent[i] = new GUIContent(weaponStats.description, weaponStats.tooltip);
			sidearmLabels[i] = buildLabel(weaponStats);
			sidearmWeaponStats[i] = weaponStats;
			i = i + 1;
		}
		// After the loop, i equals sidearms.Length, which is the index reserved for the empty-slot
		// entry.
		sidearmNames[i] = nullStats.description;
		sidearmGUIContent[i] = new GUIContent(nullStats.description, nullStats.tooltip);
		sidearmLabels[i] = buildLabel(nullStats);
		sidearmWeaponStats[i] = nullStats;
		selectedSidearm = 0;
		equippedSidearm = 0;
		primaries = sortWeapons(GameObject.FindGameObjectsWithTag("Primary"));
		primaryNames = new string[primaries.Length + 1];
		primaryGUIContent = new GUIContent[primaries.Length + 1];
		primaryTextureSelected = new Texture[primaries.Length + 1];
		primaryLabels = new string[primaries.Length + 1];
		primaryWeaponStats = new weaponstats[primaries.Length + 1];
		secondaryGUIContent = new GUIContent[primaries.Length + 1];
		secondaryTextureSelected = new Texture[primaries.Length + 1];
		secondaryLabels = new string[primaries.Length + 1];
		secondaryWeaponStats = new weaponstats[primaries.Length + 1];
		i = 0;
		foreach (GameObject w in primaries)
		{
			weaponStats = (weaponstats)w.GetComponentInChildren(typeof(weaponstats));
			primaryNames[i] = weaponStats.description;
			primaryGUIContent[i] = new GUIContent(weaponStats.description, weaponStats.tooltip);
			primaryTextureSelected[i] = weaponStats.iconUnpurchased;
			primaryLabels[i] = buildLabel(weaponStats);
			primaryWeaponStats[i] = weaponStats;
			secondaryTextureSelected[i] = weaponStats.iconUnpurchased;
			secondaryGUIContent[i] = new GUIContent(weaponStats.description, weaponStats.tooltip);
			secondaryLabels[i] = buildLabel(weaponStats);
			secondaryWeaponStats[i] = weaponStats;
			i = i + 1;
		}
		primaryNames[i] = nullStats.description;
		primaryGUIContent[i] = new GUIContent(nullStats.description, nullStats.tooltip);
		primaryLabels[i] = buildLabel(nullStats);
		primaryWeaponStats[i] = nullStats;
		secondaryGUIContent[i] = new GUIContent(nullStats.description, nullStats.tooltip);
		secondaryLabels[i] = buildLabel(nullStats);
		secondaryWeaponStats[i] = nullStats;
		// Setting the index to i (= primaries.Length) starts both the primary and secondary slots
		// empty.
		selectedPrimary = i;
		equippedPrimary = i;
		selectedSecondary = i;
		equippedSecondary = i;
		specials = sortWeapons(GameObject.FindGameObjectsWithTag("Special"));
		specialNames = new string[specials.Length + 1];
		specialGUIContent = new GUIContent[specials.Length + 1];
		specialLabels = new string[specials.Length + 1];
		specialWeaponStats = new weaponstats[specials.Length + 1];
		i = 0;
		foreach (GameObject w in specials)
		{
			weaponStats = (weaponstats)w.GetComponentInChildren(typeof(weaponstats));
			specialNames[i] = weaponStats.description;
			specialGUIContent[i] = new GUIContent(weaponStats.description, weaponStats.tooltip);
			specialLabels[i] = buildLabel(weaponStats);
			specialWeaponStats[i] = weaponStats;
			i = i + 1;
		}
		specialNames[i] = nullStats.description;
		specialGUIContent[i] = new GUIContent(nullStats.description, nullStats.tooltip);
		specialLabels[i] = buildLabel(nullStats);
		specialWeaponStats[i] = nullStats;
		selectedSpecial = i;
		equippedSpecial = i;
	}

	/// <summary>
	/// Runs on every OnGUI pass, so the layout follows the current screen size. Example on
	/// 1920x1080: storeBox x = 960 - 250 = 710 and y = 540 - 155 + 20 = 405. Each list is 5 x 100 =
	/// 500 wide at x = 250 - 250 = 0, and 7 weapons need ceil(7 / 5) = 2 rows, which is 100 high.
	/// </summary>
	public void calculateGUILayout()
	{
        storeBox = new Rect(Screen.width / 2 - storeWidth / 2, Screen.height / 2 - storeHeight / 2 + 20, storeWidth, storeHeight);
        sidearmsListBox = new Rect(storeBox.width / 2 - weaponListXCount * weaponListButtonWidth / 2, weaponListYOff, weaponListXCount * weaponListButtonWidth, weaponListButtonHeight * Mathf.Ceil(sidearms.Length / weaponListXCount));
        primaryListBox = new Rect(storeBox.width / 2 - weaponListXCount * weaponListButtonWidth / 2, weaponListYOff, weaponListXCount * weaponListButtonWidth, weaponListButtonHeight * Mathf.Ceil(primaries.Length / weaponListXCount));
        secondaryListBox = new Rect(storeBox.width / 2 - weaponListXCount * weaponListButtonWidth / 2, weaponListYOff, weaponListXCount * weaponListButtonWidth, weaponListButtonHeight * Mathf.Ceil(primaries.Length / weaponListXCount));
        specialListBox = new Rect(storeBox.width / 2 - weaponListXCount * weaponListButtonWidth / 2, weaponListYOff, weaponListXCount * weaponListButtonWidth, weaponListButtonHeight * Mathf.Ceil(specials.Length / weaponListXCount));
        // The frame around the grids is always sized from the primaries count plus
        // weaponListBoxBuffer, whichever slot is shown. Each box below is placed from the bottom
        // or right edge of the one before it.
        weaponListBox = new Rect(storeBox.width / 2 - weaponListXCount * weaponListButtonWidth / 2 - 5, weaponListYOff - 5, weaponListXCount * weaponListButtonWidth + 10, weaponListButtonHeight * Mathf.Ceil(primaries.Length / weaponListXCount) + weaponListBoxBuffer);
        slotsBox = new Rect(storeBox.width / 2 - 4 * weaponListButtonWidth / 2, weaponListBox.y + weaponListBox.height, 4 * weaponListButtonWidth, weaponListButtonHeight);
        slotsBackgroundBox = new Rect(storeBox.width / 2 - 4 * weaponListButtonWidth / 2 - 5, weaponListBox.y + weaponListBox.height, 4 * weaponListButtonWidth + 10, weaponListButtonHeight + 5);
        // Continuing the 7-primary example: weaponListBox is 130 high, the slots background ends
        // at 130 + 55, so infoBox gets 310 - 185 - 10 = 115 of height and 510 / 3.5 ≈ 145.7 of
        // width.
        infoBox = new Rect(weaponListBox.x + 10, slotsBackgroundBox.y + slotsBackgroundBox.height + 10, weaponListBox.width / 3.5f, storeBox.height - slotsBackgroundBox.y - slotsBackgroundBox.height - 10);
        purchaseBox = new Rect(infoBox.x + infoBox.width + 5, infoBox.y + 5, 2 * weaponListButtonWidth, purchaseBoxHeight);
        moneyBox = new Rect(purchaseBox.x + purchaseBox.width + 30, purchaseBox.y + purchaseBox.height + 23, 80, 22);
	}

	/// <summary>
	/// Compares each equipped index with the list length to choose between a "Select" prompt and
	/// the equipped weapon's name. The secondary slot reads primaryNames because it shares the
	/// primaries list.
	/// </summary>
	public void updateSlots()
	{
		if (equippedSidearm == sidearms.Length)
		{
			slots[0] = "Select\n Sidearm";
		}
		else
		{
			slots[0] = "Sidearm:\n" + sidearmNames[equippedSidearm];
		}
		if (equippedPrimary == primaries.Length)
		{
			slots[1] = "Select\n Primary";
		}
		else
		{
			slots[1] = "Primary:\n" + primaryNames[equippedPrimary];
		}
		if (equippedSecondary == primaries.Length)
		{
			slots[2] = "Select\n Secondary";
		}
		else
		{
			slots[2] = "Secondary:\n" + primaryNames[equippedSecondary];
		}
		if (equippedSpecial == specials.Length)
		{
			slots[3] = "Select \n Special";
		}
		else
		{
			slots[3] = "Special:\n" + specialWeaponStats[equippedSpecial].description;
		}
	}

	public void Update()
	{
		// The store opens only when scoring.timeup is false. A second press closes it through
		// exitStore with no rollback, which is the same as Done.
		if (Input.GetButtonDown("AccessStore") && !storeActive && !scoring.timeup)
		{
			activateStore();
		}
		else
		{
			if (Input.GetButtonDown("AccessStore") && storeActive)
			{
				exitStore();
			}
		}
		// Wave earnings are paid out once, when no wave is running, and the reset to zero keeps
		// them from being added again.
		if (!wavecontroller.inWave && waveMoney > 0)
		{
			money = money + waveMoney;
			waveMoney = 0;
		}
	}

	public void OnGUI()
	{
		// Layout, grids, info panel and purchase panel are all redrawn every GUI event while the
		// store is open.
		if (storeActive)
		{
			calculateGUILayout();
			GUI.Label(new Rect(80, 0, 600, 60), storeImage);
			GUI.BeginGroup(storeBox, storeStyle);
			GUI.Box(weaponListBox, weaponListTexture);
			GUI.Box(slotsBackgroundBox, weaponListTexture);
			GUI.Label(weaponListBox, "Weapons Selection", textBottomStyle);
			// The tab grid picks which of the four weapon grids is drawn below, and only that
			// grid's selection can change this frame.
			selectedSlot = GUI.SelectionGrid(slotsBox, selectedSlot, slots, 4);
			if (selectedSlot == 0)
			{
				selectedSidearm = GUI.SelectionGrid(sidearmsListBox, selectedSidearm, sidearmGUIContent, ((int)weaponListXCount));
			}
			else
			{
				if (selectedSlot == 1)
				{
					selectedPrimary = GUI.SelectionGrid(primaryListBox, selectedPrimary, primaryGUIContent, ((int)weaponListXCount));
				}
				else
				{
					if (selectedSlot == 2)
					{
						selectedSecondary = GUI.SelectionGrid(secondaryListBox, selectedSecondary, secondaryGUIContent, ((int)weaponListXCount));
					}
					else
					{
						if (selectedSlot == 3)
						{
							selectedSpecial = GUI.SelectionGrid(specialListBox, selectedSpecial, specialGUIContent, ((int)weaponListXCount));
						}
					}
				}
			}
			// GUI.tooltip holds the tooltip text of the GUIContent under the pointer, taken from
			// the weapon stats in Start.
			GUI.Label(new Rect(Screen.width / 2 - 20, 40, 100, 60), GUI.tooltip, toolTipGStyle);
			GUI.BeginGroup(infoBox);
			// Must run before the info labels below, which read the infoString and gunName it
			// sets.
			pickWeaponStats();
			GUI.Box(new Rect(0, 0, infoBox.width, infoBox.height), weaponListTexture);
			GUI.Label(new Rect(0, 0, infoBox.width, infoBox.height), gunName, titleStyle);
			GUI.Label(new Rect(0, 30, infoBox.width, infoBox.height), infoString, labelStyle);
			GUI.EndGroup();
			GUI.BeginGroup(purchaseBox);
			GUI.Box(new Rect(0, 0, purchaseBox.width, purchaseBox.height), weaponListTexture);
			selectedStats = getSelectedStats();
			// The && chain short-circuits, so the health button is not drawn at all during a wave.
			// A click counts only when money covers healthCost and health is below full.
			if (!wavecontroller.inWave && GUI.Button(new Rect(110, 35, 80, 25), "Health: $" + healthCost) && !(money < healthCost) && playerhealth.currentHealth < playerhealth.fullHealth)
			{
				money = money - healthCost;
				healthCost = healthCost + hcostAdd;
				addHealth();
			}
			// Three states. Not owned shows Purchase. Owned (purchased) shows Sell at resale
			// value, Equip and ammo. Bought this session (purchasedInSession) shows Sell for a
			// full refund.
			if (!selectedStats.purchased && !selectedStats.purchasedInSession)
			{
				gunCost = selectedStats.cost;
				if (GUI.Button(new Rect(5, 5, 70, 25), "Purchase") && !(money < gunCost))
				{
					money = money - gunCost;
					// Only purchasedInSession is set, so Cancel can undo the buy; exitStore turns
					// it into purchased.
					selectedStats.purchasedInSession = true;
					equipWeapon();
				}
			}
			else
			{
				if (selectedStats.purchased)
				{
					gunCost = selectedStats.resaleValue;
					ammoCost = selectedStats.ammoCost;
					weapon = selectedStats.weapon;
					// The gun script is looked up by name, gunscript first and launcherscript
					// second. Its infiniteAmmo and clips members are then read through late-bound
					// RuntimeServices calls.
					object gun = weapon.GetComponent("gunscript");
					if (RuntimeServices.EqualityOperator(gun, null))
					{
						gun = weapon.GetComponent("launcherscript");
					}
					if (selectedStats.canSell)
					{
						if (GUI.Button(new Rect(5, 5, 70, 25), "Sell"))
						{
							money = money + gunCost;
							selectedStats.purchased = false;
							// Recorded so restoreWeapons can set purchased back if the session is
							// cancelled; the money is restored from moneyBackup.
							soldInSession.Add(selectedStats);
							unequipWeapon();
						}
						if (GUI.Button(new Rect(5, 35, 70, 25), "Equip"))
						{
							equipWeapon();
						}
						if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(gun, "infiniteAmmo")))
						{
							// This checks only affordability; buyAmmo also requires clips below
							// maxClips and takes the money only then.
							if (GUI.Button(new Rect(5, 65, 70, 25), "Buy Ammo") && !(money < ammoCost))
							{
								buyAmmo();
							}
							GUI.Label(new Rect(75, 65, 70, 25), "$" + ammoCost + "  /  " + RuntimeServices.GetProperty(gun, "clips"), labelStyle);
						}
					}
					else
					{
						if (GUI.Button(new Rect(5, 5, 70, 25), "Equip"))
						{
							equipWeapon();
						}
					}
				}
				else
				{
					if (selectedStats.purchasedInSession)
					{
						gunCost = selectedStats.cost;
						ammoCost = selectedStats.ammoCost;
						if (GUI.Button(new Rect(5, 5, 70, 25), "Sell"))
						{
							money = money + gunCost;
							selectedStats.purchasedInSession = false;
							unequipWeapon();
						}
						if (GUI.Button(new Rect(5, 35, 70, 25), "Equip"))
						{
							equipWeapon();
						}
					}
				}
			}
			// At this point gunCost is the purchase price for an unowned or session-bought weapon
			// and the resale value for an owned one.
			if (selectedStats.canSell)
			{
				GUI.Label(new Rect(83, 8, 60, 25), "$" + gunCost);
			}
			GUI.EndGroup();
			GUI.Box(moneyBox, weaponListTexture);
            GUI.Label(new Rect(moneyBox.x, moneyBox.y, moneyBox.width, moneyBox.height), "$" + money, titleStyle);
			if (GUI.Button(new Rect(moneyBox.x - 30, moneyBox.y + moneyBox.height + 5, 60, 25), "Cancel"))
			{
				// restoreWeapons must run first: it clears every purchasedInSession flag, so
				// exitStore has nothing left to commit.
				restoreWeapons();
				exitStore();
			}
			if (GUI.Button(new Rect(moneyBox.x + 35, moneyBox.y + moneyBox.height + 5, 60, 25), "Done"))
			{
				exitStore();
			}
			GUI.EndGroup();
		}
	}

	public void activateStore()
	{
		// BroadcastMessage reaches this GameObject and its children. Time.timeScale 0 pauses
		// time-scaled gameplay while the menu stays responsive, because OnGUI does not depend on
		// timeScale.
		BroadcastMessage("Unlock");
		deactivateWeapons();
		Time.timeScale = 0.0f;
		GameObject s = GameObject.FindWithTag("Player");
		s.BroadcastMessage("Freeze");
		storeActive = true;
		guicontroller.state = GUIStates.store;
		// The snapshot is taken on each opening, so Cancel reverts only this visit's changes.
		backupWeapons();
		updateSlots();
	}

	/// <summary>
	/// Commits the session: every weapon bought this session becomes purchased. Then it resumes
	/// time, unfreezes the player, hands the equipped weapons to playerweapons and selects slot 0.
	/// </summary>
	public void exitStore()
	{
		BroadcastMessage("Lock");
		Time.timeScale = 1.0f;
		int i = 0;
		for (i = 0; i < sidearmWeaponStats.Length; i = i + 1)
		{
			if (sidearmWeaponStats[i].purchasedInSession)
			{
				sidearmWeaponStats[i].purchased = true;
				sidearmWeaponStats[i].purchasedInSession = false;
			}
		}
		for (i = 0; i < primaryWeaponStats.Length; i = i + 1)
		{
			if (primaryWeaponStats[i].purchasedInSession)
			{
				primaryWeaponStats[i].purchased = true;
				primaryWeaponStats[i].purchasedInSession = false;
			}
		}
		// primaryWeaponStats and secondaryWeaponStats hold the same objects, so the secondary loop
		// finds the flags already cleared by the primary loop.
		for (i = 0; i < secondaryWeaponStats.Length; i = i + 1)
		{
			if (secondaryWeaponStats[i].purchasedInSession)
			{
				secondaryWeaponStats[i].purchased = true;
				secondaryWeaponStats[i].purchasedInSession = false;
			}
		}
		for (i = 0; i < specialWeaponStats.Length; i = i + 1)
		{
			if (specialWeaponStats[i].purchasedInSession)
			{
				specialWeaponStats[i].purchased = true;
				specialWeaponStats[i].purchasedInSession = false;
			}
		}
		storeActive = false;
		GameObject s = GameObject.FindWithTag("Player");
		s.BroadcastMessage("UnFreeze");
		guicontroller.state = GUIStates.playing;
		setWeapons();
		activateWeapons();
		lockcursor.canLock = true;
	}

	/// <summary>
	/// Sent by SendMessage to the object tagged MainCamera, which is also where setWeapons finds
	/// the playerweapons component.
	/// </summary>
	public void deactivateWeapons()
	{
		GameObject s = GameObject.FindWithTag("MainCamera");
		s.SendMessage("deactivateWeapons");
	}

	public void activateWeapons()
	{
		// Slot 0 (the sidearm) is the weapon selected on leaving the store.
		int n = 0;
		GameObject s = GameObject.FindWithTag("MainCamera");
		s.SendMessage("SelectWeapon", n);
	}

	/// <summary>
	/// Slot numbers 0-3 match the tab order in slots. An index equal to the list length maps to
	/// nullWeapon, and the secondary slot indexes the primaries array.
	/// </summary>
	public void setWeapons()
	{
		GameObject s = GameObject.FindWithTag("MainCamera");
		playerweapons playerWeapon = (playerweapons)s.GetComponent(typeof(playerweapons));
        if (equippedSidearm == sidearms.Length)
		{
			playerWeapon.setWeapon(nullWeapon, 0);
		}
		else
		{
			playerWeapon.setWeapon(sidearms[equippedSidearm], 0);
		}
		if (equippedPrimary == primaries.Length)
		{
			playerWeapon.setWeapon(nullWeapon, 1);
		}
		else
		{
			playerWeapon.setWeapon(primaries[equippedPrimary], 1);
		}
		if (equippedSecondary == primaries.Length)
		{
			playerWeapon.setWeapon(nullWeapon, 2);
		}
		else
		{
			playerWeapon.setWeapon(primaries[equippedSecondary], 2);
		}
		if (equippedSpecial == specials.Length)
		{
			playerWeapon.setWeapon(nullWeapon, 3);
		}
		else
		{
			playerWeapon.setWeapon(specials[equippedSpecial], 3);
		}
	}

	/// <summary>
	/// Same effect as Done: commits session purchases and resumes play.
	/// </summary>
	public void leaveStore()
	{
		exitStore();
	}

	/// <summary>
	/// Example: waveMoney 0, 7 points at multiplier 1.5 gives (int)10.5 = 10; the cast truncates
	/// any fraction.
	/// </summary>
	public void addScore(int points)
	{
		waveMoney = (int)(waveMoney + points * scoring.multiplier);
	}

	/// <summary>
	/// Captures equipped indices, money, current health and health price, and starts an empty sold
	/// list and clip map for the new session.
	/// </summary>
	public void backupWeapons()
	{
		selectedSidearmBackup = equippedSidearm;
		selectedPrimaryBackup = equippedPrimary;
		selectedSecondaryBackup = equippedSecondary;
		selectedSpecialBackup = equippedSpecial;
		moneyBackup = money;
		healthBackup = playerhealth.currentHealth;
		healthCostBackup = healthCost;
		soldInSession = new List<weaponstats>();
		clipsBackup = new Dictionary<object, object>();
	}

	public void restoreWeapons()
	{
		equippedSidearm = selectedSidearmBackup;
		equippedPrimary = selectedPrimaryBackup;
		equippedSecondary = selectedSecondaryBackup;
		equippedSpecial = selectedSpecialBackup;
		money = moneyBackup;
		playerhealth.currentHealth = healthBackup;
		healthCost = healthCostBackup;
		foreach (weaponstats st in soldInSession)
		{
			st.purchased = true;
		}
		// Writes back each gun's pre-session clip count and sends updateClips so the gun refreshes
		// with the restored value.
		foreach (KeyValuePair<object, object> c in clipsBackup)
		{
			RuntimeServices.SetProperty(c.Key, "clips", c.Value);
			UnityRuntimeServices.Invoke(c.Key, "SendMessage", new object[] { "updateClips", c.Value }, typeof(MonoBehaviour));
		}
		// Clearing every purchasedInSession flag drops this session's buys, since money has
		// already been restored from the snapshot.
		int i = 0;
		for (i = 0; i < sidearmWeaponStats.Length; i = i + 1)
		{
			sidearmWeaponStats[i].purchasedInSession = false;
		}
		for (i = 0; i < primaryWeaponStats.Length; i = i + 1)
		{
			primaryWeaponStats[i].purchasedInSession = false;
		}
		for (i = 0; i < secondaryWeaponStats.Length; i = i + 1)
		{
			secondaryWeaponStats[i].purchasedInSession = false;
		}
		for (i = 0; i < specialWeaponStats.Length; i = i + 1)
		{
			specialWeaponStats[i].purchasedInSession = false;
		}
	}

	/// <summary>
	/// Builds the multi-line stats text shown in the info panel, e.g. weaponInfo, a blank line,
	/// then "Damage: 20", "Fire Rate: 0.1" and the other stats one per line.
	/// </summary>
	public string buildLabel(weaponstats st)
	{
		return st.weaponInfo + "\n\nDamage: " + st.damage + "\nFire Rate: " + st.fireRate + "\nClip Size: " + st.clipSize + "\nReload Time: " + st.reloadTime + "\nAccuracy: " + st.accuracy;
	}

	/// <summary>
	/// Reads the grid selection of the current tab, not the equipped weapon, so the panel describes
	/// whatever is highlighted. The secondary case reads the primary arrays, which hold the same
	/// weapons.
	/// </summary>
	public void pickWeaponStats()
	{
		if (selectedSlot == 0)
		{
			infoString = sidearmLabels[selectedSidearm];
			gunName = sidearmNames[selectedSidearm];
			gunCost = sidearmWeaponStats[selectedSidearm].cost;
		}
		else
		{
			if (selectedSlot == 1)
			{
				infoString = primaryLabels[selectedPrimary];
				gunName = primaryNames[selectedPrimary];
				gunCost = primaryWeaponStats[selectedPrimary].cost;
			}
			else
			{
				if (selectedSlot == 2)
				{
					infoString = secondaryLabels[selectedSecondary];
					gunName = primaryNames[selectedSecondary];
					gunCost = primaryWeaponStats[selectedSecondary].cost;
				}
				else
				{
					if (selectedSlot == 3)
					{
						infoString = specialLabels[selectedSpecial];
						gunName = specialNames[selectedSpecial];
						gunCost = specialWeaponStats[selectedSpecial].cost;
					}
				}
			}
		}
	}

	/// <summary>
	/// selectedSlot comes from the four-button tab grid, so one of the four branches applies in
	/// practice.
	/// </summary>
	public weaponstats getSelectedStats()
	{
		weaponstats stats = null;
		if (selectedSlot == 0)
		{
			stats = sidearmWeaponStats[selectedSidearm];
		}
		else
		{
			if (selectedSlot == 1)
			{
				stats = primaryWeaponStats[selectedPrimary];
			}
			else
			{
				if (selectedSlot == 2)
				{
					stats = primaryWeaponStats[selectedSecondary];
				}
				else
				{
					if (selectedSlot == 3)
					{
						stats = specialWeaponStats[selectedSpecial];
					}
				}
			}
		}
		return stats;
	}

	/// <summary>
	/// Copies the highlighted grid index into the equipped index of the current tab, then refreshes
	/// the tab captions.
	/// </summary>
	public void equipWeapon()
	{
		if (selectedSlot == 0)
		{
			equippedSidearm = selectedSidearm;
		}
		else
		{
			if (selectedSlot == 1)
			{
				equippedPrimary = selectedPrimary;
			}
			else
			{
				if (selectedSlot == 2)
				{
					equippedSecondary = selectedSecondary;
				}
				else
				{
					if (selectedSlot == 3)
					{
						equippedSpecial = selectedSpecial;
					}
				}
			}
		}
		updateSlots();
	}

	/// <summary>
	/// Setting the index to the list length selects the trailing null entry, so the tab shows
	/// "Select" and setWeapons installs nullWeapon.
	/// </summary>
	public void unequipWeapon()
	{
		if (selectedSlot == 0)
		{
			equippedSidearm = sidearms.Length;
		}
		else
		{
			if (selectedSlot == 1)
			{
				equippedPrimary = primaries.Length;
			}
			else
			{
				if (selectedSlot == 2)
				{
					equippedSecondary = primaries.Length;
				}
				else
				{
					if (selectedSlot == 3)
					{
						equippedSpecial = specials.Length;
					}
				}
			}
		}
		updateSlots();
	}

	public void buyAmmo()
	{
		weapon = selectedStats.weapon;
		object gun = weapon.GetComponent("gunscript");
		if (RuntimeServices.EqualityOperator(gun, null))
		{
			gun = weapon.GetComponent("launcherscript");
		}
		// Clips and maxClips are compared through a late-bound less-than, so a full gun neither
		// gains a clip nor costs money.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.GetProperty(gun, "clips"), RuntimeServices.GetProperty(gun, "maxClips"))))
		{
			// TryAdd keeps only the first value, e.g. clips 2, two buys give 4, and the stored
			// backup is still 2.
			clipsBackup.TryAdd(gun, RuntimeServices.GetProperty(gun, "clips"));
			RuntimeServices.SetProperty(gun, "clips", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(gun, "clips"), 1));
			UnityRuntimeServices.Invoke(gun, "SendMessage", new object[] { "updateClips", RuntimeServices.GetProperty(gun, "clips") }, typeof(MonoBehaviour));
			money = money - ammoCost;
		}
	}

	/// <summary>
	/// Sorts weapons by ascending weaponstats cost. Array.Sort(keys, items) moves the index array
	/// along with the costs, e.g. costs [300, 100, 200] end as indexes [1, 2, 0]. The sort is
	/// unstable, so weapons with equal costs may come out in any order.
	/// </summary>
	public GameObject[] sortWeapons(GameObject[] w)
	{
		GameObject[] sortedWeapons = new GameObject[w.Length];
		int[] indexes = new int[w.Length];
		int[] weights = new int[w.Length];
		int i = 0;
		for (i = 0; i < indexes.Length; i = i + 1)
		{
			indexes[i] = i;
			weights[i] = ((weaponstats)w[i].GetComponentInChildren(typeof(weaponstats))).cost;
		}
		Array.Sort(weights, indexes);
		for (i = 0; i < weights.Length; i = i + 1)
		{
			sortedWeapons[i] = w[indexes[i]];
		}
		return sortedWeapons;
	}

	/// <summary>
	/// Adds healthAdd and clamps to fullHealth, e.g. 80 + 30 with full 100 ends at 100.
	/// </summary>
	public void addHealth()
	{
		playerhealth.currentHealth = playerhealth.currentHealth + healthAdd;
		if (playerhealth.currentHealth > playerhealth.fullHealth)
		{
			playerhealth.currentHealth = playerhealth.fullHealth;
		}
	}

	/// <summary>
	/// Empty body; calling it does nothing.
	/// </summary>
	public void Main()
	{
	}
}
