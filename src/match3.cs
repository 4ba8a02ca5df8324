/*
 * Runs a falling-ball match-three board in Unity. Update drops balls into columns on a timer,
 * turns mouse drags into sprite swaps between two balls, and animates each swap with temporary
 * clones. Once the newest ball has settled and no clone is moving, it finds lines of three equal
 * sprites and destroys them. A ball's parent is its state: under goZonaBalls it is in play, under
 * goZonaAnimate it is a moving clone, and under goZonaDestroy it waits for DestroyMatch3.
 * DestroyMatch3 scores those balls, fires the bonus stored in each ball's name, drops replacements
 * from above and wears down the floor tiles, while a countdown, a floor counter and a hint search
 * run alongside.
 */
using UnityEngine;
using System;

public class match3 : MonoBehaviour
{
    /// <summary>
    /// Exclusive upper bound for Random.Range when a ball kind is picked; Start lowers it to
    /// goBalls.Length so the index stays valid.
    /// </summary>
    public int difficulty = 6;  //1 -7 сложность 1-легч 7сложнее
    /// <summary>
    /// Taken modulo goFloor.Length, it picks the starting floor prefab and with it how many wear
    /// stages each tile has.
    /// </summary>
    public int nFloor = 2; // сложность головоломки пола

    public GameObject goZonaBalls;
    public GameObject goZonaAnimate;
    public GameObject goZonaDestroy;
    public GameObject goZonaFloor;
    public GameObject[] goBalls; //массив шариков
    public GameObject[] goFloor; //пол

    public AudioClip[] Sound;

    public GameObject goEffectPoof; //Эффект исчезновения шаров
    public GameObject goEffectHelp; //Помощь CPU
    /// <summary>
    /// Read every frame by Update and initBalls; only InitStart, DestroyMatch3 (floor counter at
    /// zero) and the timer write it.
    /// </summary>
    public int StateGame;
    /// <summary>
    /// Hits still needed to clear the whole floor; set by InitFloor, lowered once per worn tile in
    /// DestroyMatch3 and shown by SetTxtFloor.
    /// </summary>
    private int FloorNum;
    public GameObject goTxtNumFloor;

    /// <summary>
    /// Bonus chances are percentages: each is compared with its own fresh Random.Range(0, 100) roll
    /// in creatOneBall.
    /// </summary>
    [Range(0, 50)] public int ElectricRandom = 10; //Электри
    /// <summary>
    /// A bonus is recorded by renaming the ball to one of these strings, which is how matching,
    /// swapping and DestroyMatch3 recognise it.
    /// </summary>
    private string ElectricName = "Electric";
    public GameObject goEffectElectric; //Эффект электричества
    [Range(0, 20)] public int ThunderRandom = 10; //Гроза
    private string ThunderName = "Thunder";
    public GameObject goEffectThunder; //Эффект молнии
    public GameObject goPrefabThunder;
    // -----
    [Range(0, 30)] public int WatchRandom = 10; //часы на время
    /// <summary>
    /// Minutes added for each destroyed watch ball, with the total capped at 9 in DestroyMatch3.
    /// </summary>
    public int WatchAddTime = 1; //1 мин
    private string WatchName = "Watch";
    public GameObject goPrefabWatch;
    public GameObject goEffectWatch;
    // -----
    [Range(0, 30)] public int bombRandom = 5; //BOMB
    private string bombName = "Bomb";
    public GameObject goPrefabBomb;
    public GameObject goPrefabExplosion;

    //---------------------------
    public GameObject goPrefabTxt;
    public bool txtbonus = true; // Бонусы
    /// <summary>
    /// The k-th ball destroyed in one DestroyMatch3 pass scores this value times k.
    /// </summary>
    public int txtOneBonusBall = 5; //Цена одного шариков
    //---------------------------
    public GameObject goPrefabScore; //счет
    public int iAllScore; //Очки
    /// <summary>
    /// Score currently on screen; Update counts it up toward iAllScore.
    /// </summary>
    private int iAllShowScore;

    //---------------------------
    public GameObject goPrefabTime; // часики
    public int iTimeMinute = 0; //Минуты
    public int iTimeSec = 0; //Секунды
    /// <summary>
    /// Seconds gathered toward the next one-second countdown tick.
    /// </summary>
    public float fTimeTime = 1f; //Таймер счет времени

    //--------------------------
    public int maxBallScena = 40; //Максимальное количество шариков на сцене

    /// <summary>
    /// initBalls spawns only while this is at least 1; Start adds maxBallScena to it.
    /// </summary>
    public int addBallGame = 0; //Добавить шариков в очередь
    /// <summary>
    /// Balls spawned since the last reset; it also picks the spawn column, and when it is 0 the
    /// next initBalls call clears the board first.
    /// </summary>
    private int nBalls;
    public float timeCreateBalls = 0.1f;
    //--------------------------
    public LayerMask layerBall;
    public LayerMask layerFloor;
    //--------------------------

    private float timeStart;

    /// <summary>
    /// Newest spawned ball; Update waits for its Rigidbody2D to wake and then sleep again before it
    /// asks for a match test.
    /// </summary>
    private Transform Sleeping;
    private bool SleepingTest;
    /// <summary>
    /// Seconds since the last destroy or hint check.
    /// </summary>
    private float timeHelp;

    public float timeHelpCpuMatch3 = 5f;
    //--------------------------
    private GameObject PreviousBall;
    /// <summary>
    /// 0 means nothing is picked, 1 means the first ball is held in PreviousBall, and 2 means a
    /// swap was made and further picks are ignored until the button is released.
    /// </summary>
    private int selectBalls;
    //---------------
    private bool bTestMatch3;
    /// <summary>
    /// Filled by minitestMatch3 in hint mode with the last triple found; HelpCpuMiniTest reads it
    /// and sets entry 0 back to null as the empty marker.
    /// </summary>
    Transform[] helpTestMatch3 = new Transform[3]; /*Помощь CPU*/ 
    /// <summary>
    /// Ball diameter, used as the grid step for every neighbour lookup. It is recomputed from one
    /// prefab in InitFloor and initBalls, so the lookups land on neighbours only when all ball
    /// prefabs share one size.
    /// </summary>
    float radiusX2Ball; //Переменная радиус 2х шариков

