/*
 * Runs an in-game shop panel with sidekicks, gadgets (including boosts), hats and upgrades, plus
 * two rows of fruit counters. SetShop must run first: it reads the ordered item names from the
 * shared "ShopData" dictionary, clones one button per item under each category anchor and builds
 * the fruit pickups, and every later method indexes into the lists it creates. UpdateShop
 * refreshes fruit counts and unlocks items whose star requirement is now met. SelectItem fills the
 * description balloon and decides whether the buy button shows, and BuyItem charges fruit, writes
 * the choice into GameData, marks the button equipped and saves. The scroll methods shift an
 * anchor one row and show a four-button window.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanel : MonoBehaviour
{
    public InterfaceScript interfaceScript;
    public Localization localization;

    /// <summary>
    /// Item names per category in shop order. Index i here matches index i in the ShopButton list
    /// and the button GameObject list of the same category, which is how SelectItem and BuyItem
    /// turn a name into its button.
    /// </summary>
    List<string> pSideKickList;
    List<string> pGadgetList;
    List<string> pUpgradeList;
    List<string> pHatList;

    /// <summary>
    /// Names from "GadgetList". Gadget-order entries not found here are collected into
    /// pGlobalBoostList and handled as boosts by SelectItem and BuyItem.
    /// </summary>
    List<string> pGlobalGadgetList;
    List<string> pGlobalBoostList;

    /// <summary>
    /// Item data per category, built in SetShop in the same order as the name lists.
    /// </summary>
    List<ShopButton> pSidekickShop;
    List<ShopButton> pGadgetShop;
    List<ShopButton> pUpgradeShop;
    List<ShopButton> pHatShop;
    /// <summary>
    /// The "ShopData" dictionary, read once in SetShop for the order lists.
    /// </summary>
    Dictionary<string, DicEntry> pShopData;

    /// <summary>
    /// Category anchors are the parents of their buttons; the scroll methods move them by pOffset
    /// per step.
    /// </summary>
    public GameObject pShopAnchor;
    public GameObject pSidekickAnchor;
    public GameObject pGadgetAnchor;
    public GameObject pUpgradeAnchor;
    public GameObject pHatAnchor;

    //UI
    List<GameObject> pSidekickButtons;
    /// <summary>
    /// Button GameObjects, parallel by index to the ShopButton lists above.
    /// </summary>
    List<GameObject> pGadgetButtons;
    List<GameObject> pHatButtons;
    List<GameObject> pUpgradeButtons;

    /// <summary>
    /// Scroll step per category, starting at 1. pOffset is the row height in local units, used both
    /// to place a button at -pOffset * Position and to move an anchor one row per scroll.
    /// </summary>
    int pSidekickCounter = 1;
    int pGadgetCounter = 1;
    int pHatCounter = 1;
    int pUpgradeCounter = 1;
    float pOffset = 130f;

    /// <summary>
    /// Prefab cloned for every item button.
    /// </summary>
    public GameObject pShopButton;


    /// <summary>
    /// Balloon widgets that show the selected item's price, icon, header and description; BuyButton
    /// is shown or hidden by SelectItem, CheckCost and BuyItem.
    /// </summary>
    public UILabel FruitPrice;
    public UISprite FruitIcon;
    public UILabel FruitHeaderLabel;
    public UILabel FruitDescriptionLabel;
    public GameObject FruitAnchor;
    public GameObject BuyButton;

    //selected
    GameObject pSelectedButton;

    //equiped
    GameObject pEquipedSidekick;
    /// <summary>
    /// Equipped button object per slot, kept so BuyItem can clear the old equipped marker before
    /// marking a new one. Only the hat is restored in SetShop; the others are set only by BuyItem
    /// and stay null until then, which UnequipButton treats as nothing to clear.
    /// </summary>
    GameObject pEquipedGadget;
    GameObject pEquipedBoost;
    GameObject pEquipedHat;

    /// <summary>
    /// ShopButton halves of the equipped pairs, always assigned together with the GameObject fields
    /// above.
    /// </summary>
    ShopButton pEquipedSidekickBtn;
    ShopButton pEquipedGadgetBtn;
    ShopButton pEquipedBoostBtn;
    ShopButton pEquipedHatBtn;

    /// <summary>
    /// Prefab cloned by CreatePickup for each fruit counter.
    /// </summary>
    public GameObject pInventoryPickup;

    //inventory
    public GameObject pRow1;
    /// <summary>
    /// Parents for the two inventory rows and the pickups created under each, in creation order.
    /// </summary>
    public GameObject pRow2;
    List<GameObject> pInventoryRow1;
    List<GameObject> pInventoryRow2;

    //lists
    List<DicEntry> pNewList;
    /// <summary>
    /// pNewList and pUnlockedList are set to the GameData lists themselves, not copies. pPickupList
    /// maps a fruit name to its pickup for updatePickup; a fruit listed in both rows keeps only the
    /// row 2 pickup.
    /// </summary>
    List<DicEntry> pUnlockedList;
    Dictionary<string, GameObject> pPickupList;

    /// <summary>
    /// Set by WelcomeShop. While set, Update restores the welcome text once if the header no longer
    /// contains "Welcome", then clears it.
    /// </summary>
    public bool welcomeCheck;

    /// <summary>
    /// Builds every list and button of the shop. Other public methods assume this has run, since
    /// their lists stay null until then.
    /// </summary>
    public void SetShop()
    {
        // Looked up by scene object name, replacing any value assigned in the inspector.
        localization = GameObject.Find("Localization").GetComponent<Localization>();

        // The balloon and buy button stay hidden until an item is selected or the welcome is
        // shown.
        FruitAnchor.SetActive(false);
        BuyButton.SetActive(false);

        pShopData = Data.Shared["ShopData"].d;

        #region Globals
        List<DicEntry> shopOrder;
        // Filled before the gadget loop, which needs it to sort gadget-order entries into gadgets
        // and boosts.
        pGlobalGadgetList = new List<string>();
        shopOrder = pShopData["GadgetList"].l;
        foreach (DicEntry entry in shopOrder)
        {
            pGlobalGadgetList.Add(entry.s);
        }

        pUnlockedList = GameData.unlockedList;
        pNewList = GameData.newList;
        #endregion

        #region Sidekicks
        shopOrder = pShopData["SidekickOrder"].l;
        pSideKickList = new List<string>();
        pSidekickShop = new List<ShopButton>();
        pSidekickButtons = new List<GameObject>();

        foreach (DicEntry entry in shopOrder)
        {
            pSideKickList.Add(entry.s);

            // The ShopButton is built from the item name alone; its Type, costs and star count
            // come from that constructor.
            ShopButton sidekickButton = new ShopButton(entry.s);
            pSidekickShop.Add(sidekickButton);

            GameObject gameButton = Instantiate(pShopButton) as GameObject;
            gameButton.transform.parent = pSidekickAnchor.transform;
            // Positions are 1-based: the third entry gets Position 3 and is placed at y = -390 by
            // SetupButton. IndexOf returns the first match, so a name listed twice gets the first
            // entry's position both times.
            sidekickButton.Position = shopOrder.IndexOf(entry) + 1;
            // Called after the parent is set, because SetupButton writes localPosition and
            // localScale relative to the anchor.
            SetupButton(sidekickButton, gameButton);
            pSidekickButtons.Add(gameButton);
            // SelectItem and BuyItem recover the item name from this object name by taking the
            // text after the first "Button", so this prefix has to stay as it is.
            gameButton.name = "ShopBuyButton" + entry.s;
        }
        #endregion

        #region Gadgets
        shopOrder = pShopData["GadgetOrder"].l;
        pGadgetList = new List<string>();
        pGadgetShop = new List<ShopButton>();
        pGadgetButtons = new List<GameObject>();
        pGlobalBoostList = new List<string>();

        foreach (DicEntry entry in shopOrder)
        {
            pGadgetList.Add(entry.s);

            ShopButton gadgetButton = new ShopButton(entry.s);
            pGadgetShop.Add(gadgetButton);

            GameObject gameButton = Instantiate(pShopButton) as GameObject;
            gameButton.transform.parent = pGadgetAnchor.transform;

            gadgetButton.Position = shopOrder.IndexOf(entry) + 1;
            SetupButton(gadgetButton, gameButton);

            pGadgetButtons.Add(gameButton);
            gameButton.name = "ShopBuyButton" + entry.s;

            // Any gadget-order entry missing from "GadgetList" is recorded as a boost.
            if (!pGlobalGadgetList.Contains(entry.s))
            {
                pGlobalBoostList.Add(entry.s);
            }
        }
        #endregion

        #region Hats
        shopOrder = pShopData["HatOrder"].l;
        pHatList = new List<string>();
        pHatShop = new List<ShopButton>();
        pHatButtons = new List<GameObject>();

        foreach (DicEntry entry in shopOrder)
        {
            pHatList.Add(entry.s);

            ShopButton hatButton = new ShopButton(entry.s);
            pHatShop.Add(hatButton);

            GameObject gameButton = Instantiate(pShopButton) as GameObject;
            gameButton.transform.parent = pHatAnchor.transform;
            hatButton.Position = shopOrder.IndexOf(entry) + 1;
            SetupButton(hatButton, gameButton);
            pHatButtons.Add(gameButton);
            gameButton.name = "ShopBuyButton" + entry.s;

            // Only the hat slot is restored as equipped from saved settings while building.
            if (GameData.hatSetting == entry.s)
            {
                pEquipedHat = gameButton;
                pEquipedHatBtn = hatButton;
                SetEquipedButton(hatButton, gameButton);
            }
        }
        #endregion

        #region Upgrades
        shopOrder = pShopData["UpgradeOrder"].l;
        pUpgradeList = new List<string>();
        pUpgradeShop = new List<ShopButton>();
        pUpgradeButtons = new List<GameObject>();

        foreach (DicEntry entry in shopOrder)
        {
            pUpgradeList.Add(entry.s);

            ShopButton upgradeButton = new ShopButton(entry.s);
            pUpgradeShop.Add(upgradeButton);

            GameObject gameButton = Instantiate(pShopButton) as GameObject;
            gameButton.transform.parent = pUpgradeAnchor.transform;
            upgradeButton.Position = shopOrder.IndexOf(entry) + 1;
            SetupButton(upgradeButton, gameButton);
            pUpgradeButtons.Add(gameButton);
            gameButton.name = "ShopBuyButton" + entry.s;
        }
        #endregion

        #region Inventory
        pPickupList = new Dictionary<string, GameObject>();
        pInventoryRow1 = new List<GameObject>();
        foreach (DicEntry fruit in Data.Shared["ShopData"].d["InventoryOrder1"].l)
        {
            // The starting count shown is the player's current amount of that fruit.
            int amount = GameData.player.playerScript.getMoney(fruit.s);
            // CreatePickup places the pickup from aList.Count, so the Add must come after the
            // call; adding first would shift every pickup one slot (97.1 units) to the right.
            GameObject tempObject = CreatePickup(fruit.s, pRow1, pInventoryRow1, amount);
            pInventoryRow1.Add(tempObject);
            // Indexer assignment, so a repeated fruit name replaces the earlier entry instead of
            // throwing.
            pPickupList[fruit.s] = tempObject;

        }
        pInventoryRow2 = new List<GameObject>();
        foreach (DicEntry fruit in Data.Shared["ShopData"].d["InventoryOrder2"].l)
        {
            int amount = GameData.player.playerScript.getMoney(fruit.s);
            GameObject tempObject = CreatePickup(fruit.s, pRow2, pInventoryRow2, amount);
            pInventoryRow2.Add(tempObject);
            pPickupList[fruit.s] = tempObject;
        }
        #endregion

        // Run once at the end so counts are current and items already meeting their star
        // requirement unlock right away.
        UpdateShop();
    }

    public void Update()
    {
        // Restores the welcome text once if something else replaced the header after WelcomeShop
        // set the flag.
        if (!FruitHeaderLabel.text.Contains("Welcome") && welcomeCheck)
        {
            WelcomeShop();
            welcomeCheck = false;
        }

        #region Cheats
        // Debug keys work only with cheats on and the panel active; each one calls UpdateShop so
        // the counts and unlocks show the change at once.
        if (Data.cheats && gameObject.activeSelf)
        {
            if (Input.GetKeyUp(KeyCode.R))
            {
                Debug.Log("reset game");
                GameData.player.playerScript.ResetMoney();
                UpdateShop();
            }

            if (Input.GetKeyUp(KeyCode.T))
            {
                Debug.Log("add fruits");
                GameData.player.playerScript.CheatMoney();
                UpdateShop();
            }

            if (Input.GetKeyUp(KeyCode.Y))
            {
                Debug.Log("Add star");
                // One more star piece may unlock items in the UpdateShop call below.
                GameData.player.starPieces++;
                Scripts.interfaceScript.updateStarPiece();
                UpdateShop();
            }
        }
        #endregion
    }

    #region Shop

    /// <summary>
    /// Refreshes the fruit counters, then unlocks any locked item whose star requirement the player
    /// now meets.
    /// </summary>
    public void UpdateShop()
    {
        #region Updating Inventory
        // Both inventory orders are read again from shared data; each fruit must have a
        // pPickupList entry from SetShop, or updatePickup throws KeyNotFoundException.
        foreach (DicEntry fruit in Data.Shared["ShopData"].d["InventoryOrder1"].l)
        {
            updatePickup(fruit.s, GameData.player.playerScript.getMoney(fruit.s));
        }
        foreach (DicEntry fruit in Data.Shared["ShopData"].d["InventoryOrder2"].l)
        {
            updatePickup(fruit.s, GameData.player.playerScript.getMoney(fruit.s));
        }
        #endregion

        #region Updating Unlocked items

        // Checks only indexes 0 to 9 of each category in one pass; an item at index 10 or later
        // becomes available only through SetupButton in SetShop.
        for (int i = 0; i < 10; i++)
        {
            // The Count guard skips categories shorter than i + 1. Example: with 5 stars and
            // UnlockStarCount 5, a locked item unlocks; at 4 stars it stays locked.
            if (pSidekickShop.Count > i && !pSidekickShop[i].Available && GameData.player.starPieces >= pSidekickShop[i].UnlockStarCount)
            {
                UnlockItem(pSidekickShop[i], pSidekickButtons[i]);
            }
            if (pGadgetShop.Count > i && !pGadgetShop[i].Available && GameData.player.starPieces >= pGadgetShop[i].UnlockStarCount)
            {
                UnlockItem(pGadgetShop[i], pGadgetButtons[i]);
            }
            if (pUpgradeShop.Count > i && !pUpgradeShop[i].Available && GameData.player.starPieces >= pUpgradeShop[i].UnlockStarCount)
            {
                UnlockItem(pUpgradeShop[i], pUpgradeButtons[i]);
            }
            if (pHatShop.Count > i && !pHatShop[i].Available && GameData.player.starPieces >= pHatShop[i].UnlockStarCount)
            {
                UnlockItem(pHatShop[i], pHatButtons[i]);
            }
        }
        #endregion

        Scripts.interfaceScript.updateStarPiece();
    }

    #region Inventory

    #region CreatePickup
    /// <summary>
    /// Clones the pickup prefab into a row and sets its fruit icon and count. Returns null if
    /// cloning fails.
    /// </summary>
    public GameObject CreatePickup(string aType, GameObject aParent, List<GameObject> aList,int aAmount)
    {
        GameObject tItem = Instantiate(pInventoryPickup) as GameObject;
        if (tItem == null)
        {
            return null;
        }
        // Local values are set again after reparenting because setting Transform.parent in Unity
        // keeps the world position and changes the local one.
        tItem.transform.localPosition = new Vector3();
        tItem.transform.localScale = new Vector3(1, 1, 1);


        tItem.transform.parent = aParent.transform;
        // x = Count * 97.1 + 20 and z = Count; the third pickup (Count 2) sits at x = 214.2, z =
        // 2.
        tItem.transform.localPosition = new Vector3(aList.Count * 97.1f + 20f, 0, aList.Count);
        tItem.transform.localScale = new Vector3(1, 1, 1);
        tItem.SetActive(true);

        Transform tBackground = tItem.transform.FindChild("InventoryFruitIcon");
        Transform tLabel = tItem.transform.FindChild("InventoryFruitStack");
        // The icon sprite name is "FruitIcon" followed by the fruit name.
        tBackground.GetComponent<UISprite>().spriteName = "FruitIcon" + aType;
        tLabel.GetComponent<UILabel>().text = aAmount.ToString();
        tItem.name = "InventoryFruitIcon" + aType;
        return tItem;
    }
    #endregion

    /// <summary>
    /// Shows the fruit icon and count, or for an amount below 1 a grey sprite ("FruitIcon" + name +
    /// "Grey") with the count label hidden. A name missing from pPickupList throws.
    /// </summary>
    public void updatePickup(string aName, int aAmount)
    {
        GameObject tPickup = pPickupList[aName];
        Transform tLabel = tPickup.transform.FindChild("InventoryFruitStack");
        Transform tIcon = tPickup.transform.FindChild("InventoryFruitIcon");
        if (aAmount < 1)
        {
            tIcon.GetComponent<UISprite>().spriteName = "FruitIcon" + aName + "Grey";
            tLabel.gameObject.SetActive(false);
        }
        else
        {
            tIcon.GetComponent<UISprite>().spriteName = "FruitIcon" + aName;
            tLabel.gameObject.SetActive(true);
        }
        // The text is written even while the label is hidden, so it is correct when the label
        // shows again.
        tLabel.GetComponent<UILabel>().text = aAmount.ToString();
    }

    #endregion

    /// <summary>
    /// Handles a click on an item button: aName is the button object name, "ShopBuyButton" plus the
    /// item name.
    /// </summary>
    public void SelectItem(string aName)
    {
        // "ShopBuyButton" has its first "Button" at index 7; 7 + 6 = 13, so "ShopBuyButtonCannon"
        // yields "Cannon". An item name that itself contains "Button" still works, since the first
        // match is in the prefix.
        int tIndex = aName.IndexOf("Button") + 6;
        string tItemName = aName.Substring(tIndex, aName.Length - tIndex);

        bool tInsu = false;
        int i;
        string tType = string.Empty;
        ShopButton shopPiece = null;
        GameObject shopObject = null;

        // Categories are searched in the order sidekick, gadget, hat, upgrade; a name in more than
        // one list resolves to the first.
        if (pSideKickList.Contains(tItemName))
        {
            i = pSideKickList.IndexOf(tItemName);
            shopPiece = pSidekickShop[i];
            shopObject = pSidekickButtons[i];
            // CheckCost also writes the price icon and label for this item and can hide BuyButton.
            tInsu = CheckCost(shopPiece, shopObject);
            tType = "Sidekick";
        }
        else if (pGadgetList.Contains(tItemName))
        {
            i = pGadgetList.IndexOf(tItemName);
            shopPiece = pGadgetShop[i];
            shopObject = pGadgetButtons[i];
            tInsu = CheckCost(shopPiece, shopObject);
            tType = "Gadget";
        }
        else if (pHatList.Contains(tItemName))
        {
            i = pHatList.IndexOf(tItemName);
            shopPiece = pHatShop[i];
            shopObject = pHatButtons[i];
            tInsu = CheckCost(shopPiece, shopObject);
            tType = "Hat";
        }
        else if (pUpgradeList.Contains(tItemName))
        {
            i = pUpgradeList.IndexOf(tItemName);
            shopPiece = pUpgradeShop[i];
            shopObject = pUpgradeButtons[i];
            tInsu = CheckCost(shopPiece, shopObject);
            tType = "Upgrade";
        }

        // A name in no list returns with no sound and no changes.
        if (shopObject == null || shopPiece == null)
        {
            return;
        }

        Scripts.audioManager.PlaySFX("Interface/Select", 1.0f);

        // A selection ends the welcome; otherwise Update would put the welcome back over it.
        welcomeCheck = false;
        pSelectedButton = shopObject;
        Transform sStroke = shopObject.transform.FindChild("ShopItemButtonSelectedStroke");
        // Set when the slot this item would fill is already taken; then the balloon explains why
        // and the buy button stays hidden.
        bool tInsufSidekick = false;

        if(sStroke != null)
        {
            sStroke.gameObject.SetActive(true);
            FruitAnchor.SetActive(true);
            string tHeader = localization.Get("Balloon"+tType+tItemName+"HeaderText");
            string tDescription = localization.Get("Balloon" + tType + tItemName + "DescriptionText");
            // A locked item keeps its own header but shows the shared locked description.
            if (!shopPiece.Available)
            {
                tDescription = localization.Get("BalloonLockedDescriptionText");
            }
            // An equipped sidekick or gadget blocks buying; hats and upgrades are excluded, so
            // selecting an equipped one does not show the blocked message.
            if (shopPiece.Equipped && shopPiece.Type != "Upgrade" && shopPiece.Type != "Hat")
            {
                tInsufSidekick = true;
            }
            if (shopPiece.Type == "Sidekick")
            {
                // Any sidekick setting other than "none", "None" or empty blocks the purchase,
                // whichever sidekick is set.
                if (GameData.sidekickSetting != "none" && GameData.sidekickSetting != "None" && GameData.sidekickSetting != string.Empty)
                {
                    tInsufSidekick = true;
                }
            }
            else if (shopPiece.Type == "Gadget")
            {
                // A gadget whose name is in gadgetStringList fills the gadget slot and is blocked
                // by a set gadgetSetting; any other gadget is treated as a boost and blocked by a
                // set boostSetting.
                if (GameData.gadgetStringList.Contains(shopPiece.Setting) && GameData.gadgetSetting != "none" && GameData.gadgetSetting != "None" && GameData.gadgetSetting != string.Empty)
                {
                    tInsufSidekick = true;
                }
                else if (!GameData.gadgetStringList.Contains(shopPiece.Setting) && GameData.boostSetting != "none" && GameData.boostSetting != "None" && GameData.boostSetting != string.Empty)
                {
                    tInsufSidekick = true;
                }
            }
            if (tInsufSidekick && shopPiece.Available)
            {
                tHeader = localization.Get("BalloonNotEnoughHeaderText");
                // The key is built from the type, e.g. "BalloonLockedSidekickDescriptionText";
                // boosts use the boost key instead of the gadget one.
                tDescription = localization.Get("BalloonLocked"+shopPiece.Type+"DescriptionText");
                if (!GameData.gadgetStringList.Contains(shopPiece.Setting) && shopPiece.Type == "Gadget")
                {
                    tDescription = localization.Get("BalloonLockedBoostDescriptionText");
                }
                BuyButton.SetActive(false);
            }
            FruitHeaderLabel.text = tHeader;
            FruitDescriptionLabel.text = tDescription;

            // Cost[0] below 1 counts as free and hides the price; Cost must hold at least one
            // entry or this throws.
            if (shopPiece.Cost[0] < 1)
            {
                FruitIcon.enabled = false;
                FruitPrice.enabled = false;
            }
            else
            {
                FruitIcon.enabled = true;
                FruitPrice.enabled = true;
            }
        }
        //now  the new button

        Transform tNew = shopObject.transform.FindChild("NewObject");
        // Selecting an item clears its "new" marker. The second branch covers a marker turned on
        // by UnlockItem while the ShopButton's New flag was false.
        if (shopPiece.New)
        {
            tNew.gameObject.SetActive(false);
            shopPiece.New = false;
            if (GameData.newStringList.Contains(shopPiece.Setting))
            {
                GameData.newStringList.Remove(shopPiece.Setting);
            }
        }
        else if (!shopPiece.New && tNew.gameObject.activeSelf)
        {
            tNew.gameObject.SetActive(false);
            if (GameData.newStringList.Contains(shopPiece.Setting))
            {
                GameData.newStringList.Remove(shopPiece.Setting);
            }
        }

        //now for the buy button

        if (!shopPiece.Equipped && shopPiece.Available && !tInsufSidekick && CheckCost(shopPiece, shopObject))
        {
            BuyButton.SetActive(true);
        }
        else if (!shopPiece.Equipped && shopPiece.Available && tInsufSidekick)
        {
            BuyButton.SetActive(false);
        }
        else if (!shopPiece.Available)
        {

            BuyButton.SetActive(false);
        }
        else if (shopPiece.Equipped && !tInsufSidekick)
        {
            BuyButton.SetActive(false);
        }

        // Any selection that ends with the buy button hidden plays the refusal reaction.
        if (!BuyButton.activeSelf)
        {
            BaboonCannotBuy();
        }
    }

    /// <summary>
    /// Hides the selection stroke on the last selected button. The reference is kept, so repeated
    /// calls do no harm.
    /// </summary>
    public void DeSelectItem()
    {
        if (pSelectedButton == null)
        {
            return;
        }
        Transform sStroke = pSelectedButton.transform.FindChild("ShopItemButtonSelectedStroke");
        if (sStroke != null)
        {
            sStroke.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Parses the button name as SelectItem does, refuses purchases blocked by a filled slot, then
    /// charges fruit, equips the item and saves.
    /// </summary>
    public void BuyItem(string aName)
    {
        //buy Stuffs!
        //update User data!
        int tIndex = aName.IndexOf("Button") + 6;
        string tItemName = aName.Substring(tIndex, aName.Length - tIndex);
        int i;
        ShopButton shopPiece = null;
        GameObject shopObject = null;

        if (pSideKickList.Contains(tItemName))
        {
            i = pSideKickList.IndexOf(tItemName);
            shopPiece = pSidekickShop[i];
            shopObject = pSidekickButtons[i];
            // Refused while the current sidekick setting is one the player owns, including buying
            // the same sidekick again; it returns before any fruit is spent.
            if (GameData.sidekickStringList.Contains(GameData.sidekickSetting))
            {
                Scripts.levelScript.SetBaboonAnimation("Unsufficient");
                Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
                Scripts.audioManager.StopSound("BaboonInsufficient");
                Scripts.audioManager.PlaySFX("Interface/BaboonInsufficient", 1.0f);
                string tHeader = localization.Get("BalloonNotEnoughHeaderText");
                string tDescription = localization.Get("BalloonLockedSidekickDescriptionText");
                FruitHeaderLabel.text = tHeader;
                FruitDescriptionLabel.text = tDescription;
                return;
            }
        }
        else if (pGadgetList.Contains(tItemName))
        {
            i = pGadgetList.IndexOf(tItemName);
            shopPiece = pGadgetShop[i];
            shopObject = pGadgetButtons[i];
            Debug.Log(shopPiece.Setting);
            // Gadgets in "GadgetList" are refused while gadgetSetting is an owned gadget; the
            // others, handled as boosts, are refused while boostSetting names a boost from the
            // gadget order.
            if (pGlobalGadgetList.Contains(shopPiece.Setting))
            {
                if (GameData.gadgetStringList.Contains(GameData.gadgetSetting))
                {
                    Scripts.levelScript.SetBaboonAnimation("Unsufficient");
                    Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
                    Scripts.audioManager.StopSound("BaboonInsufficient");
                    Scripts.audioManager.PlaySFX("Interface/BaboonInsufficient", 1.0f);
                    string tHeader = localization.Get("BalloonNotEnoughHeaderText");
                    string tDescription = localization.Get("BalloonLockedGadgetDescriptionText");
                    FruitHeaderLabel.text = tHeader;
                    FruitDescriptionLabel.text = tDescription;
                    return;
                }
            }
            else if (pGlobalBoostList.Contains(GameData.boostSetting))
            {
                Scripts.levelScript.SetBaboonAnimation("Unsufficient");
                Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
                Scripts.audioManager.StopSound("BaboonInsufficient");
                Scripts.audioManager.PlaySFX("Interface/BaboonInsufficient", 1.0f);
                string tHeader = localization.Get("BalloonNotEnoughHeaderText");
                string tDescription = localization.Get("BalloonLockedBoostDescriptionText");
                FruitHeaderLabel.text = tHeader;
                FruitDescriptionLabel.text = tDescription;
                return;
            }
        }
        else if (pHatList.Contains(tItemName))
        {
            i = pHatList.IndexOf(tItemName);
            shopPiece = pHatShop[i];
            shopObject = pHatButtons[i];
        }
        else if (pUpgradeList.Contains(tItemName))
        {
            i = pUpgradeList.IndexOf(tItemName);
            shopPiece = pUpgradeShop[i];
            shopObject = pUpgradeButtons[i];
        }

        // An unknown name changes nothing.
        if (shopPiece == null)
        {
            return;
        }

        if (CheckCost(shopPiece, shopObject))
        {
            // A hat already bought is equipped again without being charged; with cheats on Android
            // or iOS nothing is charged.
            if (!(shopPiece.Type == "Hat" && GameData.boughtHats.Contains(shopPiece.Setting)))
            {
                if (!(Data.cheats && (Data.platform == "Android" || Data.platform == "iOS")))
                {
                    //remove fruits!
                    for (int i2 = 0; i2 < shopPiece.CostType.Count; i2++)
                    {
                        // CostType[i] is charged Cost[i], so Cost needs at least as many entries
                        // as CostType. Example: CostType {A, B} and Cost {3, 1} spend 3 of A and 1
                        // of B.
                        GameData.player.playerScript.UseMoney(shopPiece.CostType[i2], shopPiece.Cost[i2]);
                    }
                }
            }
        }
        else
        {
            Scripts.levelScript.SetBaboonAnimation("Unsufficient");
            // The unavailable sound plays only when the audio manager returns no sound for that
            // name.
            if (Scripts.audioManager.GetSound("Unavailable") == null)
            {
                Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            }
            Scripts.audioManager.StopSound("BaboonInsufficient");
            Scripts.audioManager.PlaySFX("Interface/BaboonInsufficient", 1.0f);
            string tHeader = localization.Get("BalloonNotEnoughHeaderText");
            string tDescription = localization.Get("BalloonNotEnoughDescriptionText");
            FruitHeaderLabel.text = tHeader;
            FruitDescriptionLabel.text = tDescription;
            return;
        }

        // Stopping first restarts the purchase sound if it is already playing.
        Scripts.audioManager.StopSound("BaboonBuy");
        Scripts.audioManager.PlaySFX("Interface/BaboonBuy", 1.0f);
        Scripts.levelScript.SetBaboonAnimation("Happy");
        string tHeader2 = localization.Get("BalloonBoughtHeaderText");
        string tDescription2 = localization.Get("BalloonBoughtDescriptionText");
        FruitHeaderLabel.text = tHeader2;
        FruitDescriptionLabel.text = tDescription2;
        Debug.Log("Bought: " + aName);

        switch (shopPiece.Type)
        {
            case "Sidekick":
                // Clears the old equipped marker first; when no sidekick has been bought here, the
                // stored object is null and UnequipButton does nothing.
                if (GameData.sidekickSetting != string.Empty && GameData.sidekickSetting != "none")
                {
                    UnequipButton(pEquipedSidekickBtn, pEquipedSidekick);
                }
                GameData.sidekickSetting = tItemName;
                pEquipedSidekickBtn = shopPiece;
                pEquipedSidekick = shopObject;
                FlurryScript.LogEvent("side kick bought", new string[]{tItemName});
                break;
            case "Gadget":
                // These four names go to the boost slot by name; all other gadgets fill the gadget
                // slot.
                if (shopPiece.Setting == "Catapult" || shopPiece.Setting == "BigCatapult" || shopPiece.Setting == "Cannon" || shopPiece.Setting == "Superman")
                {
                    if (GameData.boostSetting != string.Empty && GameData.boostSetting != "none")
                    {
                        UnequipButton(pEquipedBoostBtn, pEquipedBoost);
                    }
                    GameData.boostSetting = tItemName;
                    pEquipedBoostBtn = shopPiece;
                    pEquipedBoost = shopObject;
                }
                else
                {
                    if (GameData.gadgetSetting != string.Empty && GameData.gadgetSetting != "none")
                    {
                        UnequipButton(pEquipedGadgetBtn, pEquipedGadget);
                    }
                    GameData.gadgetSetting = tItemName;
                    pEquipedGadgetBtn = shopPiece;
                    pEquipedGadget = shopObject;
                }
                FlurryScript.LogEvent("Gadget bought", new string[]{tItemName});
                break;
            case "Boost":
                if (GameData.boostSetting != string.Empty && GameData.boostSetting != "none")
                {
                    UnequipButton(pEquipedBoostBtn, pEquipedBoost);
                }
                GameData.boostSetting = tItemName;
                pEquipedBoostBtn = shopPiece;
                pEquipedBoost = shopObject;
                break;
            case "Hat":
                if (GameData.hatSetting != string.Empty && GameData.hatSetting != "none")
                {
                    UnequipButton(pEquipedHatBtn, pEquipedHat);
                }
                GameData.hatSetting = tItemName;
                // Logging and both medal updates happen only on the first purchase of each hat;
                // equipping it again later skips them.
                if (!GameData.boughtHats.Contains(tItemName))
                {
                    FlurryScript.LogEvent("Hat bought", new string[]{tItemName});
                    GameData.boughtHats.Add(tItemName);

                    Scripts.medalsManager.UpdateMedal(5, 1);

                    Scripts.medalsManager.UpdateMedal(9, 1);
                }
                pEquipedHatBtn = shopPiece;
                pEquipedHat = shopObject;
                break;
            case "Upgrade":
                // Turns on the "Active" flag of the matching entry in shared "Upgrades" data when
                // that entry and flag exist, and logs the purchase only then.
                if (Data.Shared.ContainsKey("Upgrades"))
                {
                    if (Data.Shared["Upgrades"].d.ContainsKey(shopPiece.Setting))
                    {
                        Debug.Log(Data.Shared["Upgrades"].d[shopPiece.Setting].type);
                        if (Data.Shared["Upgrades"].d[shopPiece.Setting].d.ContainsKey("Active"))
                        {
                            Data.Shared["Upgrades"].d[shopPiece.Setting].d["Active"].b = true;
                            FlurryScript.LogEvent("Upgrade bought", new string[]{shopPiece.Setting});
                        }
                    }
                }
                // availableUpgrades makes SetupButton show the equipped icon for this upgrade when
                // the shop is built again.
                if (!GameData.availableUpgrades.Contains(shopPiece.Setting))
                {
                    GameData.availableUpgrades.Add(shopPiece.Setting);
                }


                break;
            default:
                break;
        }
        FruitIcon.gameObject.SetActive(false);
        FruitPrice.gameObject.SetActive(false);
        // Marks the new item after any previous holder of the slot was cleared above.
        SetEquipedButton(shopPiece, shopObject);
        BuyButton.SetActive(false);
        // The fruit counts shown below the shop.
        UpdateShop();
        // Saves once after all GameData changes of this purchase.
        UserData.Save();
    }

    /// <summary>
    /// Shows the welcome balloon with price and buy button hidden, and sets welcomeCheck so Update
    /// can restore this text once if it is replaced.
    /// </summary>
    public void WelcomeShop()
    {
        welcomeCheck = true;
        FruitAnchor.SetActive(true);
        string tHeader = localization.Get("BalloonWelcomeHeaderText");
        string tDescription = localization.Get("BalloonWelcomeDescriptionText");
        FruitHeaderLabel.text = tHeader;
        FruitDescriptionLabel.text = tDescription;
        FruitIcon.gameObject.SetActive(false);
        FruitPrice.gameObject.SetActive(false);
        BuyButton.SetActive(false);
    }

    /// <summary>
    /// Clears the equipped flag and icon. The flag changes only when the "EquippedIcon" child
    /// exists, so flag and icon stay in step.
    /// </summary>
    private void UnequipButton(ShopButton aButton, GameObject aObject)
    {
        if (aObject == null)
        {
            return;
        }
        Transform sStroke = aObject.transform.FindChild("EquippedIcon");

        if (sStroke != null)
        {
            aButton.Equipped = false;
            sStroke.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the equipped flag and shows the icon, again only when the "EquippedIcon" child exists.
    /// </summary>
    private void SetEquipedButton(ShopButton aButton, GameObject aObject)
    {
        if (aObject == null)
        {
            return;
        }
        Transform sStroke = aObject.transform.FindChild("EquippedIcon");

        if (sStroke != null)
        {

            aButton.Equipped = true;
            sStroke.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns whether the player can take the item now, and as a side effect fills the price
    /// widgets: star cost when locked, first fruit cost otherwise.
    /// </summary>
    private bool CheckCost(ShopButton aData, GameObject tButton)
    {
        bool tIsObtain = true;
        // A locked item shows its star requirement, e.g. UnlockStarCount 5 shows "5 X", and can
        // never be bought.
        bool unlockCheck = CheckAvailability(aData.Setting, aData.Type);

        if (!unlockCheck)
        {
            FruitIcon.gameObject.SetActive(true);
            FruitPrice.gameObject.SetActive(true);
            FruitIcon.spriteName = "StarpieceButtonIcon";
            FruitPrice.text = aData.UnlockStarCount.ToString()+" X";
            return false;
        }
        // A hat already bought costs nothing and hides the price.
        if (aData.Type == "Hat" && GameData.boughtHats.Contains(aData.Setting))
        {
            FruitIcon.gameObject.SetActive(false);
            FruitPrice.gameObject.SetActive(false);
            return true;
        }

        FruitIcon.gameObject.SetActive(true);
        FruitPrice.gameObject.SetActive(true);
        //not a hat? check currency first
        if (aData.Cost[0] > 0)
        {
            FruitIcon.spriteName = "FruitIcon" + aData.CostType[0];
            FruitPrice.text = aData.Cost[0] + " X";
        }
        else
        {
            // A first cost of 0 is treated as free: the balloon is hidden and no currency is
            // checked.
            FruitAnchor.SetActive(false);
            return true;
        }

        //currency stuff
        if (Data.cheats && (Data.platform == "Android" || Data.platform == "iOS"))
        {
            return true;
        }

        // The loop does not stop at the first shortfall, so BuyButton is hidden if any one
        // currency is short.
        for (int i = 0; i < aData.CostType.Count; i++)
        {
            if (!GameData.player.playerScript.checkCurreny(aData.CostType[i], aData.Cost[i]))
            {
                BuyButton.SetActive(false);
                tIsObtain = false;
            }
        }

        if (tIsObtain)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the equipped markers of the sidekick, gadget and boost slots (not the hat) and the
    /// selection stroke; the stored references stay set.
    /// </summary>
    public void resetEquipped()
    {
        UnequipButton(pEquipedGadgetBtn, pEquipedGadget);
        UnequipButton(pEquipedSidekickBtn, pEquipedSidekick);
        UnequipButton(pEquipedBoostBtn, pEquipedBoost);
        DeSelectItem();
    }

    /// <summary>
    /// Sets a new button's look from its unlock state, unlocks it if the player already has enough
    /// stars, and places it under its anchor.
    /// </summary>
    private void SetupButton(ShopButton aSetting, GameObject aButton)
    {
        Transform sStroke = aButton.transform.FindChild("EquippedIcon");
        Transform tNew = aButton.transform.FindChild("NewObject");
        Transform background = aButton.transform.FindChild("ShopItemButtonBackground");
        Transform icon = aButton.transform.FindChild("ShopItemButtonIcon");
        Transform selected = aButton.transform.FindChild("ShopItemButtonSelectedStroke");
        Transform star = aButton.transform.FindChild("ShopItemButtonStar");
        Transform starLabel = aButton.transform.FindChild("ShopItemButtonStarsText");
        UISprite sprite;

        // Availability comes from CheckAvailability first and may be raised to true below.
        bool check = CheckAvailability(aSetting.Setting, aSetting.Type);

        // Enough stars but not yet unlocked: the item is added to its type's owned list here, and
        // the UnlockItem call further down adds it to the unlocked and new lists.
        if (GameData.player.starPieces >= aSetting.UnlockStarCount && !check)
        {
            if(aSetting.Type == "Sidekick" && !GameData.sidekickStringList.Contains(aSetting.Setting)){
                GameData.sidekickStringList.Add(aSetting.Setting);
            }
            else if (aSetting.Type == "Gadget" && !GameData.gadgetStringList.Contains(aSetting.Setting) && pGlobalGadgetList.Contains(aSetting.Setting)){
                GameData.gadgetStringList.Add(aSetting.Setting);
            }
            else if (aSetting.Type == "Hat" && !GameData.hatStringList.Contains(aSetting.Setting)){
                GameData.hatStringList.Add(aSetting.Setting);
            }
            else if (aSetting.Type == "Upgrade" && !GameData.upgradeStringList.Contains(aSetting.Setting)){
                GameData.upgradeStringList.Add(aSetting.Setting);
            }
            check = true;
            // Unlike UnlockItem, this matches override items by type as well as by name.
            if (GameData.overrideItems.Contains(aSetting.Setting) || GameData.overrideItems.Contains(aSetting.Type))
            {
                if (!GameData.overrideStringList.Contains(aSetting.Setting))
                {
                    GameData.overrideStringList.Add(aSetting.Setting);
                }
            }
        }

        // The equipped icon also shows for any upgrade already bought.
        if (sStroke)
        {
            sStroke.gameObject.SetActive(aSetting.Equipped);

            if (GameData.availableUpgrades.Contains(aSetting.Setting))
            {
                sStroke.gameObject.SetActive(true);
            }
        }
        if (background)
        {
            sprite = background.GetComponent<UISprite>();
            // Locked buttons get the grey background and a black icon; UnlockItem later restores
            // the colour and background.
            if (check)
            {
                sprite.spriteName = "BtnShopItem";
            }
            else
            {
                sprite.spriteName = "BtnShopItemGrey";
            }
        }
        if (icon)
        {
            sprite = icon.GetComponent<UISprite>();
            // Icon sprite name is "BtnIcon" + type + name.
            sprite.spriteName = "BtnIcon"+aSetting.Type+aSetting.Setting;
            if (!check)
            {
                sprite.color = Color.black;
            }
        }
        if (selected)
        {
            selected.gameObject.SetActive(false);
        }
        // A locked button shows its star requirement on the star badge.
        if (star)
        {
            if (!check)
            {
                starLabel.GetComponent<UILabel>().text = aSetting.UnlockStarCount.ToString();
                star.gameObject.SetActive(true);
            }
            else
            {
                starLabel.gameObject.SetActive(false);
                star.gameObject.SetActive(false);
            }
        }
        if (tNew)
        {
            // UnlockItem turns the "new" marker on; it is then kept only if the name is in
            // newStringList. UnlockItem runs here only when the button has a "NewObject" child.
            if (check)
            {
                UnlockItem(aSetting, aButton);

                if (GameData.newStringList.Contains(aSetting.Setting))
                {
                    tNew.gameObject.SetActive(true);
                }
                else
                {
                    tNew.gameObject.SetActive(false);
                }
            }
            else
            {
                tNew.gameObject.SetActive(false);
            }
        }
        // Stored so SelectItem, BuyItem and UpdateShop can read availability without checking
        // again.
        aSetting.Available = check;

        //position things

        aButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Position 1 is one row below the anchor: y = -130.
        aButton.transform.localPosition = new Vector3(0.0f, -pOffset * aSetting.Position, 1.0f);
        aButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// aName is the item name and aSetting its type. The result is true only when the name is in
    /// GameData.unlockedStringList, or with cheats on Android or iOS.
    /// </summary>
    private bool CheckAvailability(string aName, string aSetting)
    {
        if (Data.cheats && (Data.platform == "Android" || Data.platform == "iOS"))
        {
            return true;
        }

        List<string> tOwnedList = new List<string>();
        switch (aSetting)
        {
            case "Sidekick":
                tOwnedList = GameData.sidekickStringList;
                break;
            case "Gadget":
                tOwnedList = GameData.gadgetStringList;
                if (!tOwnedList.Contains(aName))
                {
                    tOwnedList = new List<string>();
                    tOwnedList.Add("Catapult");
                    tOwnedList.Add("BigCatapult");
                    tOwnedList.Add("Cannon");
                    tOwnedList.Add("Superman");
                }
                break;
            case "Hat":
                tOwnedList = GameData.hatStringList;
                break;
            case "Upgrade":
                tOwnedList = GameData.upgradeStringList;
                break;
            default:
                tOwnedList.Add("Catapult");
                tOwnedList.Add("BigCatapult");
                tOwnedList.Add("Cannon");
                tOwnedList.Add("Superman");
                break;
        }

        if (GameData.unlockedStringList.Contains(aName))
        {
            return true;
        }
        return false;
    }

    #region SidekickScrolling

    /// <summary>
    /// Scrolls the sidekick list down one row by moving the anchor up pOffset. The counter stops at
    /// Count - 2; e.g. with 6 buttons it goes from 1 up to 4.
    /// </summary>
    public void VehicleDown()
    {
        if (pSidekickCounter >= pSidekickButtons.Count - 2)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pSidekickAnchor.transform.localPosition = new Vector3(pSidekickAnchor.transform.localPosition.x, pSidekickAnchor.transform.localPosition.y + pOffset, pSidekickAnchor.transform.localPosition.z);
        pSidekickCounter++;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        // Shows indexes counter - 1 to counter + 2, four buttons; counter 2 shows indexes 1 to 4.
        // The loop runs to Count - 2, so the last button keeps its current active state.
        for (int i = 0; i < pSidekickButtons.Count - 1; i++)
        {
            pSidekickButtons[i].gameObject.SetActive(false);
            if (i >= pSidekickCounter - 1 && i <= pSidekickCounter + 2)
            {
                pSidekickButtons[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scrolls the sidekick list back up one row; the counter does not go below 1.
    /// </summary>
    public void VehicleUp()
    {
        if (pSidekickCounter <= 1)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pSidekickAnchor.transform.localPosition = new Vector3(pSidekickAnchor.transform.localPosition.x, pSidekickAnchor.transform.localPosition.y - pOffset, pSidekickAnchor.transform.localPosition.z);
        pSidekickCounter--;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pSidekickButtons.Count - 1; i++)
        {
            pSidekickButtons[i].gameObject.SetActive(false);
            if (i >= pSidekickCounter - 1 && i <= pSidekickCounter + 2)
            {
                pSidekickButtons[i].gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region GadgetScrolling

    /// <summary>
    /// Gadget scrolling, with the same limits and visible window as the sidekick list.
    /// </summary>
    public void GadgetDown()
    {
        if (pGadgetCounter >= pGadgetButtons.Count - 2)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pGadgetAnchor.transform.localPosition = new Vector3(pGadgetAnchor.transform.localPosition.x, pGadgetAnchor.transform.localPosition.y + pOffset, pGadgetAnchor.transform.localPosition.z);
        pGadgetCounter++;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pGadgetButtons.Count - 1; i++)
        {
            pGadgetButtons[i].gameObject.SetActive(false);
            if (i >= pGadgetCounter - 1 && i <= pGadgetCounter + 2)
            {
                pGadgetButtons[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Gadget counterpart of VehicleUp; the counter does not go below 1.
    /// </summary>
    public void GadgetUp()
    {
        if (pGadgetCounter <= 1)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pGadgetAnchor.transform.localPosition = new Vector3(pGadgetAnchor.transform.localPosition.x, pGadgetAnchor.transform.localPosition.y - pOffset, pGadgetAnchor.transform.localPosition.z);
        pGadgetCounter--;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pGadgetButtons.Count - 1; i++)
        {
            pGadgetButtons[i].gameObject.SetActive(false);
            if (i >= pGadgetCounter - 1 && i <= pGadgetCounter + 2)
            {
                pGadgetButtons[i].gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region HatScrolling

    /// <summary>
    /// Hat scrolling, using the same window of indexes counter - 1 to counter + 2.
    /// </summary>
    public void HatDown()
    {
        if (pHatCounter >= pHatButtons.Count - 2)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pHatAnchor.transform.localPosition = new Vector3(pHatAnchor.transform.localPosition.x, pHatAnchor.transform.localPosition.y + pOffset, pHatAnchor.transform.localPosition.z);
        pHatCounter++;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pHatButtons.Count - 1; i++)
        {
            pHatButtons[i].gameObject.SetActive(false);
            if (i >= pHatCounter - 1 && i <= pHatCounter + 2)
            {
                pHatButtons[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scrolls the hat list up one row, down to a counter of 1.
    /// </summary>
    public void HatUp()
    {
        if (pHatCounter <= 1)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pHatAnchor.transform.localPosition = new Vector3(pHatAnchor.transform.localPosition.x, pHatAnchor.transform.localPosition.y - pOffset, pHatAnchor.transform.localPosition.z);
        pHatCounter--;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pHatButtons.Count - 1; i++)
        {
            pHatButtons[i].gameObject.SetActive(false);
            if (i >= pHatCounter - 1 && i <= pHatCounter + 2)
            {
                pHatButtons[i].gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region UpgradeScrolling

    /// <summary>
    /// Upgrade scrolling, with the same Count - 2 limit.
    /// </summary>
    public void UpgradeDown()
    {
        if (pUpgradeCounter >= pUpgradeButtons.Count - 2)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pUpgradeAnchor.transform.localPosition = new Vector3(pUpgradeAnchor.transform.localPosition.x, pUpgradeAnchor.transform.localPosition.y + pOffset, pUpgradeAnchor.transform.localPosition.z);
        pUpgradeCounter++;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pUpgradeButtons.Count - 1; i++)
        {
            pUpgradeButtons[i].gameObject.SetActive(false);
            if (i >= pUpgradeCounter - 1 && i <= pUpgradeCounter + 2)
            {
                pUpgradeButtons[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scrolls the upgrade list up one row, down to a counter of 1.
    /// </summary>
    public void UpgradeUp()
    {
        if (pUpgradeCounter <= 1)
        {
            Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
            return;
        }
        pUpgradeAnchor.transform.localPosition = new Vector3(pUpgradeAnchor.transform.localPosition.x, pUpgradeAnchor.transform.localPosition.y - pOffset, pUpgradeAnchor.transform.localPosition.z);
        pUpgradeCounter--;
        Scripts.audioManager.PlaySFX("Interface/Scroll", 1.0f);

        for (int i = 0; i < pUpgradeButtons.Count - 1; i++)
        {
            pUpgradeButtons[i].gameObject.SetActive(false);
            if (i >= pUpgradeCounter - 1 && i <= pUpgradeCounter + 2)
            {
                pUpgradeButtons[i].gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region UnlockItem

    /// <summary>
    /// Makes a button available: restores its background and icon colour, hides the star badge,
    /// shows the "new" marker and records the unlock in GameData.
    /// </summary>
    private void UnlockItem(ShopButton aButton, GameObject tObject)
    {
        aButton.Available = true;
        Transform background = tObject.transform.FindChild("ShopItemButtonBackground");
        Transform icon = tObject.transform.FindChild("ShopItemButtonIcon");
        Transform star = tObject.transform.FindChild("ShopItemButtonStar");
        Transform tStarLabel = tObject.transform.FindChild("ShopItemButtonStarsText");

        if (background)
        {
            UISprite sprite = background.GetComponent<UISprite>();
            sprite.spriteName = "BtnShopItem";
        }

        if (icon)
        {
            UISprite sprite = icon.GetComponent<UISprite>();
            sprite.color = Color.white;
        }
        if (star)
        {
            tStarLabel.gameObject.SetActive(false);
            star.gameObject.SetActive(false);
        }

        Transform tNew = tObject.transform.FindChild("NewObject");
        // The marker is shown on every call, even for items unlocked earlier; SetupButton then
        // hides it again if the name is not in newStringList. A button without "NewObject" throws
        // here.
        tNew.gameObject.SetActive(true);

        // Names enter unlockedStringList and newStringList together, only on the first unlock, so
        // the new marker is not re-added after SelectItem removes it.
        if (!GameData.unlockedStringList.Contains(aButton.Setting))
        {
            GameData.unlockedStringList.Add(aButton.Setting);
            GameData.newStringList.Add(aButton.Setting);
        }
        
        if (aButton.Type == "Sidekick" && !GameData.sidekickStringList.Contains(aButton.Setting)){
            GameData.sidekickStringList.Add(aButton.Setting);
        }            
        else if (aButton.Type == "Gadget" && !GameData.gadgetStringList.Contains(aButton.Setting) && pGlobalGadgetList.Contains(aButton.Setting)){
            GameData.gadgetStringList.Add(aButton.Setting);
        }            
        else if (aButton.Type == "Hat" && !GameData.hatStringList.Contains(aButton.Setting)){
            GameData.hatStringList.Add(aButton.Setting);
        }            
        else if (aButton.Type == "Upgrade" && !GameData.upgradeStringList.Contains(aButton.Setting)){
            GameData.upgradeStringList.Add(aButton.Setting);
        }

        //special case for overriden vehicles ;)!!!
        if (GameData.overrideItems.Contains(aButton.Setting) && !GameData.overrideStringList.Contains(aButton.Setting)) 
        {
            // Only the item name is matched here, not its type.
            GameData.overrideStringList.Add(aButton.Setting);
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// Has no body; calls do nothing.
    /// </summary>
    public void updateStarpiece(string aNumber)
    {
    }

    /// <summary>
    /// Has no body; calls do nothing.
    /// </summary>
    public void updateStarpieceLabel(string aNumber)
    {
    }

    /// <summary>
    /// Plays the refusal animation and sounds; the insufficient sound is stopped first so it
    /// restarts from the beginning.
    /// </summary>
    public void BaboonCannotBuy()
    {
        Scripts.levelScript.SetBaboonAnimation("Unsufficient");
        Scripts.audioManager.PlaySFX("Interface/Unavailable", 1.0f);
        Scripts.audioManager.StopSound("BaboonInsufficient");
        Scripts.audioManager.PlaySFX("Interface/BaboonInsufficient", 1.0f);
    }
}
