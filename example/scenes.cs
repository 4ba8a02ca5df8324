using UnityEngine;

// Builds the game's two scenes in code, as the editor's scenes hold them: the objects, their
// components and inspector values. Art and sound are blank named placeholders.
public static class scenes {

	/// <summary>
	/// Layer numbers, not masks: match3 turns off collisions between these two layers and receives
	/// them as masks, 1&lt;&lt;8 = 256 and 1&lt;&lt;9 = 512.
	/// </summary>
	public const int layerBall=8;
	public const int layerFloor=9;

	/// <summary>
	/// x and y are world units; the host clicks these same values, because the camera maps screen
	/// points to world points unchanged.
	/// </summary>
	static GameObject obj(string name, float x, float y, Transform parent){
		GameObject g=new GameObject(name);
		g.transform.position=new Vector3(x,y,0);
		if (parent!=null) g.transform.parent=parent;
		return g;
	}

	/// <summary>
	/// Engine.Prefab removes the object from the scene roots, so it is never updated, found or hit
	/// until a script copies it with Instantiate.
	/// </summary>
	static GameObject prefab(string name){
		GameObject g=new GameObject(name);
		Engine.Prefab(g);
		return g;
	}

	/// <summary>
	/// The two board zones pass false; the ground, shop items, buttons and arrows pass true, so
	/// clicks and balls can hit them.
	/// </summary>
	static GameObject box(GameObject g, float w, float h, bool enabled){
		BoxCollider2D b=g.AddComponent<BoxCollider2D>();
		b.size=new Vector2(w,h);
		b.enabled=enabled;
		return g;
	}

	// A text with the "text" child that the shop copies each string into.
	static GameObject text(string name, float x, float y, Transform parent){
		GameObject g=obj(name,x,y,parent);
		g.AddComponent<TextMesh>();
		// The child gets the same point, and the host skips TextMesh objects named "text" when
		// printing, so each string shows once under the parent's name.
		obj("text",x,y,g.transform).AddComponent<TextMesh>();
		return g;
	}

	/// <summary>
	/// Each call makes a new Sprite, and the host compares sprites by reference; the battle balls
	/// share one "gem" sprite and differ only by colour.
	/// </summary>
	static Sprite sprite(string name){
		return new Sprite{name=name};
	}

	/// <summary>
	/// The names are all a clip holds: AudioSource.PlayClipAtPoint writes the name to standard
	/// output, and the host gathers those lines as sounds.
	/// </summary>
	static AudioClip[] clips(params string[] names){
		AudioClip[] a=new AudioClip[names.Length];
		for (int i=0;i<names.Length;i++) a[i]=new AudioClip{name=names[i]};
		return a;
	}

	static GameObject ball(string name, string tag, Sprite look, Color color, int layer, bool bubble){
		GameObject g=prefab(name);
		g.tag=tag;
		g.layer=layer;
		SpriteRenderer sr=g.AddComponent<SpriteRenderer>();
		sr.sprite=look;
		sr.color=color;
		g.AddComponent<CircleCollider2D>().radius=0.5f;
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<SliderJoint2D>();
		// The bubble child starts inactive, so it is left out of the scene walk until a script
		// activates it.
		if (bubble) obj("bubble",0,0,g.transform).SetActive(false);
		return g;
	}