    //---------------------------
    public void InitStart(int iState) //инициализация
    {
        nBalls = 0;
        //----------------
        timeStart = 0f;
        timeHelp = 0f;
        //---------------
        selectBalls = 0;
        iAllShowScore = 0;
        iAllScore = 0;
        //---------------
        fTimeTime = 1f;

        //Задаем состояние
        //0 игра идет
        //1 окончание игры
        //2 окончание игры время вышло
        //3 просто сцена картинка игра не идет
        StateGame = iState; 
        
        if (iState == 0)
        {
            InitFloor();
        }
    }
    

    void SetTxtFloor()
    {
        if (goTxtNumFloor)
            goTxtNumFloor.GetComponent<TextMesh>().text = FloorNum.ToString();
    }

    /// <summary>
    /// Tiles the floor zone's BoxCollider2D with one tile per ball diameter, whole cells only, so
    /// leftover width or height stays empty. Example: a 7.5 by 5 zone with diameter 1 gives 7 by 5
    /// = 35 tiles.
    /// </summary>
    void InitFloor() //Создаем пол
    {
        if (!goZonaFloor || goFloor == null)
            return;

        // Destroy takes effect at the end of the frame, so the old tiles disappear by the next
        // frame rather than at once.
        foreach (Transform childFloor in goZonaFloor.transform)
            Destroy(childFloor.gameObject); //Удаляем все дочернии объекты

        FloorNum = 0;
        Vector2 v2 = goZonaFloor.transform.GetComponent<BoxCollider2D>().size; //размер коллайдера
        radiusX2Ball = goBalls[0].GetComponent<CircleCollider2D>().radius * 2;
        int nXFloor = (int)(v2.x / radiusX2Ball);
        int nYFloor = (int)(v2.y / radiusX2Ball); //Опрелеяем расстояние кокого диаметра шарики

        // The first tile's centre sits half a diameter in from the zone's top left corner.
        float x_Pos = goZonaFloor.transform.position.x + (radiusX2Ball - v2.x) / 2; //Определяем первый шарик по X
        float y_Pos = goZonaFloor.transform.position.y + (v2.y - radiusX2Ball) / 2; //Определяем первый шарик по Y

        // Rows run downward from the top row and columns rightward from the left column.
        for (int y = 0; y < nYFloor; y++)
        {
            for (int x = 0; x < nXFloor; x++)
            {
                int id_goFloor = nFloor % goFloor.Length; //По идеии это будет уровень пола сложности nFloor
                GameObject goFloorXxY = (GameObject) Instantiate(goFloor[id_goFloor], //пол
                    new Vector3(
                        x_Pos + x * (radiusX2Ball), // X
                        y_Pos - y * (radiusX2Ball), // Y
                        goZonaFloor.transform.position.z + 0.2f), // нижний слой
                    new Quaternion(0f, 0f, 0f, 0f)); //Вращение
                goFloorXxY.transform.parent = goZonaFloor.transform;
                FloorNum++;
            }
        }

        // Each tile must be worn down once per stage of the picked prefab before it is gone. For
        // example, 10 tiles with nFloor 2 give a counter of 30.
        FloorNum = FloorNum + (FloorNum * (nFloor % goFloor.Length));
        SetTxtFloor();
    }



    /// <summary>
    /// Starts in idle state 3, in which Update returns at once, and gives the spawner one full
    /// board of balls.
    /// </summary>
    void Start()
    {
        InitStart(3);
        addBallGame = addBallGame + maxBallScena; //Задаем стартовое количеству шариков для игры

        // The clamp keeps Random.Range(0, difficulty) below goBalls.Length.
        if (difficulty > goBalls.Length)
        {
            difficulty = goBalls.Length;
        }
    }

    /// <summary>
    /// Spawns one ball of the given kind at a point, parents it to the ball zone and rolls at most
    /// one bonus for it. Returns null when the index is past goBalls, otherwise the new ball; the
    /// callers shown ignore the result.
    /// </summary>
    GameObject creatOneBall(int id_goBall, float x, float y, float z)
    {
        if (id_goBall >= goBalls.Length)
            return null;

        GameObject goBall = (GameObject) Instantiate(goBalls[id_goBall],
            new Vector3(x, y, z),
            new Quaternion(0f, 0f, 0f, 0f));

        // fixedAngle stops rotation, and the slider joint anchored at the spawn x and y with angle
        // 90 keeps the ball on a vertical line through that point, so it falls straight down its
        // column.
        goBall.GetComponent<Rigidbody2D>().fixedAngle = true;
        goBall.GetComponent<CircleCollider2D>().enabled = true;
        goBall.transform.parent = goZonaBalls.transform;
        SliderJoint2D sj2 = goBall.GetComponent<SliderJoint2D>();
        sj2.connectedAnchor = new Vector2(x, y);
        sj2.enableCollision = true;
        sj2.angle = 90;

        // Each new ball replaces the previous one as the ball Update watches for settling.
        Sleeping = goBall.transform;

        bool hasBonus = false;
        // электричество: такой шарик нельзя двигать
        int random_value = UnityEngine.Random.Range(0, 100);
        if (ElectricRandom > 0 &&
            random_value < ElectricRandom &&
            goEffectElectric)
        {
            GameObject goElectric = (GameObject) Instantiate(goEffectElectric,
                new Vector3(x, y, -20),
                new Quaternion(0f, 0f, 0f, 0f));
            goElectric.transform.parent = goBall.transform;
            // This name is the marker that makes matching, hints and swapping skip the ball.
            goBall.name = ElectricName;
            hasBonus = true;
        }

        // взрыв смежных по бокам шариков 
        random_value = UnityEngine.Random.Range(0, 100);
        if (bombRandom > 0 &&
            hasBonus == false &&
            random_value < bombRandom)
        {
            GameObject goBomb = (GameObject) Instantiate(goPrefabBomb,
                new Vector3(x, y, -1),
                new Quaternion(0f, 0f, 0f, 0f));


            goBomb.transform.parent = goBall.transform;
            goBomb.name = bombName;
            // Both the marker child and the ball take the name; DestroyMatch3 reads the ball's
            // name.
            goBall.name = bombName;
            hasBonus = true;
        }

        // взрыв по строкам 
        random_value = UnityEngine.Random.Range(0, 100);
        if (ThunderRandom > 0 &&
            hasBonus == false &&
            random_value < ThunderRandom)
        {
            GameObject goThunder = (GameObject) Instantiate(goPrefabThunder,
                new Vector3(x, y, -1),
                new Quaternion(0f, 0f, 0f, 0f));


            goThunder.transform.parent = goBall.transform;
            goThunder.name = ThunderName;
            goBall.name = ThunderName;
            hasBonus = true;
        }

        // добавляет время на таймер
        random_value = UnityEngine.Random.Range(0, 100);
        if (WatchRandom > 0 &&
            hasBonus == false &&
            random_value < WatchRandom)
        {
            GameObject goWatch = (GameObject) Instantiate(goPrefabWatch,
                new Vector3(x, y, -1),
                new Quaternion(0f, 0f, 0f, 0f));


            goWatch.transform.parent = goBall.transform;
            goWatch.name = WatchName;
            goBall.name = WatchName;
            hasBonus = true;
        }

        return goBall;
    }


