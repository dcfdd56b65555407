/*
 * Runs a horizontally dragged carousel of theme icons. Awake creates one icon per GameControl
 * theme and lines them up under iconParent. The drag handlers move iconParent with the pointer,
 * and Update then applies leftover momentum, pulls the strip back inside its ends, snaps it to the
 * nearest slot and works out the selected index from its position. When the selection changes,
 * Update messages the icons and refreshes the name, button, counter and reward effects, and Buy
 * acts on the centred theme through GameControl.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Inventory : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
    public InventoryItem[] startItems;

    public InventoryItem[] endItems;

    public AudioClip selectSound;

    public Camera iconCamera;

    public Transform iconParent;

    public Vector3 iconBasePosition;

    public float iconOffset;

    public bool iconZoom;

    public Text itemName;

    /// <summary>
    /// -1 means no icon is centred; only Update assigns this field, from iconParent's position.
    /// </summary>
    private int selectedID = -1;

    public Text buyButtonText;

    public Image buyButtonImage;

    public Sprite playSprite;

    public Sprite buySprite;

    public Sprite chestSprite;

    public Text characterCounter;

    public GameObject starBurst;

    public GameObject flash;

    public Text adMessage;

    public Texture2D[] unlockedTextures;

    public Texture2D[] lockedTextures;

    public Texture2D[] hiddenTextures;

    /// <summary>
    /// X of the last icon's base position, i.e. iconBasePosition.x + (count − 1) × iconOffset;
    /// Update keeps iconParent from scrolling past its negative.
    /// </summary>
    private float maxX;

    private float dragMultiplier = 0.004f;

    private Vector3 dragOffset;

    /// <summary>
    /// How far the strip moved on the latest drag event; once the drag ends, Update uses it as
    /// momentum.
    /// </summary>
    private float lastDelta;

    private bool dragging;

    private Vector3 screenPoint;

    private Vector3 offset;

    private GameControl gameControl;

    private Transform[] icons;

    private void Awake()
    {
        this.gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
        // Icons are stored in theme order, so icons[i] always matches gameControl.themes[i];
        // UpdateTextures, Buy and UpdateBuyButton rely on this.
        this.icons = new Transform[this.gameControl.themes.Length];
        int index = 0;
        foreach (Theme theme in this.gameControl.themes)
        {
            Transform icon = UnityEngine.Object.Instantiate(theme.icon, Vector3.zero, Quaternion.identity);
            icon.gameObject.AddComponent<Icon>();
            icon.name = theme.id;
            icon.parent = this.iconParent;
            // Example: with a base of (1,0,0) and an offset of 3, the third icon (index 2) is
            // placed at x = 7.
            Vector3 iconPosition = this.iconBasePosition + new Vector3(index * this.iconOffset, 0f, 0f);
            // AddComponent runs Icon.Awake at once, so its material is ready before SetPosition,
            // Lock and Unlock arrive here.
            icon.gameObject.SendMessage("SetPosition", iconPosition, SendMessageOptions.DontRequireReceiver);
            if (theme.status == "locked")
            {
                icon.gameObject.SendMessage("Lock", this.lockedTextures, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                icon.gameObject.SendMessage("Unlock", this.unlockedTextures, SendMessageOptions.DontRequireReceiver);
            }
            this.icons[index] = icon;
            this.maxX = iconPosition.x;
            index++;
        }
    }

    /// <summary>
    /// Re-applies lock textures from each theme's current status, then re-sends Select, because
    /// Lock and Unlock switch the material back to the unselected texture.
    /// </summary>
    private void UpdateTextures()
    {
        if (this.icons == null)
        {
            return;
        }
        for (int i = 0; i < this.icons.Length; i++)
        {
            if (this.gameControl.themes[i].status == "locked")
            {
                this.icons[i].gameObject.SendMessage("Lock", this.lockedTextures, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                this.icons[i].gameObject.SendMessage("Unlock", this.unlockedTextures, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (this.selectedID != -1)
        {
            this.icons[this.selectedID].gameObject.SendMessage("Select", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Jumps the strip so icon i sits at local X of -i × offset; e.g. with offset 3 and i 2 this is
    /// -6, and Update's floor(-(-6 − 1.5) / 3) = floor(2.5) = 2 selects that icon.
    /// </summary>
    private void ForceSelect(int i)
    {
        this.iconParent.localPosition = new Vector3(-i * this.iconOffset, 0f, 0f);
        // The flash is shown while GameControl has a non-empty rewardTheme.
        if (this.gameControl.rewardTheme != string.Empty)
        {
            this.flash.SetActive(true);
            return;
        }
        this.flash.SetActive(false);
    }

    private void ForceSelectByName(string themeName)
    {
        // If no theme id matches, index ends at themes.Length, one past the last icon, and
        // Update's range check then leaves nothing selected.
        int index = 0;
        foreach (Theme theme in this.gameControl.themes)
        {
            if (theme.id == themeName)
            {
                break;
            }
            index++;
        }
        Debug.Log("Force: " + index);
        this.iconParent.localPosition = new Vector3(-index * this.iconOffset, 0f, 0f);
    }

    public void OnBeginDrag(PointerEventData data)
    {
        this.dragging = true;
        this.screenPoint = this.iconCamera.WorldToScreenPoint(this.iconParent.position);
        // The pointer is projected at the strip's own screen depth, and the offset is kept so the
        // strip does not jump under the pointer when the drag starts.
        this.offset = this.iconParent.position - this.iconCamera.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, this.screenPoint.z));
    }

    public void OnDrag(PointerEventData data)
    {
        Vector3 worldPoint = this.iconCamera.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, this.screenPoint.z));
        // The movement is recorded before the strip moves, so letting go mid-swipe carries that
        // speed into Update's momentum.
        this.lastDelta = worldPoint.x + this.offset.x - this.iconParent.position.x;
        this.iconParent.position = new Vector3(worldPoint.x + this.offset.x, this.iconParent.position.y, this.iconParent.position.z);
    }

    public void OnEndDrag(PointerEventData data)
    {
        this.dragging = false;
    }

    /// <summary>
    /// With cheats on, a locked theme is bought directly. A locked hidden theme only broadcasts its
    /// hiddenMenu action (when one is set) and is never bought here, and any other locked theme
    /// goes to ThemeBuy. An unlocked theme is played, except when its counter is a multiple of 5,
    /// which gives the character reward instead.
    /// </summary>
    public void Buy()
    {
        if (this.selectedID == -1)
        {
            return;
        }
        Theme theme = this.gameControl.themes[this.selectedID];
        if (this.gameControl.cheatsOn && theme.status == "locked")
        {
            this.gameControl.ThemeBuy(this.selectedID);
            return;
        }
        if (theme.status == "locked")
        {
            if (theme.hidden && theme.hiddenMenu != string.Empty)
            {
                this.gameControl.gameObject.BroadcastMessage("DoAction", theme.hiddenMenu, SendMessageOptions.DontRequireReceiver);
            }
            if (theme.hidden)
            {
                return;
            }
            this.gameControl.ThemeBuy(this.selectedID);
            return;
        }
        else
        {
            // Per-theme counter kept in PlayerPrefs that defaults to 1; on the reward step it is
            // raised by one (e.g. 10 becomes 11), so the next press plays the theme.
            int themeCount = PlayerPrefs.GetInt("theme_" + this.gameControl.themes[this.selectedID].id, 1);
            if (themeCount % 5 == 0)
            {
                PlayerPrefs.SetInt("theme_" + this.gameControl.themes[this.selectedID].id, themeCount + 1);
                this.gameControl.RewardCharacters();
                return;
            }
            this.gameControl.ThemeSwitch(this.selectedID, true);
            return;
        }
    }

    private void Update()
    {
        if (!this.dragging)
        {
            if (this.iconZoom)
            {
                // Momentum loses 15% per frame with zoom and 9% without; these factors are per
                // frame and not scaled by deltaTime.
                this.lastDelta += (0f - this.lastDelta) * 0.03f * 5f;
            }
            else
            {
                this.lastDelta += (0f - this.lastDelta) * 0.03f * 3f;
            }
            this.iconParent.position += new Vector3(this.lastDelta, 0f, 0f);
            // Past either end, the strip moves 30% of the way back each frame; e.g. a local X of 2
            // becomes 1.4.
            if (this.iconParent.position.x > 0f)
            {
                this.iconParent.localPosition += (Vector3.zero - this.iconParent.localPosition) * 0.03f * 10f;
            }
            if (this.iconParent.position.x < -this.maxX)
            {
                this.iconParent.localPosition += (new Vector3(-this.maxX, this.iconParent.localPosition.y, this.iconParent.localPosition.z) - this.iconParent.localPosition) * 0.03f * 10f;
            }
            if (Mathf.Abs(this.lastDelta) < 0.01f)
            {
                // Nearest slot: with offset 3 and local X -4, -(-4 − 1.5) / 3 = 1.83, which floors
                // to 1, so the strip eases 6% per frame toward iconBasePosition.x − 3.
                int nearest = Mathf.FloorToInt(-(this.iconParent.localPosition.x - this.iconOffset * 0.5f) / this.iconOffset);
                float targetX = this.iconBasePosition.x - nearest * this.iconOffset;
                this.iconParent.localPosition += (new Vector3(targetX, this.iconParent.localPosition.y, this.iconParent.localPosition.z) - this.iconParent.localPosition) * 0.03f * 2f;
            }
        }
        // Uses the same rounding as the snap, so an icon stays selected while the strip is within
        // half an offset of its slot; values out of range mean the strip is past an end.
        int currentID = Mathf.FloorToInt(-(this.iconParent.localPosition.x - this.iconOffset * 0.5f) / this.iconOffset);
        if (this.selectedID != currentID)
        {
            if (currentID < 0 || currentID >= this.icons.Length)
            {
                if (this.selectedID != -1)
                {
                    this.icons[this.selectedID].SendMessage("Select", false, SendMessageOptions.DontRequireReceiver);
                    this.selectedID = -1;
                }
            }
            else
            {
                if (this.selectedID != -1)
                {
                    this.icons[this.selectedID].SendMessage("Select", false, SendMessageOptions.DontRequireReceiver);
                }
                this.selectedID = currentID;
                this.icons[this.selectedID].SendMessage("Select", true, SendMessageOptions.DontRequireReceiver);
                // The select sound plays only when a valid new icon becomes centred.
                this.gameControl.SoundPlay(this.selectSound);
            }
            if (this.selectedID != -1)
            {
                this.UpdateBuyButton();
            }
            else
            {
                this.starBurst.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes textures and jumps to GameControl's current theme; selectedID is assigned only in
    /// Update, so on the first enable the button call below returns early and the refresh comes on
    /// the next frame.
    /// </summary>
    private void OnEnable()
    {
        this.UpdateTextures();
        this.ForceSelect(this.gameControl.themeID);
        this.UpdateBuyButton();
    }

    /// <summary>
    /// Rebuilds the UI for the centred theme: the translated title, the message line, the button
    /// (price text, or play, buy or chest sprite), the title's alpha (half for locked themes), the
    /// unlock counter and the reward starburst.
    /// </summary>
    private void UpdateBuyButton()
    {
        if (this.selectedID == -1)
        {
            return;
        }
        Theme theme = this.gameControl.themes[this.selectedID];
        this.itemName.text = eTranslate.Translate(theme.title);
        int themeCount = PlayerPrefs.GetInt("theme_" + this.gameControl.themes[this.selectedID].id, 1);
        Color color = this.itemName.color;
        // Store price for this theme's product; the value "n/a" is treated below as having no
        // price.
        string price = eIAP.GetPrice("com.elvonia.Dive." + this.gameControl.themes[this.selectedID].storeKitID);
        // Hidden themes show collection progress or their hidden message; e.g. data "2" with
        // specialsRequired 5 shows the translated "found", then "2/5", then the translated collect
        // key, while "0" uses the "find" wording instead.
        if (theme.hidden)
        {
            if (theme.collect != string.Empty)
            {
                string data = this.gameControl.GetData(theme.collect);
                if (data == "0")
                {
                    this.adMessage.text = string.Concat(new object[]
                    {
                        eTranslate.Translate("find"),
                        " ",
                        this.gameControl.specialsRequired,
                        " ",
                        eTranslate.Translate(theme.collect)
                    });
                }
                else
                {
                    this.adMessage.text = string.Concat(new object[]
                    {
                        eTranslate.Translate("found"),
                        " ",
                        data,
                        "/",
                        this.gameControl.specialsRequired,
                        " ",
                        eTranslate.Translate(theme.collect)
                    });
                }
            }
            else
            {
                this.adMessage.text = eTranslate.Translate(theme.hiddenMessage);
            }
        }
        else if (theme.status == "locked" && eIAP.ready && this.gameControl.adsOn)
        {
            this.adMessage.text = eTranslate.Translate("remove_ads");
        }
        else
        {
            this.adMessage.text = string.Empty;
        }
        if (theme.status == "locked")
        {
            // A locked theme that is not hidden and has a known price shows its price as text; a
            // hidden or unpriced theme shows the play sprite if it has a hiddenMenu, or the buy
            // sprite otherwise.
            if (!theme.hidden && !(price == "n/a"))
            {
                this.buyButtonImage.gameObject.SetActive(false);
                this.buyButtonText.gameObject.SetActive(true);
                this.buyButtonText.text = price;
                this.itemName.color = new Color(color.r, color.g, color.b, 0.5f);
            }
            else if (theme.hiddenMenu != string.Empty)
            {
                this.buyButtonImage.gameObject.SetActive(true);
                this.buyButtonText.gameObject.SetActive(false);
                this.buyButtonImage.sprite = this.playSprite;
                this.buyButtonImage.color = this.gameControl.buttonForeground;
                this.itemName.color = new Color(color.r, color.g, color.b, 0.5f);
            }
            else
            {
                this.buyButtonImage.gameObject.SetActive(true);
                this.buyButtonText.gameObject.SetActive(false);
                this.buyButtonImage.sprite = this.buySprite;
                this.buyButtonImage.color = this.gameControl.buttonForeground;
                this.itemName.color = new Color(color.r, color.g, color.b, 0.5f);
            }
        }
        else
        {
            this.buyButtonText.gameObject.SetActive(false);
            this.buyButtonImage.gameObject.SetActive(true);
            this.itemName.color = new Color(color.r, color.g, color.b, 1f);
            // An unlocked theme shows a white chest sprite when its counter is a multiple of 5
            // above 1, which is when Buy gives the reward, and the play sprite otherwise.
            if (themeCount > 1 && themeCount % 5 == 0)
            {
                this.buyButtonImage.sprite = this.chestSprite;
                this.buyButtonImage.color = Color.white;
            }
            else
            {
                this.buyButtonImage.sprite = this.playSprite;
                this.buyButtonImage.color = this.gameControl.buttonForeground;
            }
        }
        // Counter text: a multiple of 5 shows the "get your free" text; e.g. a count of 7 leaves 7
        // % 5 = 2, so it shows "3" plus the translated "more unlocks"; a remainder of 1, such as
        // the default 1, hides the counter.
        if (themeCount % 5 == 0)
        {
            this.characterCounter.gameObject.SetActive(true);
            this.characterCounter.text = eTranslate.Translate("get_your_free");
        }
        else if (themeCount % 5 <= 1)
        {
            this.characterCounter.gameObject.SetActive(false);
        }
        else
        {
            this.characterCounter.gameObject.SetActive(true);
            this.characterCounter.text = string.Concat(new object[]
            {
                string.Empty,
                5 - themeCount % 5,
                " ",
                eTranslate.Translate("more_unlocks")
            });
        }
        // For the pending reward theme, shows the starburst and forces the icon unlocked and
        // spinning fast through Turbo, which also applies its selected texture.
        if (this.gameControl.themes[this.selectedID].id == this.gameControl.rewardTheme)
        {
            this.starBurst.SetActive(true);
            this.icons[this.selectedID].SendMessage("Unlock", this.unlockedTextures, SendMessageOptions.DontRequireReceiver);
            this.icons[this.selectedID].SendMessage("Turbo", SendMessageOptions.DontRequireReceiver);
            return;
        }
        this.starBurst.SetActive(false);
    }
}