	// The battle scene: the chain board, the battle object and the shop, opened as after a won
	// battle (the board idle, the shop open).
	public static gemsgame battle(){
		// Reset clears the roots, the clock, the mouse and the ignored layer pairs, so a second
		// build starts from an empty scene at time 0.
		Engine.Reset();
		Sprite gem=sprite("gem");
		GameObject[] balls={
			ball("red","Ball",gem,new Color(1,0,0,1),0,true),
			ball("yellow","Ball",gem,new Color(1,1,0,1),0,true),
			ball("green","Ball",gem,new Color(0,1,0,1),0,true),
			ball("blue","Ball",gem,new Color(0,0,1,1),0,true),
			ball("kamen","kamen",sprite("kamen"),new Color(0.5f,0.5f,0.5f,1),0,true)};

		// One object carries both battlegame and mainscena; both get gShop at the end.
		GameObject battleObj=obj("battle",0,12,null);
		battlegame bg=battleObj.AddComponent<battlegame>();
		mainscena ms=battleObj.AddComponent<mainscena>();

		GameObject gems=obj("gems",0,0,null);
		gemsgame game=gems.AddComponent<gemsgame>();
		game.goZonaBalls=box(obj("zona_balls",0,11,gems.transform),9,1,false);
		game.goZonaUpBalls=obj("zona_up",0,11,gems.transform);
		game.goZonaFlightBalls=obj("zona_flight",0,11,gems.transform);
		box(obj("kamen_destroy",0,-0.5f,gems.transform),11,1,true);
		game.goKamenEffect=prefab("kamen_effect");
		game.goEffectPoof=prefab("poof");
		game.goEffect=prefab("boom_effect");
		game.goExplosion=prefab("explosion");
		game.gEffectDamage=prefab("effect_damage");
		obj("damage",0,0,game.gEffectDamage.transform).AddComponent<TextMesh>();
		game.Sound=clips("ball","balls","kamen");
		game.goBalls=balls;
		game.difficulty=5;
		game.gboom=true;
		game.gBattleGame=battleObj;

		GameObject shopObj=obj("shop",20,4,null);
		Transform st=shopObj.transform;
		shop s=shopObj.AddComponent<shop>();
		s.itemUpgrade=new GameObject[6];
		s.itemLineUpgrade=new GameObject[6];
		for (int i=0;i<6;i++) {
			// Item i sits at x = 15+2i, so item 0 is at 15 and item 5 at 25; a 1.8-wide box means
			// a click at (x, 6) lands inside it.
			GameObject item=box(obj("item"+i,15+2*i,6,st),1.8f,1.8f,true);
			obj("images",15+2*i,6,item.transform).AddComponent<SpriteRenderer>();
			GameObject up=obj("livelup",15+2*i,5,item.transform);
			s.itemLineUpgrade[i]=obj("line"+i,15+2*i,5,up.transform);
			s.itemUpgrade[i]=item;
		}
		s.button=new GameObject[]{
			box(obj("tab_upgrades",15,3,st),2,1,true),
			box(obj("tab_consumables",18,3,st),2,1,true),
			box(obj("buy",25,3,st),2,1,true)};
		// Index 5, "info", is a bare object that gets a TextMeshPro instead of a TextMesh; the
		// host prints the two kinds of text in separate passes.
		s.infoItem=new GameObject[]{
			text("shop_title",20,9,st),
			text("buy_title",25,3,st),
			text("inventory_title",20,-4,st),
			text("info_title",20,1.5f,st),
			text("cost",16,0.5f,st),
			obj("info",20,0,st),
			text("damage",24,0.5f,st)};
		s.infoItem[5].AddComponent<TMPro.TextMeshPro>();
		// Twelve entries, one per item, in the same order as the descriptions in Global, iCost and
		// iDamage.
		s.spriteItem=new Sprite[12];
		string[] items={"FireBolt","ThunderBolt","PoisenBolt","FrozenBolt","Pack","FeyHealt",
			"life","dbldamage","protect","defense","hammer","newballs"};
		for (int i=0;i<12;i++) s.spriteItem[i]=sprite(items[i]);
		// Only the four coloured balls are included; the stone is left out.
		s.flowersPrefab=new GameObject[]{balls[0],balls[1],balls[2],balls[3]};
		s.Sound=clips("tab","item","shop","buy","refuse","arrow");
		s.iCost=new int[]{100,150,120,120,200,200,50,80,60,60,70,40};
		// Only the first four items, the bolts, have damage.
		s.iDamage=new int[]{20,10,15,15,0,0,0,0,0,0,0,0};
		// Six levels start at 0; mainscena reads level 5 for extra life, 100+20*level.
		s.UpgradeHero=new int[6];
		s.selectLight=obj("select_light",15,6,st);
		s.selectBlackButton=obj("select_button",15,3,st);
		s.selectFlowers=obj("select_flowers",20,7.5f,st);
		s.selectFlowers.AddComponent<SpriteRenderer>();
		s.blackBottonPrefab=prefab("button_flash");
		s.gemsGame=gems;
		s.gLivelTxt=prefab("level_caption");
		s.gBattle=battleObj;
		// A root object, not under the shop, so shutting the shop does not hide it; the host
		// prints Global.dialog_game only while it is active.
		s.gDialog=obj("dialog",30,0,null);
		s.gDialog.SetActive(false);
		// Each arrow has a text and a 1.5 by 1 "strelka" collider below it at y -2.8.
		s.strelki=new GameObject[]{obj("map",15,-2,st),obj("go",25,-2,st)};
		foreach (GameObject a in s.strelki) {
			a.AddComponent<TextMesh>();
			box(obj("strelka",a.transform.position.x,-2.8f,a.transform),1.5f,1,true);
		}
		s.strelcaEffect=prefab("arrow_effect");
		// The host reports an exit to the map only when the object with the "fade" tag is named
		// "maps"; here it is named "fade".
		obj("fade",40,0,null).tag="fade";

		game.gShop=shopObj;
		bg.gShop=shopObj;
		ms.gShop=shopObj;

		// The scene loads with the shop shut; it opens once the scripts have started.
		shopObj.SetActive(false);
		// The first Step collects scripts only from active roots, so the shop's scripts stay
		// unstarted; the second Step, after activation, runs their OnEnable and Start.
		Engine.Step();
		shopObj.SetActive(true);
		Engine.Step();
		return game;
	}