    /// <summary>
    /// Turning off each ball's collider removes it from the point tests used for matching and
    /// picking at once, while the object itself lingers three seconds before Destroy.
    /// </summary>
    public void ClearZonaBalls() // очищаем доску
    {
        foreach (Transform oTransform in goZonaBalls.transform)
        {
            if (oTransform.tag == "Ball")
            {
                oTransform.GetComponent<CircleCollider2D>().enabled = false;
                Destroy(oTransform.gameObject, 3);
            }
        }
    }

    /// <summary>
    /// Adds one ball per call, filling columns left to right and wrapping. The x is the zone
    /// centre, minus half the used width, plus nBalls % nXBalls diameters, plus half a diameter.
    /// Example: zone width 5.5 at x 0 with diameter 1 gives 5 columns at -2, -1, 0, 1 and 2, and
    /// the sixth ball goes back to -2. Balls appear at the zone's own y and fall from there.
    /// </summary>
    void initBalls(int id_goBalls)
    {
        if (StateGame == 1 || StateGame == 2) // Игра закончилась
            return;

        if (nBalls >= maxBallScena || id_goBalls >= goBalls.Length ||
            this.addBallGame < 1)
            return;

        // A count of zero marks a fresh or reset board, so leftover balls are cleared before
        // refilling.
        if (nBalls == 0)
            ClearZonaBalls();

        Vector2 v2 = goZonaBalls.GetComponent<BoxCollider2D>().size; //размер коллайдера
        radiusX2Ball = goBalls[id_goBalls].GetComponent<CircleCollider2D>().radius * 2;
        int nXBalls = (int)(v2.x / radiusX2Ball);
        if (nXBalls < 1) //нельзя игру вести
            return;

        float x_Pos = goZonaBalls.transform.position.x - (nXBalls * radiusX2Ball / 2);
        //позиция по X
        x_Pos = x_Pos + ((nBalls % nXBalls) * radiusX2Ball); //прибаляем количества шариков
        x_Pos = x_Pos + (radiusX2Ball * 0.5f); //корректируем позицию шарика

        creatOneBall(id_goBalls,
            x_Pos,
            goZonaBalls.transform.position.y,
            goZonaBalls.transform.position.z);
        nBalls++;
        // Keeping the shown score one below the real one makes Update's counter take one step and
        // rewrite the score text.
        iAllShowScore = iAllScore - 1; // плавно обновляем показания из-за каждого обнуления
    }

    //Две функции для проверки совпадения объектов
    void minitestMatch3(Transform t, RaycastHit2D rh, RaycastHit2D rh2, bool helpTest)
    {
        // Checks one candidate line of three, with t in the middle and the two hits on either
        // side. All three must exist, be tagged Ball, not be animating clones, not be electric and
        // share one sprite. In normal mode they are reparented under goZonaDestroy, which is the
        // result DestroyMatch3 consumes, and balls already there can still be part of a new line.
        // In hint mode nothing moves and the three transforms are stored, overwriting any earlier
        // triple.
        if (t == null || !rh || !rh2)
            return;

        if (rh.transform.parent != goZonaAnimate.transform && rh2.transform.parent != goZonaAnimate.transform &&
                t.transform.parent != goZonaAnimate.transform &&
                rh.transform.name != ElectricName && rh2.transform.name != ElectricName &&
                t.transform.name != ElectricName)

            if (rh.transform.tag == "Ball" && rh2.transform.tag == "Ball" && t.transform.tag == "Ball")
                if (t.transform.GetComponent<SpriteRenderer>().sprite == rh.transform.GetComponent<SpriteRenderer>().sprite
                &&  t.transform.GetComponent<SpriteRenderer>().sprite == rh2.transform.GetComponent<SpriteRenderer>().sprite)

                {
                if (!helpTest)
                {
                    // Reparenting also takes the ball out of goZonaBalls, so ControlBalls can no
                    // longer pick it.
                    if (rh2.transform.parent != goZonaDestroy.transform)
                        rh2.transform.parent = goZonaDestroy.transform;
                    if (rh.transform.parent != goZonaDestroy.transform)
                        rh.transform.parent = goZonaDestroy.transform;
                    if (t.transform.parent != goZonaDestroy.transform)
                        t.transform.parent = goZonaDestroy.transform;
                }
                else //Запоминаем трансформы
                {
                    helpTestMatch3[0] = t;
                    helpTestMatch3[1] = rh.transform;
                    helpTestMatch3[2] = rh2.transform;
                }

                }


    }

