// Общие данные игры: язык, тексты магазина и состояние игрока
public static class Global {

	/// <summary>
	/// The order fixes the index into every four-entry text array: 0 Russian, 1 English, 2 German,
	/// 3 Spanish.
	/// </summary>
	public enum gamelanguage { lang_rus, lang_en, lang_germ, lang_isp }

	/// <summary>
	/// Stored as an int; the host's lang command accepts only 0 to 3, so each text array lookup
	/// stays in range.
	/// </summary>
	public static int Select_Language = (int)gamelanguage.lang_rus;

	// Тексты: по одному на каждый язык, в порядке gamelanguage
	public static string[] item_shop     = { "Магазин", "Shop", "Laden", "Tienda" };
	public static string[] item_bay      = { "Купить", "Buy", "Kaufen", "Comprar" };
	public static string[] item_inventar = { "Инвентарь", "Inventory", "Inventar", "Inventario" };
	public static string[] item_info     = { "Описание", "Description", "Beschreibung", "Descripción" };
	/// <summary>
	/// "{0}" is a format placeholder that takes the number.
	/// </summary>
	public static string[] item_cost     = { "Цена: {0}", "Price: {0}", "Preis: {0}", "Precio: {0}" };
	public static string[] item_uron     = { "Урон: {0}", "Damage: {0}", "Schaden: {0}", "Daño: {0}" };
	/// <summary>
	/// Identical in every language; only the number changes.
	/// </summary>
	public static string[] shop_damage   = { "-{0}", "-{0}", "-{0}", "-{0}" };
	public static string[] shop_go       = { "В бой", "To battle", "Zum Kampf", "A la batalla" };
	public static string[] shop_maps     = { "Карта", "Map", "Karte", "Mapa" };

	// Описания предметов: 0-3 заклинания шаров, 4 сумка, 5 здоровье феи, 6-11 предметы в слоты
	public static string[] item_info_rus = {
		"Огненная стрела: урон огнём за каждый собранный шар",
		"Молния: удар молнией, двойной за цепь больше трёх шаров",
		"Ядовитая стрела: урон ядом за каждый собранный шар",
		"Ледяная стрела: урон холодом за каждый собранный шар",
		"Сумка: +1 ячейка инвентаря за уровень",
		"Здоровье феи: +20 к жизни за уровень",
		"Зелье жизни: восстанавливает жизнь героя",
		"Сила: двойной урон на время",
		"Щит: защищает героя",
		"Броня: ослабляет удары врага",
		"Молот: разбивает камни на поле",
		"Новые шары: заменяет шары на поле"
	};
	/// <summary>
	/// Twelve entries, in the same order as item_info_rus and as the shop's sprites and prices.
	/// </summary>
	public static string[] item_info_en = {
		"Fire bolt: fire damage for every ball gathered",
		"Thunderbolt: a lightning strike, doubled for a chain of more than three balls",
		"Poison bolt: poison damage for every ball gathered",
		"Frozen bolt: frost damage for every ball gathered",
		"Pack: +1 inventory slot per level",
		"Fairy health: +20 life per level",
		"Life potion: restores the hero's life",
		"Strength: double damage for a while",
		"Shield: protects the hero",
		"Armour: softens the enemy's blows",
		"Hammer: breaks the stones on the board",
		"New balls: replaces the balls on the board"
	};
	public static string[] item_info_germ = {
		"Feuerpfeil: Feuerschaden für jede gesammelte Kugel",
		"Blitz: ein Blitzschlag, doppelt bei einer Kette von mehr als drei Kugeln",
		"Giftpfeil: Giftschaden für jede gesammelte Kugel",
		"Eispfeil: Kälteschaden für jede gesammelte Kugel",
		"Tasche: +1 Inventarplatz pro Stufe",
		"Feengesundheit: +20 Leben pro Stufe",
		"Lebenstrank: stellt das Leben des Helden wieder her",
		"Stärke: doppelter Schaden für eine Weile",
		"Schild: schützt den Helden",
		"Rüstung: schwächt die Schläge des Gegners",
		"Hammer: zerschlägt die Steine auf dem Feld",
		"Neue Kugeln: ersetzt die Kugeln auf dem Feld"
	};
	public static string[] item_info_isp = {
		"Flecha de fuego: daño de fuego por cada bola reunida",
		"Rayo: un golpe de rayo, doble con una cadena de más de tres bolas",
		"Flecha venenosa: daño de veneno por cada bola reunida",
		"Flecha helada: daño de frío por cada bola reunida",
		"Bolsa: +1 casilla de inventario por nivel",
		"Salud de hada: +20 de vida por nivel",
		"Poción de vida: devuelve la vida al héroe",
		"Fuerza: daño doble durante un tiempo",
		"Escudo: protege al héroe",
		"Armadura: suaviza los golpes del enemigo",
		"Martillo: rompe las piedras del tablero",
		"Bolas nuevas: cambia las bolas del tablero"
	};

	// Состояние игрока
	public static int num_score = 0;
	/// <summary>
	/// Coins; battlegame adds monetWin, 50, for each won battle.
	/// </summary>
	public static int num_monet = 0;
	/// <summary>
	/// With pod_level this sets the enemy's life: 100+50*livel+20*pod_level, so livel 1 and
	/// pod_level 2 give 190.
	/// </summary>
	public static int livel = 0;
	/// <summary>
	/// Raised by one on each victory.
	/// </summary>
	public static int pod_level = 0;
	/// <summary>
	/// How many of the nine slots are open.
	/// </summary>
	public static int slotunlock = 4;
	/// <summary>
	/// Set to 1 by battlegame when the enemy's life reaches 0.
	/// </summary>
	public static int dialog_victory = 0;
	public static int dialog_game = 0;
	/// <summary>
	/// mainscena gives the maximum: 100 plus 20 per FeyHealt level.
	/// </summary>
	public static int LifeHero = 0;
	public static int[] slot = new int[9];        // 4 открыты в новой игре и до 5 от сумки
	public static int[] nStarLevel = new int[10]; // звезды на уровнях
	public static float HeroDblDamage = 0;        // двойной урон до этого Time.time

	public static bool maps_load = false;
	/// <summary>
	/// The host's load and new commands set these flags just before stepping a frame.
	/// </summary>
	public static bool load_game = false;
	public static bool new_game = false;
	public static bool slotupdate = false;
	public static bool HeroProtect = false;
	public static bool HeroDefense = false;
}