	// The match-3 scene, started as the menu's play button does: InitStart(0).
	public static match3 match3(){
		Engine.Reset();
		// This must follow Reset, which empties the ignored pairs.
		Physics2D.IgnoreLayerCollision(layerBall,layerFloor);

		GameObject m=obj("match3",0,0,null);
		Transform mt=m.transform;
		match3 game=m.AddComponent<match3>();
		game.goZonaBalls=box(obj("zona_balls",0,10,mt),6,1,false);
		game.goZonaAnimate=obj("zona_animate",0,10,mt);
		game.goZonaDestroy=obj("zona_destroy",0,10,mt);
		game.goZonaFloor=box(obj("zona_floor",0,3.5f,mt),6,6,false);
		box(obj("ground",0,0,mt),8,1,true);

		// All six balls use a white colour, so only their own sprites tell them apart.
		string[] kinds={"red","green","blue","yellow","purple","white"};
		game.goBalls=new GameObject[kinds.Length];
		for (int i=0;i<kinds.Length;i++)
			game.goBalls[i]=ball(kinds[i],"Ball",sprite(kinds[i]),new Color(1,1,1,1),layerBall,false);
		game.goFloor=new GameObject[3];
		for (int i=0;i<3;i++) {
			// The host takes a tile's letter from the last digit of its name, so floor0 to floor2
			// show as 0 to 2.
			GameObject f=box(prefab("floor"+i),1,1,true);
			f.layer=layerFloor;
			f.AddComponent<SpriteRenderer>().sprite=sprite("floor"+i);
			f.AddComponent<Animator>();
			game.goFloor[i]=f;
		}
		game.layerBall=1<<layerBall;
		game.layerFloor=1<<layerFloor;

		game.goEffectElectric=prefab("electric");
		game.goEffectThunder=prefab("thunder_effect");
		game.goPrefabThunder=prefab("thunder");
		game.goPrefabWatch=prefab("watch");
		game.goEffectWatch=prefab("watch_effect");
		game.goPrefabBomb=prefab("bomb");
		game.goPrefabExplosion=prefab("explosion");
		game.goEffectPoof=prefab("poof");
		// The host marks a cell with "*" where a "help(Clone)" copy of this prefab stands.
		game.goEffectHelp=prefab("help");
		game.goPrefabTxt=prefab("bonus_text");
		obj("bonus",0,0,game.goPrefabTxt.transform).AddComponent<TextMesh>();
		game.goPrefabScore=obj("score",-2,13,mt);
		game.goPrefabScore.AddComponent<TextMesh>();
		game.goPrefabTime=obj("time",0,13,mt);
		game.goPrefabTime.AddComponent<TextMesh>();
		game.goTxtNumFloor=obj("floor",2,13,mt);
		game.goTxtNumFloor.AddComponent<TextMesh>();
		game.Sound=clips("match","match5","bomb","thunder","warning");
		game.iTimeMinute=2;
		game.maxBallScena=36;

		// Start runs first, so InitStart(0) acts on a script that has already started, as it would
		// after the menu.
		Engine.Step();
		game.InitStart(0);
		return game;
	}
}
