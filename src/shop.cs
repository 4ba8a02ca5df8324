/*
 * Runs the shop screen shown between levels: it has an upgrades tab (select_shop 0) and an items
 * tab (select_shop 1), each filling the same six item cells. Clicks in Update select a cell,
 * switch tabs or buy. Upgrade purchases raise a level in UpgradeHero. Item purchases put an item
 * id into the first free inventory slot in Global.slot. The info panel, flower tint and upgrade
 * bars are redrawn by set_txt_select_item, set_color_flowers and set_upgrade_line whenever the
 * selection, tab or saved state changes. The two arrows fade in and either start the next level or
 * open the map, and both save progress to PlayerPrefs first.
 */
using UnityEngine;

public class shop : MonoBehaviour
{
    public GameObject[]         itemUpgrade;
    public GameObject[]         itemLineUpgrade;
    public GameObject[]         button;
    public GameObject[]         infoItem;
    public Sprite[]             spriteItem;
    public GameObject[]         flowersPrefab;
    public AudioClip[]          Sound;
    public int[]                iCost;
    /// <summary>
    /// Base damage per global item index, read by get_damage; a value of 0 or less hides the damage
    /// line in the info panel.
    /// </summary>
    public int[]                iDamage;
    /// <summary>
    /// Upgrade level per upgrade cell (0..5), capped at 5 by the buy button, persisted by
    /// save_player and used to scale cost, damage and the progress bars.
    /// </summary>
    public int[]                UpgradeHero;
    public GameObject           selectLight;
    public GameObject           selectBlackButton;
    public GameObject           selectFlowers;
    public GameObject           blackBottonPrefab;
    public GameObject           gemsGame;
    public GameObject           gLivelTxt;
    public GameObject           gBattle;
    public GameObject           gDialog;
    /// <summary>
    /// Index of the highlighted cell (0..5) within the current tab; the items tab maps it to global
    /// index select_item + 6.
    /// </summary>
    public int                  select_item = 0;
    public int                  select_shop = 0;
    public GameObject[]         strelki;
    public GameObject           strelcaEffect;
    /// <summary>
    /// Makes the arrow spark effect spawn only once per showing of the shop; OnEnable resets it.
    /// </summary>
    private bool                strelka_effect = false;
    private GameObject          fade;
    private Vector3             temp;
    private Vector2             tempv2;
    /// <summary>
    /// Scratch values reused by the sColor/sVector helpers, so each call overwrites the value
    /// returned by the previous call.
    /// </summary>
    private Color               tcolor;

