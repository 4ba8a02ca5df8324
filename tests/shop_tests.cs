/*
 * Checks the battle scene's shop by clicking its buttons through program commands, then reading
 * back shop fields, texts, Global and the saved settings. Each test starts from Global's start
 * values and an empty settings file, and open builds a fresh shop. Clicks at y 6 pick an item, 25
 * 3 buys the selected one, 15 3 and 18 3 switch tabs, and the row at -2.8 leaves for the map (15)
 * or battle (25).
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The shop of the battle scene, clicked through the example's scene and commands.
public class shop_tests : play {

	shop s;

	void open(){
		s=scenes.battle().gShop.GetComponent<shop>();
	}

	string text(int info){
		return s.infoItem[info].GetComponent<TextMesh>().text;
	}

	string saved(string key){
		PlayerPrefs.path=PlayerPrefs.path;
		// -1 stands for a key with no saved value.
		return key+"="+PlayerPrefs.GetInt(key,-1);
	}

	[Fact]
	public void texts_follow_the_language(){
		Global.Select_Language=(int)Global.gamelanguage.lang_en;
		open();
		Assert.Equal("Shop",text(0));
		// English texts for item 0 of the first tab: price 100, damage 20.
		Assert.Equal("Price: 100",text(4));
		Assert.Equal("Damage: 20",text(6));
		Assert.Equal(Global.item_info_en[0],s.infoItem[5].GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("To battle",s.strelki[1].GetComponent<TextMesh>().text);

		Global.Select_Language=(int)Global.gamelanguage.lang_germ;
		// The language is read again when an item is clicked, so selecting item 1 redraws in
		// German with its price of 150.
		run("click 17 6");
		Assert.Equal("Preis: 150",text(4));
		Assert.Equal(Global.item_info_germ[1],s.infoItem[5].GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("Karte",s.strelki[0].GetComponent<TextMesh>().text);
	}

	[Fact]
	public void selecting_items_and_tabs(){
		open();
		run("click 17 6");
		Assert.Equal(1,s.select_item);
		Assert.Equal(17,s.selectLight.transform.position.x);
		// Without a language set, the texts come out in Russian.
		Assert.Equal("Цена: 150",text(4));
		Assert.Equal("Урон: 10",text(6));
		Assert.True(s.selectFlowers.GetComponent<SpriteRenderer>().color==s.flowersPrefab[1].GetComponent<SpriteRenderer>().color);
		Assert.Contains("item",sounds.ToString());

		// The item at 23 6 has no damage line and no flower.
		run("click 23 6");
		Assert.False(s.infoItem[6].activeSelf);
		Assert.False(s.selectFlowers.activeSelf);

		// Switching to tab 1 resets the item to 0 and shows sprites 6 to 11 without level marks;
		// tab 0 brings back sprite 0 and its level mark.
		run("click 18 3");
		Assert.Equal(1,s.select_shop);
		Assert.Equal(0,s.select_item);
		Assert.Equal("Цена: 50",text(4));
		Assert.Equal(Global.item_info_rus[6],s.infoItem[5].GetComponent<TMPro.TextMeshPro>().text);
		for (int i=0;i<6;i++) {
			Assert.Equal(s.spriteItem[i+6],s.itemUpgrade[i].transform.FindChild("images").GetComponent<SpriteRenderer>().sprite);
			Assert.False(s.itemUpgrade[i].transform.FindChild("livelup").gameObject.activeSelf);
		}
		run("click 15 3");
		Assert.Equal(s.spriteItem[0],s.itemUpgrade[0].transform.FindChild("images").GetComponent<SpriteRenderer>().sprite);
		Assert.True(s.itemUpgrade[0].transform.FindChild("livelup").gameObject.activeSelf);
	}

	[Fact]
	public void buying_upgrades(){
		open();
		Global.num_monet=2100;
		for (int i=0;i<5;i++) run("click 25 3");
		// Each level costs 100 more than the last: 100+200+300+400+500 = 1500 of 2100, leaving
		// 600, and the bar grows 7 per level, so 5 levels give 35.
		Assert.Equal(2100-100-200-300-400-500,Global.num_monet);
		Assert.Equal(5,s.UpgradeHero[0]);
		Assert.Equal(35,s.itemLineUpgrade[0].transform.localScale.x);
		// Level 5 is the cap here: the sixth click is refused and takes nothing.
		run("click 25 3");
		Assert.Equal(600,Global.num_monet);
		Assert.Equal(5,s.UpgradeHero[0]);
		Assert.Contains("refuse",sounds.ToString());

		Global.num_monet=149;
		// 149 is one short of item 1's price of 150.
		run("click 17 6");
		run("click 25 3");
		Assert.Equal(149,Global.num_monet);
		Assert.Equal(0,s.UpgradeHero[1]);

		Global.num_monet=400;
		run("click 23 6");
		run("click 25 3");
		Assert.Equal(5,Global.slotunlock);
		run("click 25 6");
		run("click 25 3");
		// The slot and life purchases together use the full 400 coins.
		Assert.Equal(20,Global.LifeHero);
		Assert.Equal(0,Global.num_monet);
	}

	[Fact]
	public void buying_consumables_fills_free_slots(){
		open();
		Global.num_monet=1000;
		run("click 18 3");
		run("click 17 6");
		// Each consumable costs 80 and fills the next free slot; with four slots unlocked the
		// fifth click buys nothing, so 1000-4*80 = 680 remain.
		for (int i=0;i<5;i++) run("click 25 3");
		Assert.Equal(new[]{2,2,2,2,0,0,0,0,0},Global.slot);
		Assert.Equal(1000-4*80,Global.num_monet);

		Global.slot[2]=0;
		// 79 is one short of 80, so even the freed slot stays empty.
		Global.num_monet=79;
		run("click 25 3");
		Assert.Equal(0,Global.slot[2]);
		Assert.Equal(79,Global.num_monet);
	}

	[Fact]
	public void to_battle_starts_the_level_and_saves(){
		open();
		Global.num_monet=300;
		// To battle hides the shop and the dialog, resets the game state and the enemy's life, and
		// writes money and score to the settings file.
		run("click 25 -2.8");
		Assert.False(s.gameObject.activeSelf);
		Assert.False(s.gDialog.activeSelf);
		Assert.Equal(0,s.gemsGame.GetComponent<gemsgame>().StateGame);
		Assert.Equal(100,s.gBattle.GetComponent<battlegame>().LifeEnemy);
		Assert.Equal("money=300",saved("money"));
		Assert.Equal("score=100",saved("score"));
	}

	[Fact]
	public void map_saves_and_names_the_fade(){
		open();
		Global.num_monet=70;
		// The map button spawns an object named maps tagged fade and saves money.
		run("click 15 -2.8");
		Assert.NotNull(UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name=="maps" && t.tag=="fade"));
		Assert.Equal("money=70",saved("money"));
	}

	[Fact]
	public void load_reads_back_the_saved_game(){
		open();
		Global.num_monet=1000;
		run("click 25 6");
		run("click 25 3");
		run("click 18 3");
		run("click 25 3");
		Global.pod_level=2;
		// Going to the map saves the game after one level of item 5 and one consumable, 250 coins
		// in all.
		run("click 15 -2.8");

		Global.num_monet=0;
		Global.pod_level=0;
		Global.slot[0]=0;
		open();
		// Global and the first slot are zeroed before load, so each asserted value must come from
		// the file: 1000-250 = 750 coins, and level 1 drawn as a bar of 7.
		run("load");
		Assert.Equal(1,s.UpgradeHero[5]);
		Assert.Equal(750,Global.num_monet);
		Assert.Equal(2,Global.pod_level);
		Assert.Equal(1,Global.slot[0]);
		Assert.Equal(120,Global.LifeHero);
		Assert.Equal(7,s.itemLineUpgrade[5].transform.localScale.x);
	}

	[Fact]
	public void new_game_resets_the_player(){
		open();
		Global.num_monet=1000;
		run("click 25 3");
		run("click 18 3");
		run("click 25 3");
		run("click 15 3");
		Global.livel=2;
		Global.pod_level=3;
		Global.slotunlock=6;
		// new clears money, upgrades, slots and levels, sets four unlocked slots and redraws the
		// first item's price; going to battle afterwards saves FireBolt as 0.
		run("new");
		Assert.Equal(0,Global.num_monet);
		Assert.Equal(new int[6],s.UpgradeHero);
		Assert.Equal(0,s.itemLineUpgrade[0].transform.localScale.x);
		Assert.Equal(new int[9],Global.slot);
		Assert.Equal(4,Global.slotunlock);
		Assert.Equal(0,Global.livel+Global.pod_level);
		Assert.Equal(100,s.gBattle.GetComponent<battlegame>().LifeEnemy);
		Assert.Equal("Цена: 100",text(4));
		run("click 25 -2.8");
		Assert.Equal("FireBolt=0",saved("FireBolt"));
	}

	[Fact]
	public void a_new_player_gets_the_opening_dialog_once(){
		open();
		Assert.True(s.gDialog.activeSelf);
		Assert.Equal(0,Global.dialog_game);
		Assert.Equal(100,Global.num_score);
		// Hiding the dialog by hand and letting 0.1 s pass shows that it is not reopened and that
		// the score stays at 100.
		s.gDialog.SetActive(false);
		wait(0.1f);
		Assert.False(s.gDialog.activeSelf);
		Assert.Equal(100,Global.num_score);
	}
}