    /// <summary>
    /// Tests t as the middle of a vertical line and then of a horizontal line. A zero direction
    /// turns each raycast into a point test one diameter away, where a neighbour's centre is
    /// expected, and only colliders on layerBall count. A line is found only from its middle ball,
    /// so a row of four is caught through its two inner balls and all four are collected.
    /// </summary>
    void testMatch(Transform t, bool helpTest)
    {
        //vertical
        RaycastHit2D hit1 = Physics2D.Raycast(new Vector2(t.position.x, t.position.y + radiusX2Ball),
                                Vector2.zero,
                                radiusX2Ball,
                                layerBall); // мы задаем трловие что слой это именно тот слой что нужно
        RaycastHit2D hit2 = Physics2D.Raycast(new Vector2(t.position.x, t.position.y - radiusX2Ball),
                                Vector2.zero,
                                radiusX2Ball,
                                layerBall);

        minitestMatch3(t, hit1, hit2, helpTest);
        //horizontal
        hit1 = Physics2D.Raycast(new Vector2(t.position.x - radiusX2Ball, t.position.y),
                                Vector2.zero,
                                radiusX2Ball,
                                layerBall);
        hit2 = Physics2D.Raycast(new Vector2(t.position.x + radiusX2Ball, t.position.y),
                                Vector2.zero,
                                radiusX2Ball,
                                layerBall);

        minitestMatch3(t, hit1, hit2, helpTest);

    }



    /// <summary>
    /// Runs testMatch on every ball under the ball zone. The array is taken before any reparenting,
    /// so balls moved to the destroy zone during the scan are still tested as middles. It also
    /// holds the zone itself and the balls' marker children, which the tag test filters out.
    /// </summary>
    void testMatch3(bool helpTest)
    {
        Transform[] objectTransform = goZonaBalls.GetComponentsInChildren<Transform>();

        if (goBalls.Length == 0)
            return;

        foreach (Transform t1 in objectTransform)
            if (t1.gameObject.tag == "Ball")
            {
                testMatch(t1, helpTest);
            }

    }


    /// <summary>
    /// Returns the floor prefab one stage below the tile's current one, found by comparing sprites
    /// with goFloor. Returns null when the tile is at stage 0 or its sprite belongs to no prefab.
    /// Example: a tile showing goFloor[2]'s sprite becomes goFloor[1], then goFloor[0], then is
    /// removed, three hits in all, which matches the count InitFloor gives each tile.
    /// </summary>
    GameObject CheckedFloor(GameObject goCheker)
    {
        Sprite sp = goCheker.GetComponent<SpriteRenderer>().sprite;
        for (int i = 0; i < goFloor.Length; i++)
        {
            if (goFloor[i].GetComponent<SpriteRenderer>().sprite == sp)
                if (i > 0)
                    return goFloor[i - 1];
                else
                    return null;
        }

        return null;
    }

