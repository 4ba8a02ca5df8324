/*
 * Drives the battle scene through the `play` helpers. battle(kinds) opens the scene, narrows the
 * colours, turns bombs off, clicks at 25,-2.8 and waits for the board to fill. The tests then act
 * through command lines such as click and drag, and set game fields directly where a case needs
 * it. chain finds a run of touching balls, drag sends them as one drag command, and popup reads
 * the last damage text in scene order. Each test checks balls, enemy life, sounds and Global
 * counters after whole frames or waited seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The chain board of the battle scene, played through the example's scene and commands.
public class battle_tests : play {

	gemsgame game;
	shop s;
	battlegame bg;

	// The battle scene after "to battle", with only the first `kinds` colours and no bombs,
	// once the board has filled.
	void battle(int kinds){
		game=scenes.battle();
		s=game.gShop.GetComponent<shop>();
		bg=game.gBattleGame.GetComponent<battlegame>();
		game.difficulty=kinds;
		game.gboom=false;
		run("click 25 -2.8");
		wait(8);
	}

	/// <summary>
	/// Gives a ball the colour of prefab `kind`. chain_of_one_colour_is_removed_and_hurts_the_enemy
	/// relies on this, cutting a chain short by repainting its last ball.
	/// </summary>
	void paint(Transform t, int kind){
		t.GetComponent<SpriteRenderer>().color=game.goBalls[kind].GetComponent<SpriteRenderer>().color;
	}

	/// <summary>
	/// Each axis is tested on its own, so diagonal neighbours count. An offset of (1, 1) is near,
	/// but (1.5, 0) is not.
	/// </summary>
	static bool near(Transform a, Transform b){
		return Math.Abs(a.position.x-b.position.x)<1.4f && Math.Abs(a.position.y-b.position.y)<1.4f;
	}

	// n balls of the board, each the neighbour of the one before.
	List<Transform> chain(int n){
		List<Transform> all=balls(game.goZonaBalls);
		// The walk is greedy: it keeps adding the first unused neighbour of the last ball and
		// never backtracks. A start that dead-ends is dropped and the next ball tried.
		foreach (Transform a in all) {
			var path=new List<Transform>{a};
			Transform next;
			while (path.Count<n && (next=all.FirstOrDefault(b => !path.Contains(b) && near(path[path.Count-1],b)))!=null)
				path.Add(next);
			if (path.Count==n) return path;
		}
		throw new Exception("no chain of "+n);
	}

	void drag(List<Transform> path){
		// All the ball positions go into one drag command, in chain order.
		run("drag "+string.Concat(path.Select(at)));
	}

	string popup(){
		// Last with a predicate throws if no damage text exists yet.
		return UnityEngine.Object.FindObjectsOfType<TextMesh>().Last(t => t.name=="damage").text;
	}

	[Fact]
	public void board_fills_up_to_the_cap_with_kinds_below_difficulty(){
		battle(2);
		List<Transform> all=balls(game.goZonaBalls);
		Assert.Equal(game.maxBallScena,all.Count);
		Color red=game.goBalls[0].GetComponent<SpriteRenderer>().color, yellow=game.goBalls[1].GetComponent<SpriteRenderer>().color;
		Assert.All(all,t => Assert.True(t.GetComponent<SpriteRenderer>().color==red || t.GetComponent<SpriteRenderer>().color==yellow));
		// At least one ball rests on the floor at y 0.5, and the loop below checks that none sits
		// lower.
		Assert.Contains(all,t => Math.Abs(t.position.y-0.5f)<0.001f);
		foreach (Transform a in all) {
			Assert.True(a.position.y>0.499f);
			// A squared distance above 0.998 keeps every pair of centres more than about 0.999
			// apart, so no two balls overlap.
			Assert.All(all.Where(b => b!=a),b => Assert.True(Math.Pow(a.position.x-b.position.x,2)+Math.Pow(a.position.y-b.position.y,2)>0.998));
		}
		wait(2);
		Assert.Equal(game.maxBallScena,balls(game.goZonaBalls).Count);

		// Balls that spawn while a chain flies up still land at fresh places.
		game.typeExplosion=1;
		// Raising the cap by 10 and setting the spawn interval to zero lets the loop below expect
		// one new ball per frame, five in all.
		game.maxBallScena+=10;
		game.timeCreateBalls=0;
		drag(chain(3));
		var spawned=new List<float>();
		for (int i=0;i<5;i++) {
			List<Transform> before=balls(game.goZonaBalls);
			frames(1);
			// The chain must still be flying while the balls spawn.
			Assert.NotEmpty(game.goZonaFlightBalls.transform.Cast<Transform>());
			spawned.AddRange(balls(game.goZonaBalls).Except(before).Select(t => t.position.x));
		}
		Assert.Equal(5,spawned.Count);
		// The spawned balls must not all land at the same x.
		Assert.True(spawned.Distinct().Count()>1);
	}

	[Fact]
	public void chain_of_one_colour_is_removed_and_hurts_the_enemy(){
		battle(1);
		List<Transform> c=chain(4);
		paint(c[3],1);
		drag(c);
		// The repainted fourth ball breaks the chain, so only the first three go.
		Assert.True(c[0]==null && c[1]==null && c[2]==null);
		Assert.True(c[3]!=null);
		Assert.Equal("-60",popup());
		Assert.Equal(100-60,bg.LifeEnemy);
		Assert.Contains("balls",sounds.ToString());

		// Thunder deals its damage once a chain, doubled for more than three balls.
		foreach (var (n,hit,life) in new[]{(4,"-20",20),(3,"-10",10)}) {
			wait(2);
			c=chain(n);
			c.ForEach(t => paint(t,1));
			drag(c);
			Assert.Equal(hit,popup());
			Assert.Equal(life,bg.LifeEnemy);
		}

		// One ball alone goes back with its bubble hidden.
		wait(2);
		Transform one=balls(game.goZonaBalls)[0];
		// A single ball is a chain of one: it stays in the zone and deals no damage.
		run("click "+at(one));
		Assert.True(one!=null);
		Assert.Equal(game.goZonaBalls.transform,one.parent);
		Assert.False(one.FindChild("bubble").gameObject.activeSelf);
		Assert.Equal(10,bg.LifeEnemy);
	}

	[Fact]
	public void bomb_takes_its_square_and_stones_break_on_the_ground(){
		battle(1);
		List<Transform> c=chain(3);
		// The name alone makes the middle ball of the chain a bomb.
		c[1].name="boom";
		Vector3 p=c[1].position;
		List<Transform> rest=balls(game.goZonaBalls).Where(t => !c.Contains(t)).ToList();
		// Inside lies within 1.45 of the bomb and outside beyond 1.55. Balls in between are left
		// unchecked, since they sit on the edge of the square.
		List<Transform> inside=rest.Where(t => Math.Abs(t.position.x-p.x)<1.45f && Math.Abs(t.position.y-p.y)<1.45f).ToList();
		List<Transform> outside=rest.Where(t => Math.Abs(t.position.x-p.x)>1.55f || Math.Abs(t.position.y-p.y)>1.55f).ToList();
		Assert.NotEmpty(inside);
		// A stone inside the square is destroyed too.
		inside[0].tag="kamen";
		drag(c);
		Assert.All(c.Concat(inside),t => Assert.True(t==null));
		Assert.All(outside,t => Assert.True(t!=null));

		wait(2);
		List<Transform> all=balls(game.goZonaBalls);
		// `low` rests on the floor row (y 0.5) and `high` lies at least one row up. Only the
		// grounded stone breaks on the next frame, and `high` waits for KamenDestroy.
		Transform low=all.First(t => t.position.y<0.6f), high=all.First(t => t.position.y>1.2f);
		low.tag="kamen";
		high.tag="kamen";
		frames(1);
		Assert.True(low==null);
		Assert.True(high!=null);
		Assert.Contains("kamen",sounds.ToString());
		game.KamenDestroy();
		frames(1);
		Assert.True(high==null);
	}

	[Fact]
	public void states_pause_clear_and_stop_the_board(){
		battle(2);
		List<Transform> all=balls(game.goZonaBalls);
		// In state 3 a click leaves the board as it is.
		game.StateGame=3;
		run("click "+at(all[0]));
		wait(1);
		Assert.Equal(game.goZonaBalls.transform,all[0].parent);
		Assert.Equal(all.Count,balls(game.goZonaBalls).Count);

		// State 0 with DestroyBalls clears the board within one frame, and it refills to the cap
		// within six seconds.
		game.StateGame=0;
		game.DestroyBalls();
		frames(1);
		Assert.All(all,t => Assert.True(t==null));
		wait(6);
		Assert.Equal(game.maxBallScena,balls(game.goZonaBalls).Count);

		// In state 2 the board empties and stays empty.
		game.StateGame=2;
		wait(2.1f);
		Assert.Empty(balls(game.goZonaBalls));
		wait(1);
		Assert.Empty(balls(game.goZonaBalls));
	}

	[Fact]
	public void enough_damage_wins_the_level(){
		battle(1);
		Assert.Equal(100,bg.LifeEnemy);
		// Five balls take all 100 life, which pays 50 coins, sets level 1, opens the shop dialog
		// and sets state 1.
		drag(chain(5));
		wait(0.1f);
		Assert.Equal(0,bg.LifeEnemy);
		Assert.Equal(50,Global.num_monet);
		Assert.Equal(1,Global.pod_level);
		Assert.True(s.gameObject.activeSelf);
		Assert.True(s.gDialog.activeSelf);
		Assert.Equal(5,Global.dialog_game);
		Assert.Equal(1,game.StateGame);
		wait(2.5f);
		Assert.Empty(balls(game.goZonaBalls));

		run("click 25 -2.8");
		// The next battle gives the enemy 120 life.
		Assert.Equal(120,bg.LifeEnemy);
	}

	[Fact]
	public void damage_grows_with_the_upgrade_and_doubles_until_HeroDblDamage(){
		s=scenes.battle().gShop.GetComponent<shop>();
		// The base damage of 20 grows to 30 and then 35 with the upgrade. It doubles to 70 while
		// Time.time is below HeroDblDamage and drops back once that time has passed.
		Assert.Equal(20,s.get_damage(0));
		s.UpgradeHero[0]=1;
		Assert.Equal(30,s.get_damage(0));
		s.UpgradeHero[0]=2;
		Assert.Equal(35,s.get_damage(0));
		Global.HeroDblDamage=Time.time+1;
		Assert.Equal(70,s.get_damage(0));
		wait(1.1f);
		Assert.Equal(35,s.get_damage(0));
	}

	[Fact]
	public void bad_command_lines_change_nothing(){
		scenes.battle();
		float time=Time.time;
		Assert.NotNull(program.run("jump"));
		Assert.NotNull(program.run("click 1"));
		Assert.NotNull(program.run("wait x"));
		Assert.NotNull(program.run("lang 7"));
		// Rejected commands return a non-null result, leave time where it was and keep the
		// language at 0.
		Assert.Equal(time,Time.time);
		Assert.Equal(0,Global.Select_Language);
	}
}