    private Color sColor(float r, float g, float b, float a)
    {
        tcolor.r = r; tcolor.g = g; tcolor.b = b; tcolor.a = a;
        return tcolor;
    }
    private Vector3 sVector3(float x, float y, float z)
    {
        temp.x = x; temp.y = y; temp.z = z;
        return temp;
    }
    private Vector3 sVector2(float x, float y)
    {
        tempv2.x = x; tempv2.y = y;
        return tempv2;
    }
    /// <summary>
    /// In the items tab the cost is flat. In the upgrades tab it grows with the next level, e.g.
    /// iCost 100 at level 2 gives 100 * 3 = 300.
    /// </summary>
    private int GetCostItem(int select)
    {
        if (select_shop == 1)
            return iCost[select];
        else
            return iCost[select] * (UpgradeHero[select] + 1);
    }
    /// <summary>
    /// The bonus only starts at level 1 and adds (level + 1) * 25%. With base 40: level 0 gives 40,
    /// level 1 gives 40 + 40 * 0.5 = 60, level 4 gives 40 + 40 * 1.25 = 90. The result is truncated
    /// to int and then doubled while the HeroDblDamage time is still in the future.
    /// </summary>
    public int get_damage(int id)
    {
        float t = iDamage[id];
        float t2 = t;
        if (UpgradeHero[id] > 0)
            t2 = t + (t * ((UpgradeHero[id] + 1) * 0.25f));

        int temp = (int)t2;

        if (Global.HeroDblDamage > Time.time)
            temp = temp * 2;

        return temp;
    }
    private void set_txt_select_item()
    {
        // Converts the tab-local cell into the global index used by iCost, iDamage and the
        // item_info arrays: the items tab starts at 6.
        int num = select_item;

        if (select_shop == 1)
            num = num + 6;

        infoItem[4].GetComponent<TextMesh>().text = string.Format(Global.item_cost[Global.Select_Language], GetCostItem(num));

        // The child "text" object is given the same string as its parent, so both meshes always
        // show identical text.
        infoItem[4].transform.FindChild("text").GetComponent<TextMesh>().text = infoItem[4].GetComponent<TextMesh>().text;

        if (iDamage[num] > 0)
        {
            if (!infoItem[6].activeSelf)
                infoItem[6].SetActive(true);
            
            infoItem[6].GetComponent<TextMesh>().text = string.Format(Global.item_uron[Global.Select_Language], get_damage(num));

            infoItem[6].transform.FindChild("text").GetComponent<TextMesh>().text = infoItem[6].GetComponent<TextMesh>().text;
        }
        else
        {
            if (infoItem[6].activeSelf)
                infoItem[6].SetActive(false);
        }
       
        switch (Global.Select_Language)
        {
            // Any language value other than English, German or Spanish falls back to the Russian
            // description array.
            default:                                            infoItem[5].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_rus[num]; break;
            case (int)Global.gamelanguage.lang_en: infoItem[5].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_en[num]; break;
            case (int)Global.gamelanguage.lang_germ: infoItem[5].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_germ[num]; break;
            case (int)Global.gamelanguage.lang_isp: infoItem[5].GetComponent<TMPro.TextMeshPro>().text = Global.item_info_isp[num]; break;
        }
    }
    /// <summary>
    /// Writes score, money, the six upgrade levels, unlocked slot count, level, sublevel, every
    /// inventory slot and every level's stars. Then PlayerPrefs.Save flushes them to disk.
    /// </summary>
    private void save_player()
    {
        PlayerPrefs.SetInt("score", Global.num_score);
        PlayerPrefs.SetInt("money", Global.num_monet);
        PlayerPrefs.SetInt("FireBolt", UpgradeHero[0]);
        PlayerPrefs.SetInt("ThunderBolt", UpgradeHero[1]);
        PlayerPrefs.SetInt("PoisenBolt", UpgradeHero[2]);
        PlayerPrefs.SetInt("FrozenBolt", UpgradeHero[3]);
        PlayerPrefs.SetInt("Pack", UpgradeHero[4]);
        PlayerPrefs.SetInt("FeyHealt", UpgradeHero[5]);
        PlayerPrefs.SetInt("slotunlock", Global.slotunlock);
        PlayerPrefs.SetInt("livel", Global.livel);
        PlayerPrefs.SetInt("pod_level", Global.pod_level);
        // слоты инвенторя
        for (int i = 0; i < Global.slot.Length; i++)
            PlayerPrefs.SetInt(string.Format("slot{0}", i), Global.slot[i]);
        // звезды на уровнях
        for (int i = 0; i < Global.nStarLevel.Length; i++)
            PlayerPrefs.SetInt(string.Format("star{0}", i), Global.nStarLevel[i]);

        PlayerPrefs.Save();
    }
    private void load_player()
    {
        Global.num_score = PlayerPrefs.GetInt("score", 0);
        Global.num_monet = PlayerPrefs.GetInt("money", 0);
        UpgradeHero[0] = PlayerPrefs.GetInt("FireBolt", 0);
        UpgradeHero[1] = PlayerPrefs.GetInt("ThunderBolt", 0);
        UpgradeHero[2] = PlayerPrefs.GetInt("PoisenBolt", 0);
        UpgradeHero[3] = PlayerPrefs.GetInt("FrozenBolt", 0);
        UpgradeHero[4] = PlayerPrefs.GetInt("Pack", 0);
        UpgradeHero[5] = PlayerPrefs.GetInt("FeyHealt", 0);
        Global.slotunlock = PlayerPrefs.GetInt("slotunlock", 0);
        // When the shop is entered from the map, the level chosen there is kept and the flag is
        // consumed. Otherwise the saved level is restored and hero life is reset to the maximum
        // reported by mainscena.
        if (!Global.maps_load) // не мергаем значения уровней если с карты загружаем
        {
            Global.livel = PlayerPrefs.GetInt("livel", 0);
            Global.pod_level = PlayerPrefs.GetInt("pod_level", 0);
            Global.LifeHero = gBattle.GetComponent<mainscena>().GetMaxLife();
        }
        else
            Global.maps_load = false;
        // слоты инвенторя
        for (int i = 0; i < Global.slot.Length; i++)
            Global.slot[i] = PlayerPrefs.GetInt(string.Format("slot{0}", i), 0);
        // звезды на уровнях
        for (int i = 0; i < Global.nStarLevel.Length; i++)
            Global.nStarLevel[i] = PlayerPrefs.GetInt(string.Format("star{0}", i), 0);

        // Flags the inventory slots as changed for the code that watches slotupdate.
        Global.slotupdate = true;

        // The three refreshes make the shop UI match the freshly loaded upgrade levels.
        set_txt_select_item();
        set_color_flowers();
        set_upgrade_line();
    }
    /// <summary>
    /// Resets money and upgrades both in PlayerPrefs and in memory. Slots, slot count, level,
    /// sublevel and victory state are reset only in memory; score is not touched here.
    /// </summary>
    private void clear_player()
    {
        PlayerPrefs.SetInt("money", 0);
        PlayerPrefs.SetInt("FireBolt", 0);
        PlayerPrefs.SetInt("ThunderBolt", 0);
        PlayerPrefs.SetInt("PoisenBolt", 0);
        PlayerPrefs.SetInt("FrozenBolt", 0);
        PlayerPrefs.SetInt("Pack", 0);
        PlayerPrefs.SetInt("FeyHealt", 0);
        for (int i = 0; i < UpgradeHero.Length; i++)
            UpgradeHero[i] = 0;   // улучшения с нуля
        for (int i = 0; i < Global.slot.Length; i++)
            Global.slot[i] = 0;   // обнуление слотов
        // A new game starts with four unlocked inventory slots; each purchase of upgrade 4 adds
        // one more.
        Global.slotunlock = 4; // разлочка слотов
        Global.slotupdate = true;
        PlayerPrefs.Save();

        Global.num_monet = 0;
        Global.livel = 0;
        Global.pod_level = 0;
        Global.dialog_victory = 0;
        // Re-enters the level on battlegame after the level counters above are zeroed.
        gBattle.GetComponent<battlegame>().inLevel();

        set_txt_select_item();
        set_color_flowers();
        set_upgrade_line();
    }
    private void set_color_flowers()
    {
        // The flower tint is shown only for the first four upgrade cells in the upgrades tab,
        // taking the colour of the matching flowersPrefab.
        if (select_item < 4 && select_shop == 0)
        {
            if (!selectFlowers.activeSelf)
                selectFlowers.SetActive(true);

            selectFlowers.GetComponent<SpriteRenderer>().color = flowersPrefab[select_item].GetComponent<SpriteRenderer>().color;
        }
        else
            selectFlowers.SetActive(false);
    }
    private void set_upgrade_line()
    {
        // In the items tab the level bars are hidden. In the upgrades tab they are shown and each
        // bar's x scale is set to 7 per level, so level 5 gives 35.
        if (select_shop > 0)
        {
            for (int i = 0; i < itemUpgrade.Length; i++)
            {
                if (itemUpgrade[i].transform.FindChild("livelup").gameObject.activeSelf)
                    itemUpgrade[i].transform.FindChild("livelup").gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < itemUpgrade.Length; i++)
            {
                if (!itemUpgrade[i].transform.FindChild("livelup").gameObject.activeSelf)
                    itemUpgrade[i].transform.FindChild("livelup").gameObject.SetActive(true);
            }

            for (int i = 0; i < itemLineUpgrade.Length; i++)
                itemLineUpgrade[i].transform.localScale = sVector3((7 * UpgradeHero[i]), itemLineUpgrade[i].transform.localScale.y, itemLineUpgrade[i].transform.localScale.z);
        }
    }
    /// <summary>
    /// Switching tabs always resets the selection to cell 0 and moves the highlight onto it.
    /// Callers must then call set_upgrade_line and set_color_flowers themselves, as Update does.
    /// </summary>
    private void set_sprite_shop(int set)
    {
        select_shop = set;

        selectLight.transform.position = sVector3(itemUpgrade[0].transform.position.x, itemUpgrade[0].transform.position.y, selectLight.transform.position.z);

        switch (select_shop)
        {
            default:
                {
                    select_item = 0;
                    // Six cells per tab: sprites 0..5 belong to upgrades and 6..11 to items.
                    for (int i = 0; i < 6; i++) // от 0 до 6
                    {
                        itemUpgrade[i].transform.FindChild("images").GetComponent<SpriteRenderer>().sprite = spriteItem[i];
                    }
                }
                break;
            case 1:
                {
                    select_item = 0;
                    for (int i = 0; i < 6; i++) // от 0 до 6
                    {
                        itemUpgrade[i].transform.FindChild("images").GetComponent<SpriteRenderer>().sprite = spriteItem[i + 6];
                    }
                }
                break;
        }

        set_txt_select_item();
    }
    // Use this for initialization
    void Start()
    {
        // Fills the four static headers in the current language; each header's "text" child gets
        // the same string.
        infoItem[0].GetComponent<TextMesh>().text = Global.item_shop[Global.Select_Language];
        infoItem[0].transform.FindChild("text").GetComponent<TextMesh>().text = Global.item_shop[Global.Select_Language];

        infoItem[1].GetComponent<TextMesh>().text = Global.item_bay[Global.Select_Language];
        infoItem[1].transform.FindChild("text").GetComponent<TextMesh>().text = Global.item_bay[Global.Select_Language];

        infoItem[2].GetComponent<TextMesh>().text = Global.item_inventar[Global.Select_Language];
        infoItem[2].transform.FindChild("text").GetComponent<TextMesh>().text = Global.item_inventar[Global.Select_Language];

        infoItem[3].GetComponent<TextMesh>().text = Global.item_info[Global.Select_Language];
        infoItem[3].transform.FindChild("text").GetComponent<TextMesh>().text = Global.item_info[Global.Select_Language];

        set_txt_select_item();
        set_color_flowers();
        set_upgrade_line();

        // Cached for the map arrow, which reactivates this object.
        fade = GameObject.FindGameObjectWithTag("fade");
    }
    /// <summary>
    /// Scans only unlocked slots and treats 0 as an empty slot, so stored item ids start at 1. It
    /// returns false, leaving the slots unchanged, when every unlocked slot is taken.
    /// </summary>
    bool set_slot(int id)
    {
        bool bFound = false;
        
        for (int i = 0; i < Global.slotunlock; i++)
        {
            if (Global.slot[i] == 0)
            {
                Global.slot[i] = id;
                bFound = true;
                break;
            }
        }

        return bFound;
    }