    /// <summary>
    /// Marks the eight balls around a bomb, one diameter away along rows, columns and diagonals, by
    /// moving them under goZonaDestroy, where DestroyMatch3 handles them like matched balls. Spots
    /// with no ball on layerBall are skipped.
    /// </summary>
    void zonaBombDestroy(GameObject go)
    {
        //левая гориз
        RaycastHit2D hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x - radiusX2Ball, go.transform.position.y),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;
        //правая гориз
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x + radiusX2Ball, go.transform.position.y),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;

        //правая Диогональ
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x + radiusX2Ball, go.transform.position.y + radiusX2Ball),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;

        //правая диогональ низ
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x + radiusX2Ball, go.transform.position.y - radiusX2Ball),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;

        //левая Диогональ
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x - radiusX2Ball, go.transform.position.y - radiusX2Ball),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;

        //левая диоганаль вверх
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x - radiusX2Ball, go.transform.position.y + radiusX2Ball),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;

        //вниз
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x, go.transform.position.y - radiusX2Ball),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;

        //Вверх
        hit1 = Physics2D.Raycast(new Vector2(
            go.transform.position.x, go.transform.position.y + radiusX2Ball),
            Vector2.zero,
            0,
            layerBall);
        if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
            hit1.transform.parent = goZonaDestroy.transform;
    }

    /// <summary>
    /// Marks balls in the thunder ball's row, up to five diameters to each side. Step 0 hits the
    /// thunder ball itself, which is already in the destroy zone and so is left alone.
    /// </summary>
    void zonaBlastDestroyX(GameObject go)
    {
        for (int i = 0; i < 6; i++)
        {
            //левая гориз
            RaycastHit2D hit1 = Physics2D.Raycast(new Vector2(
                go.transform.position.x - (radiusX2Ball * i), go.transform.position.y),
                Vector2.zero,
                0,
                layerBall);
            if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
                hit1.transform.parent = goZonaDestroy.transform;
            //правая гориз
            hit1 = Physics2D.Raycast(new Vector2(
                go.transform.position.x + (radiusX2Ball * i), go.transform.position.y),
                Vector2.zero,
                0,
                layerBall);
            if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
                hit1.transform.parent = goZonaDestroy.transform;
        }
    }

    /// <summary>
    /// Does the same along the thunder ball's column, reaching nine diameters up and down.
    /// </summary>
    void zonaBlastDestroyY(GameObject go)
    {
        for (int i = 0; i < 10; i++)
        {
            //вниз
            RaycastHit2D hit1 = Physics2D.Raycast(new Vector2(
                go.transform.position.x, go.transform.position.y - (radiusX2Ball * i)),
                Vector2.zero,
                0,
                layerBall);
            if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
                hit1.transform.parent = goZonaDestroy.transform;

            //Вверх
            hit1 = Physics2D.Raycast(new Vector2(
                go.transform.position.x, go.transform.position.y + (radiusX2Ball * i)),
                Vector2.zero,
                0,
                layerBall);
            if (hit1 && hit1.transform.parent != goZonaDestroy.transform)
                hit1.transform.parent = goZonaDestroy.transform;
        }
    }

    /// <summary>
    /// Consumes everything collected under goZonaDestroy. Each ball loses its collider and physics,
    /// fires its bonus, gets a replacement dropped from above, adds score, shows a bonus text and
    /// wears the floor tile beneath it. After the loop one sound is chosen, and a fully worn floor
    /// ends the game.
    /// </summary>
    void DestroyMatch3()
    {
        int deleteMatch = 0;
        bool bBomb = false;
        bool bBlast = false;
        foreach (Transform oTransform in goZonaDestroy.transform) //уничтожаем массив шариков
            if (oTransform.gameObject.tag == "Ball")
            {
                // With the collider off and the body kinematic, the dying ball no longer answers
                // point tests or pushes its neighbours during its last frame.
                oTransform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
                oTransform.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

                //--------------
                if (oTransform.gameObject.name == WatchName)
                {
                    this.iTimeMinute = this.iTimeMinute + this.WatchAddTime;
                    // Minutes are capped at 9 because the timer text prints the minute after a
                    // single leading zero.
                    if (this.iTimeMinute > 9) this.iTimeMinute = 9;
                }

                GameObject go;

                if (oTransform.gameObject.name == ThunderName) //Если у шарика есть бонус молния
                {

                    go = (GameObject)Instantiate(this.goEffectThunder,
                        new Vector3(oTransform.position.x,
                            oTransform.position.y,
                            -300),
                        this.goEffectThunder.transform.rotation);


                    // Thunder alternates by the ball's place in the pass: the 1st, 3rd and later
                    // odd balls clear a row, the even ones a column, with the effect turned to
                    // match. Example: a thunder ball reached when deleteMatch is 1 clears its
                    // column.
                    if (deleteMatch % 2 == 0)
                        zonaBlastDestroyX(oTransform.gameObject);
                    else
                    {
                        go.transform.Rotate(Vector3.up * 90);
                        zonaBlastDestroyY(oTransform.gameObject);
                    }

                    bBlast = true;
                    UnityEngine.Object.Destroy(go, 1);
                }

                //Бонус бомбы
                if (oTransform.gameObject.name == this.bombName)
                {
                    // Only the first bomb of a pass and bombs met when deleteMatch is a multiple
                    // of 3 spawn an explosion effect, but every bomb clears its eight neighbours.
                    if (bBomb == false || deleteMatch % 3 == 0)
                    {
                        Instantiate(this.goPrefabExplosion, //prefab
                            new Vector3(
                                oTransform.position.x,
                                oTransform.position.y,
                                -300),
                            new Quaternion(0f, 0f, 0f, 0f));
                    }

                    zonaBombDestroy(oTransform.gameObject); //Запускаем бонус Бомбы
                    bBomb = true;
                }
                else if (bBomb == false &&
                         bBlast == false)
                {
                    // The poof plays only until a bomb or thunder has fired in this pass, because
                    // those flags are never cleared inside the loop.
                    Instantiate(goEffectPoof,
                        new Vector3(
                            oTransform.position.x,
                            oTransform.position.y,
                            -200),
                        oTransform.rotation);
                }

                // создаем новый шарик сверху
                int random_value = UnityEngine.Random.Range(0, difficulty);

                // The replacement, of a random kind below difficulty, starts in the same column at
                // the zone's y plus the destroyed ball's distance from y 0. Example: a ball at y
                // -3 under a zone at y 4 is replaced at y 7.
                creatOneBall(random_value,
                    oTransform.position.x,
                    goZonaBalls.transform.position.y + Mathf.Abs(oTransform.position.y),
                    oTransform.position.z);

                Destroy(oTransform.gameObject);
                // Any destroy restarts the hint countdown in Update.
                timeHelp = 0;
                deleteMatch++;
                // deleteMatch has already been raised, so with a price of 5, three balls give 5 +
                // 10 + 15 = 30.
                int txtBonus = txtOneBonusBall * deleteMatch;
                iAllScore = iAllScore + txtBonus;
                if (txtbonus)
                {
                    GameObject goTxtBonus = (GameObject) Instantiate(goPrefabTxt,
                        new Vector3(oTransform.position.x, oTransform.position.y, -1),
                        goPrefabTxt.transform.rotation);
                    if (goTxtBonus)
                    {
                        goTxtBonus.GetComponentInChildren<TextMesh>().text = txtBonus.ToString();
                        Destroy(goTxtBonus.gameObject, 2);
                    }
                }

                //hit
                RaycastHit2D hit = Physics2D.Raycast(oTransform.position,
                    Vector2.zero, 0, layerFloor);
                // The point test on layerFloor at the ball's position finds the tile beneath it.
                if (hit)
                {
                    hit.transform.GetComponent<Animator>().Play(Animator.StringToHash("floor"));
                    // The tile lingers for a second before Destroy and the next stage spawns on
                    // the same spot, so its collider goes off at once to make later point tests
                    // there hit the new tile.
                    hit.transform.GetComponent<BoxCollider2D>().enabled = false;
                    GameObject goFloorChanged = CheckedFloor(hit.transform.gameObject); //Проверяем последуий этап пола

                    if (goFloorChanged != null)
                    {
                        GameObject goFloorXxY = (GameObject) Instantiate(goFloorChanged,
                            hit.transform.position,
                            new Quaternion(0f, 0f, 0f, 0f));

                        goFloorXxY.transform.parent = goZonaFloor.transform;
                    }
                    // Every worn tile, whether replaced or removed, takes one hit off FloorNum;
                    // below 1 the floor is cleared and the game enters state 1.
                    FloorNum--;
                    if (FloorNum < 1)
                    {
                        StateGame = 1;
                    }

                    SetTxtFloor();
                    Destroy(hit.transform.gameObject, 1);
                }
            }

        // One clip plays per pass, by priority: thunder, bomb, more than four balls, then any
        // ball. Sound needs at least five clips, since the timer uses index 4.
        if (bBlast)
            AudioSource.PlayClipAtPoint(Sound[3],
                goZonaDestroy.transform.position);
        else if (bBomb)
            AudioSource.PlayClipAtPoint(Sound[2],
                goZonaDestroy.transform.position);
        else if (deleteMatch > 4)
            AudioSource.PlayClipAtPoint(Sound[1],
                goZonaDestroy.transform.position);
        else if (deleteMatch > 0)
            AudioSource.PlayClipAtPoint(Sound[0],
                goZonaDestroy.transform.position);

        // Resetting the ball count here does not refill the board, because initBalls returns early
        // in state 1.
        if (StateGame == 1)
            ClearGameZona();

    }

    /// <summary>
    /// Stores a clone's animation in its name as id:endX:endY:startX:startY, where id is the ball
    /// that takes over the clone's look on arrival. A start of zero means travel one way to the
    /// end, and a real start means travel to the end and come back.
    /// </summary>
    void setAnimate(int InstanceID, GameObject go, Vector3 vPosStart, Vector3 vPosEnd)
    {
        go.name = InstanceID
                    + ":" +
                          vPosEnd.x // Для определения конечной позиции
                          + ":" +
                          vPosEnd.y
                          + ":" +
                          vPosStart.x // Позиция при движении для того чтобы объекты не закручивало
                          + ":" +
                          vPosStart.y;
    }

    /// <summary>
    /// Replaces a ball's on-screen look with a moving copy. The clone and its children go under
    /// goZonaAnimate without collider or physics and head for tMove's position, while the
    /// original's sprite and children are hidden. After a match the clone travels one way;
    /// otherwise it makes a round trip and ends where it began.
    /// </summary>
    void animateInit(Transform oTransform, Transform tMove, bool yesMatch)
    {
        GameObject goClone = (GameObject) Instantiate(oTransform.gameObject,
            oTransform.position,
            oTransform.rotation);

        goClone.transform.parent = goZonaAnimate.transform;
        goClone.GetComponent<CircleCollider2D>().enabled = false;
        goClone.GetComponent<Rigidbody2D>().isKinematic = true;

        if (yesMatch)
        {
            setAnimate(tMove.GetInstanceID(), goClone, Vector3.zero, tMove.position);

        }
        else
        {
            setAnimate(tMove.GetInstanceID(), goClone, oTransform.position, tMove.position);

        }

        //---
        oTransform.GetComponent<SpriteRenderer>().enabled = false;
        // The clone is made before this step, so its copies of the children stay active while the
        // originals are hidden.
        foreach (Transform child in oTransform)
            child.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends a one-way move. It shows the target ball again, deletes that ball's own hidden children
    /// and moves the clone's children onto it, so bonus markers follow the names swapped in
    /// SetBalls. The clone is destroyed whether or not the target is still in the ball zone.
    /// </summary>
    void animateOver(int InstanceID, Transform animateObject)
    {
        foreach (Transform oTransform in goZonaBalls.transform)
        {
            if (oTransform.GetInstanceID() == InstanceID)
            {
                oTransform.GetComponent<SpriteRenderer>().enabled = true;

                foreach (Transform child in oTransform)
                    Destroy(child.gameObject);

         
                foreach (Transform child in animateObject)
                    child.parent = oTransform; // переносим дочерние объекты

                break;
            }
        }

        Destroy(animateObject.gameObject);
    }

    /// <summary>
    /// Ends a round trip by showing the target ball and reactivating its children, except any named
    /// bubble, then destroys the clone.
    /// </summary>
    void animateOverBack(int InstanceID, Transform animateObject) //Возврат без совпадения
    {
        foreach (Transform oTransform in goZonaBalls.transform)
        {
            if (oTransform.GetInstanceID() == InstanceID)
            {
                oTransform.GetComponent<SpriteRenderer>().enabled = true;
                foreach (Transform child in oTransform)
                    if (child.name != "bubble")
                        child.gameObject.SetActive(true);
            }
        }

        Destroy(animateObject.gameObject);
    }

    /// <summary>
    /// Moves every clone under goZonaAnimate one step per frame by decoding its name. Each step is
    /// 0.1 units, not scaled by Time.deltaTime, and a clone has arrived when it is within a tenth
    /// of a diameter on both axes.
    /// </summary>
    void animateProcess()
    {
        Transform[] objectTransform = goZonaAnimate.GetComponentsInChildren<Transform>();
        
        foreach (Transform t1 in objectTransform)
            if (t1 != null && t1.gameObject != null)
                if (t1.gameObject.tag == "Ball")
                {
                    string[] aMove = t1.name.Split(':');
                    string[] value = new string[6];

                    int i = 0;
                    foreach (var s in aMove)
                    {
                        // Empty pieces are skipped so the fields fill value in order.
                        if (i > value.Length) break;
                        if (s.Trim() != string.Empty)
                        {
                            value[i] = s;
                            i++;
                        }
                    }

                    int instanceID = Convert.ToInt32(value[0]);

                    float x = Convert.ToSingle(value[1]); //Позиция мува
                    float y = Convert.ToSingle(value[2]);
                    //---------------
                    float x1 = Convert.ToSingle(value[3]);
                    float y1 = Convert.ToSingle(value[4]);
                    //---------------
                    float arrivalDistance = radiusX2Ball * 0.1f;
                    float xTo = 0f;
                    float yTo = 0f;
                    // The end point is followed while both of its values are non-zero; otherwise
                    // the clone heads for the start point.
                    if (x != 0 && y != 0)
                    {
                        t1.position = Vector3.MoveTowards(
                            t1.position, //Позиция
                            new Vector3(x, y, t1.position.z),
                            0.1f); //Move to Обычное прираение на 0.1

                        xTo = Mathf.Abs(t1.transform.position.x - x);
                        yTo = Mathf.Abs(t1.transform.position.y - y);
                    }
                    else
                    {
                        t1.position = Vector3.MoveTowards(
                            t1.position,
                            new Vector3(x1, y1, t1.position.z),
                            0.1f);
                        xTo = Mathf.Abs(t1.transform.position.x - x1);
                        yTo = Mathf.Abs(t1.transform.position.y - y1);
                    }

                    if (xTo < arrivalDistance && yTo < arrivalDistance)
                    { //Конечное позиционирование после анимации шариков
                        // With no start point the move was one-way and finishes here. With an end
                        // point still set, the end is zeroed so later frames send the clone back
                        // to its start, and once back the round trip finishes. Example: id:2:1:3:1
                        // moves to (2, 1), becomes id:0:0:3:1, returns to (3, 1) and then calls
                        // animateOverBack.
                        if (x1 == 0 && y1 == 0)
                            animateOver(instanceID, t1);
                        else if (x != 0 || y != 0)
                            t1.name = instanceID + ":" +
                                      0 + ":" +
                                      0 + ":" +
                                      x1 + ":" +
                                      y1;
                        else
                            animateOverBack(instanceID, t1);
                    }
                }
    }

    /// <summary>
    /// Handles a drag across two balls. The first ball hit is remembered, and when the pointer
    /// reaches a different ball the pair is checked, their sprites are swapped and a real match
    /// test runs. A match keeps the swap and swaps the names too, so a bonus moves with its sprite;
    /// no match swaps the sprites back. Either way both balls are animated.
    /// </summary>
    void SetBalls(Transform oTransform)
    {
        if (selectBalls == 2) return;
        //Обработка выбора шариков
        if (selectBalls == 0)
        {
            PreviousBall = oTransform.gameObject;
            selectBalls = 1;
            return;
        }

        // The pick is dropped if PreviousBall is gone, if the two balls differ by more than half a
        // diameter on both axes, which rules out diagonal pairs, or if either ball is electric.
        if (PreviousBall != oTransform.gameObject)
        {
            if (PreviousBall == null)
            {
                selectBalls = 0;
                return;
            }

            //проверяем расстояние между предыдущим и текущим шариком
            if (radiusX2Ball * 0.5 < Mathf.Abs(oTransform.position.x - PreviousBall.transform.position.x))
                if (radiusX2Ball * 0.5 < Mathf.Abs(oTransform.position.y - PreviousBall.transform.position.y))
                {
                    selectBalls = 0;
                    return;
                }

            //нельзя двигать электричество
            if (PreviousBall.name == ElectricName ||
                oTransform.name == ElectricName)
            {
                selectBalls = 0;
                return;
            }


            bool yesMatch = false;
            // This value blocks further swaps during the same hold.
            selectBalls = 2;
            // Only the sprites trade places; the balls keep their positions, physics and children.
            Sprite spriteBuff = oTransform.GetComponent<SpriteRenderer>().sprite; //временная переменная картинки
            //т.к мы перемещаем только спрайт красим его прям там
            oTransform.GetComponent<SpriteRenderer>().sprite = PreviousBall.GetComponent<SpriteRenderer>().sprite;
            PreviousBall.GetComponent<SpriteRenderer>().sprite = spriteBuff;

            //Смотрим, попал ли шарик в зону удаления
            testMatch3(false);
            // The swap matched if either swapped ball was moved into the destroy zone, and only
            // the first one found swaps the names, so they are exchanged once.
            foreach (Transform child in goZonaDestroy.transform)
            {
                if (!yesMatch && child.GetInstanceID() == oTransform.GetInstanceID())
                {
                    //если нашли, меняем имена местами
                    yesMatch = true;
                    string s = oTransform.name;
                    oTransform.name = PreviousBall.name;
                    PreviousBall.name = s;
                }

                if (!yesMatch && child.GetInstanceID() == PreviousBall.transform.GetInstanceID())
                {
                    yesMatch = true;
                    string s = PreviousBall.name;
                    PreviousBall.name = oTransform.name;
                    oTransform.name = s;
                }
            }

            //Совпадения нет - возвращаем спрайты
            if (yesMatch == false)
            {
                PreviousBall.GetComponent<SpriteRenderer>().sprite = oTransform.GetComponent<SpriteRenderer>().sprite;
                oTransform.GetComponent<SpriteRenderer>().sprite = spriteBuff;
            }

            // Each ball gets a clone heading for the other ball's position, carrying the other's
            // instance ID as the one to restore on arrival.
            animateInit(PreviousBall.transform, oTransform, yesMatch);
            animateInit(oTransform, PreviousBall.transform, yesMatch);

            PreviousBall = null;
        }
    }

    /// <summary>
    /// While the left button is held, the ball under the pointer goes to SetBalls, but only if its
    /// parent is goZonaBalls, which excludes animating clones and balls awaiting destruction.
    /// Releasing the button resets the selection.
    /// </summary>
    void ControlBalls()
    {
        if (Input.GetMouseButton(0))
        {
            // A zero-direction raycast from the pointer's world point is a point test against any
            // layer.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),
                Vector2.zero);
            if (hit)
                if (hit.transform.gameObject.tag == "Ball")
                    if (hit.transform.parent == goZonaBalls.transform)
                        SetBalls(hit.transform);
        }

        if (Input.GetMouseButtonUp(0))
        {
            selectBalls = 0;
        }
    }

    /// <summary>
    /// Tries swapping t with the ball at (x, y) to find a hint. It trades the sprites, runs the
    /// match test in hint mode and trades them back, so nothing changes on the board. If a triple
    /// was recorded, it marks the three balls with goEffectHelp for two seconds and returns true.
    /// </summary>
    bool HelpCpuMiniTest(Transform t, float x, float y, float radiusBall)
    {
        RaycastHit2D hit1 = Physics2D.Raycast(new Vector2(x, y),
            Vector2.zero,
            radiusBall,
            layerBall);
        if (hit1 && hit1.transform.name != ElectricName)
        {
            Sprite spriteBall = t.GetComponent<SpriteRenderer>().sprite;
            Sprite spriteHit = hit1.transform.GetComponent<SpriteRenderer>().sprite;

            //Т.к мы перемещаем только спрайт красим его прям там
            t.GetComponent<SpriteRenderer>().sprite = spriteHit;
            hit1.transform.GetComponent<SpriteRenderer>().sprite = spriteBall;
            //--------------------------
            //Помощь CPU
            testMatch3(true);
            //--------------------------
            //т.к мы перемещаем только спрайт красим его прям там
            hit1.transform.GetComponent<SpriteRenderer>().sprite = spriteHit;
            t.GetComponent<SpriteRenderer>().sprite = spriteBall;
            //--------------------------
            if (helpTestMatch3[0] != null)
            {
                int countBall = 0;
                int countHit = 0;
                int indexHit = 0;
                int indexBall = 0;
                for (int i = 0; i < helpTestMatch3.Length; i++)
                {
                    if (helpTestMatch3[i].GetComponent<SpriteRenderer>().sprite == spriteBall)
                    {
                        countBall++;
                        indexBall = i;
                    }

                    if (helpTestMatch3[i].GetComponent<SpriteRenderer>().sprite == spriteHit)
                    {
                        countHit++;
                        indexHit = i;
                    }
                }

                if (countBall == 1) //меняем только в одном месте
                    helpTestMatch3[indexBall] = hit1.transform;

                if (countHit == 1)
                    helpTestMatch3[indexHit] = t.transform;

                for (int i = 0; i < helpTestMatch3.Length; i++)
                {
                    GameObject go = (GameObject) Instantiate(goEffectHelp,
                        new Vector3(
                            helpTestMatch3[i].position.x,
                            helpTestMatch3[i].position.y,
                            helpTestMatch3[i].position.z - 0.1f),
                        helpTestMatch3[i].rotation);
                    Destroy(go, 2);
                }

                // Clearing entry 0 marks the array empty for the next check.
                helpTestMatch3[0] = null;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks for any legal move by trying each non-electric ball against its neighbours above,
    /// below, right and left, and stops at the first one that yields a hint. False means no such
    /// swap forms a line of three.
    /// </summary>
    bool HelpCpuMatch3()
    {
        foreach (Transform t in goZonaBalls.transform)
        {
            if (t.tag == "Ball" && t.name != ElectricName)
            {
                if (HelpCpuMiniTest(t, t.position.x, t.position.y + radiusX2Ball, radiusX2Ball))
                    return true;
                if (HelpCpuMiniTest(t, t.position.x, t.position.y - radiusX2Ball, radiusX2Ball))
                    return true;
                if (HelpCpuMiniTest(t, t.position.x + radiusX2Ball, t.position.y, radiusX2Ball))
                    return true;
                if (HelpCpuMiniTest(t, t.position.x - radiusX2Ball, t.position.y, radiusX2Ball))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only resets the spawn count; the next time initBalls runs outside states 1 and 2, it clears
    /// and refills the board.
    /// </summary>
    void ClearGameZona()
    {
        nBalls = 0;
    }

    /// <summary>
    /// Each frame handles input, clone animation, timed spawning, the hint check, the score
    /// counter, the countdown and then the settle-and-match test, and nothing runs in state 3.
    /// </summary>
    void Update()
    {
        if (StateGame == 3)
        {
            return;
        }

        ControlBalls(); //Управление шариками

        animateProcess(); //Анимация

        timeStart = timeStart + Time.deltaTime;
        if (timeStart >= timeCreateBalls)
        {
            // One attempt per interval with a random kind below difficulty; initBalls decides
            // whether a ball actually spawns.
            initBalls(UnityEngine.Random.Range(0, difficulty));
            timeStart = 0;
        }

        //------------------------
        //Помощь CPU
        //------------------------
        timeHelp = timeHelp + Time.deltaTime;
        // After timeHelpCpuMatch3 seconds with no destroy, a hint is shown, or, when no move
        // exists, the ball count is reset so the board is cleared and refilled.
        if (timeHelp >= timeHelpCpuMatch3)
        {
            if (HelpCpuMatch3() == false)
            {
                ClearGameZona();
            }

            timeHelp = 0;
        }

        //------------------------
        //счетчик очков
        if (iAllShowScore < iAllScore)
        {
            // The shown score climbs by one per frame but never trails by more than 100. Example:
            // going from 0 to 250, the first step jumps to 150 and then it counts up to 250.
            iAllShowScore++;
            if (iAllShowScore < iAllScore - 100)
                iAllShowScore = iAllScore - 100;

            if (goPrefabScore)
                goPrefabScore.GetComponent<TextMesh>().text = iAllShowScore.ToString();
        }

        //------------------------
        //Timer
        fTimeTime = fTimeTime + Time.deltaTime;
        // Ticks once a second unless the floor is cleared. Seconds borrow from minutes, so 1:00
        // becomes 0:59. At 0:00 the next tick goes below zero, which ends the game in state 2 and
        // pins the time at 0:00.
        if (fTimeTime >= 1 && StateGame != 1)
        {
            iTimeSec--;
            fTimeTime = 0f;
            if (iTimeSec < 0 && iTimeMinute > 0)
            {
                iTimeSec = 59;
                iTimeMinute--;
                if (iTimeMinute < 0)
                    iTimeMinute = 0;
            }

            if (iTimeSec < 0 && iTimeMinute == 0) //Время вышло 
            {
                StateGame = 2;
                ClearGameZona();
                iTimeMinute = iTimeSec = 0;
            }

            // The warning clip Sound[4] plays on the tick that reaches 0:10.
            if (iTimeSec == 10 && iTimeMinute == 0)
            {
                AudioSource.PlayClipAtPoint(Sound[4],
                    goZonaDestroy.transform.position);
            }

            if (goPrefabTime)
            {
                // One zero is always printed before the minute, which gives two digits only while
                // the minutes are between 0 and 9.
                if (iTimeSec < 10)
                    goPrefabTime.GetComponent<TextMesh>().text = "0" + iTimeMinute + ":0" + iTimeSec;
                else
                    goPrefabTime.GetComponent<TextMesh>().text = "0" + iTimeMinute + ":" + iTimeSec;
            }
        }

        //------------------------
        if (Sleeping)
            if (!Sleeping.GetComponent<Rigidbody2D>().IsSleeping())
                SleepingTest = true;

        // The newest ball must first be seen awake and then asleep, so the test waits until a
        // freshly spawned ball has fallen and come to rest; then the watch is dropped and a match
        // test is requested.
        if (Sleeping)
            if (SleepingTest)
                if (Sleeping.GetComponent<Rigidbody2D>().IsSleeping())
                {
                    bTestMatch3 = true;
                    SleepingTest = false;
                    Sleeping = null;
                }

        // GetComponentsInChildren includes the zone's own transform, so a length of 1 means no
        // clone is animating, and only then do the match test and destroy pass run.
        if (goZonaAnimate.GetComponentsInChildren<Transform>().Length == 1 && bTestMatch3)
        {
            testMatch3(false);

            DestroyMatch3(); //уничтожаем совпавшие шарики
            bTestMatch3 = false;
        }

        // While clones are moving, a test is queued so it runs as soon as they finish and catches
        // matches made by the swap.
        if (goZonaAnimate.GetComponentsInChildren<Transform>().Length != 1)
            bTestMatch3 = true;
    }
}