    void OnEnable()
    {
        // Arrow alpha is set to 0 on every activation so the fade-in and spark effect replay each
        // time the shop opens.
        Color temp = strelki[0].GetComponent<TextMesh>().color;
        Color temp2 = strelki[1].GetComponent<TextMesh>().color;
        strelki[0].GetComponent<TextMesh>().color = sColor(temp.r, temp.g, temp.b, 0);
        strelki[1].GetComponent<TextMesh>().color = sColor(temp2.r, temp2.g, temp2.b, 0);
        strelka_effect = false;

        gemsGame.GetComponent<gemsgame>().StateGame = 1;

        Global.HeroProtect = false;
        Global.HeroDefense = false;

    }
    void strelki_Animate()
    {
        Color temp = strelki[0].GetComponent<TextMesh>().color;
        Color temp2 = strelki[1].GetComponent<TextMesh>().color;
        // Alpha rises by 1 per second and is clamped at 1, so the arrows are fully visible about
        // one second after opening.
        temp.a = temp.a + 1f * Time.deltaTime;
        if (temp.a > 1)
            temp.a = 1;

        // The spark is spawned 0.5 units below each arrow once the alpha passes 0.1.
        if (temp.a > 0.1f && !strelka_effect)
        {
            Instantiate(strelcaEffect, sVector3(strelki[0].transform.position.x, strelki[0].transform.position.y - 0.5f, strelcaEffect.transform.position.z), strelcaEffect.transform.rotation);

            Instantiate(strelcaEffect, sVector3(strelki[1].transform.position.x, strelki[1].transform.position.y - 0.5f, strelcaEffect.transform.position.z), strelcaEffect.transform.rotation);

            strelka_effect = true;
        }

        strelki[0].GetComponent<TextMesh>().color = sColor(temp.r, temp.g, temp.b, temp.a);
        // Both arrows use the alpha of arrow 0, so they fade in together.
        strelki[1].GetComponent<TextMesh>().color = sColor(temp2.r, temp2.g, temp2.b, temp.a);

        strelki[1].GetComponent<TextMesh>().text = Global.shop_go[Global.Select_Language];
        strelki[0].GetComponent<TextMesh>().text = Global.shop_maps[Global.Select_Language];

        if (Input.GetMouseButtonDown(0))
        {
            // A raycast with a zero direction acts as a point test under the cursor; the hit is
            // compared against each arrow's "strelka" child.
            RaycastHit2D rc = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (rc.transform == strelki[1].transform.FindChild("strelka").transform)
            {
                // Starts the next level: the shop deactivates itself, the level is entered and a
                // level-caption object is spawned 5 units lower and 15 units nearer in z. That
                // caption is destroyed after 2.4 seconds, and progress is then saved. The rest of
                // this frame's code still runs after SetActive(false).
                gemsGame.GetComponent<gemsgame>().StateGame = 0;
                gameObject.SetActive(false);
                AudioSource.PlayClipAtPoint(Sound[5], transform.position);

                gBattle.GetComponent<battlegame>().inLevel();
                GameObject inst = (GameObject)Instantiate(gLivelTxt, sVector3(transform.position.x, transform.position.y - 5, transform.position.z - 15), transform.rotation);
                Destroy(inst, 2.4f);

                if (gDialog.activeSelf)
                    gDialog.SetActive(false);

                save_player();
            }

            if (rc.transform == strelki[0].transform.FindChild("strelka").transform)
            {
                // Opens the map by activating the fade object and setting its name to "maps";
                // progress is saved before leaving.
                fade.SetActive(true);
                fade.name = "maps";
                AudioSource.PlayClipAtPoint(Sound[5], transform.position);
                if (gDialog.activeSelf)
                    gDialog.SetActive(false);

                save_player();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // load_game and new_game are one-shot requests: each is handled on the next frame and then
        // cleared.
        if (Global.load_game)
        {
            load_player();
            Global.load_game = false;
        }

        if (Global.new_game)
        {
            clear_player();
            Global.new_game = false;
        }

        // Shows the intro dialog (dialog_game 0) on a fresh game where money, level, victory state
        // and score are all zero. The 100 score granted here makes the condition false afterwards,
        // so the dialog does not reopen every frame.
        if (!gDialog.activeSelf && Global.num_monet == 0 && Global.livel == 0 && Global.dialog_victory == 0 && Global.num_score == 0)
        {
            Global.dialog_game = 0;
            Global.num_score += 100;
            gDialog.SetActive(true);
        }

        // Reopens the victory dialog (dialog_game 5) on any frame it is closed while
        // dialog_victory stays 1.
        if (!gDialog.activeSelf && Global.dialog_victory == 1)
        {
            Global.dialog_game = 5;
            gDialog.SetActive(true);
        }

        // прорисовка и логика НАЗАД / ПОКУПАТЬ
        strelki_Animate();

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit)
            {
                for (int i = 0; i < itemUpgrade.Length; i++)
                {
                    // Clicking the cell that is already selected does nothing, so the select sound
                    // and refresh happen only on a real change.
                    if (hit.transform == itemUpgrade[i].transform && i != select_item)
                    {
                        select_item = i;
                        selectLight.transform.position = sVector3(hit.transform.position.x, hit.transform.position.y, selectLight.transform.position.z);
                        set_txt_select_item();
                        set_color_flowers();
                        AudioSource.PlayClipAtPoint(Sound[1], transform.position);
                        break;
                    }
                }

                for (int i = 0; i < button.Length; i++)
                {
                    if (hit.transform == button[i].transform)
                    {
                        // Button 0 and any index other than 1 or 2 switch to the upgrades tab,
                        // button 1 switches to the items tab, and button 2 buys the selected cell.
                        switch (i)
                        {
                            default:
                                {
                                    if (select_shop != 0)
                                    {
                                        AudioSource.PlayClipAtPoint(Sound[0], transform.position);
                                        set_sprite_shop(0);
                                        set_upgrade_line();
                                        selectBlackButton.transform.position = sVector3(hit.transform.position.x, hit.transform.position.y, selectBlackButton.transform.position.z);
                                        set_color_flowers();
                                    }
                                }
                                break;
                            case 1:
                                {
                                    if (select_shop != 1)
                                    {
                                        AudioSource.PlayClipAtPoint(Sound[0], transform.position);
                                        set_sprite_shop(1);
                                        set_upgrade_line();
                                        selectBlackButton.transform.position = sVector3(hit.transform.position.x, hit.transform.position.y, selectBlackButton.transform.position.z);
                                        set_color_flowers();
                                    }
                                }
                                break;
                            case 2:
                                {
                                    if(select_shop == 0)
                                    {
                                        // An upgrade needs enough money and a level below 5. For
                                        // example, at level 4 with iCost 50 the price is 250 and
                                        // the level becomes 5, after which the button only plays
                                        // the fail sound.
                                        if (GetCostItem(select_item) <= Global.num_monet && UpgradeHero[select_item] < 5)
                                        {
                                            Global.num_monet -= GetCostItem(select_item);
                                            AudioSource.PlayClipAtPoint(Sound[3], transform.position);
                                            UpgradeHero[select_item]++;
                                            // Upgrade 4 unlocks one more inventory slot and
                                            // upgrade 5 adds 20 to current hero life.
                                            if (select_item == 4)
                                            {
                                                Global.slotunlock++;
                                                Global.slotupdate = true;
                                            }

                                            if (select_item == 5)
                                            {
                                                Global.LifeHero += 20;
                                            }

                                            set_upgrade_line();
                                            set_txt_select_item();
                                        }
                                        else
                                            AudioSource.PlayClipAtPoint(Sound[4], transform.position);

                                        // Spawns a pressed-button flash at the buy button that is
                                        // destroyed after 0.1 seconds, whether the purchase
                                        // succeeded or not.
                                        GameObject inst = (GameObject)Instantiate(blackBottonPrefab, sVector3(button[i].transform.position.x, button[i].transform.position.y, selectBlackButton.transform.position.z), selectBlackButton.transform.rotation);
                                        Destroy(inst, 0.1f);
                                    }
                                    else
                                    {
                                        // Because of short-circuit evaluation, set_slot runs only
                                        // when the item is affordable, so a slot is filled only
                                        // when money will be taken. The stored id is select_item +
                                        // 1, giving 1..6 and never the empty value 0.
                                        if (GetCostItem(select_item + 6) <= Global.num_monet && set_slot(select_item + 1))
                                        {
                                            Global.num_monet -= GetCostItem(select_item + 6);
                                            AudioSource.PlayClipAtPoint(Sound[3], transform.position);
                                            Global.slotupdate = true;
                                        }
                                        else
                                            AudioSource.PlayClipAtPoint(Sound[4], transform.position);

                                        GameObject inst = (GameObject)Instantiate(blackBottonPrefab, sVector3(button[i].transform.position.x, button[i].transform.position.y, selectBlackButton.transform.position.z), selectBlackButton.transform.rotation);
                                        Destroy(inst, 0.1f);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
