using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The match-3 scene, swapped through the example's scene and commands. Columns 0..5 stand at
// x -2.5..2.5 and rows 0..5 at y 1..6.
public class match3_tests : play {

	match3 game;

	// The scene with no bonus balls and no hint, once the board has filled.
	void open(){
		game=scenes.match3();
		game.ElectricRandom=game.ThunderRandom=game.WatchRandom=game.bombRandom=0;
		game.timeHelpCpuMatch3=1000;
		settle();
	}

	// Runs frames until a ball has rested on every place of the board for a second.
	void settle(){
		for (int i=0,quiet=0;i<2000 && quiet<50;i++) {
			quiet=Enumerable.Range(0,36).All(p => ball(p%6,p/6)!=null) ? quiet+1 : 0;
			frames(1);
		}
	}

	// The ball at a place, not counting balls on their way out (collider off).
	Transform ball(int col, int row){
		return balls(game.goZonaBalls).SingleOrDefault(t => t.GetComponent<CircleCollider2D>().enabled
			&& t.position.x==col-2.5f && t.position.y==row+1);
	}

	void kind(int col, int row, int k){
		ball(col,row).GetComponent<SpriteRenderer>().sprite=game.goBalls[k].GetComponent<SpriteRenderer>().sprite;
	}

	// A board with no line of three and no move that makes one.
	void pattern(){
		for (int col=0;col<6;col++)
			for (int row=0;row<6;row++)
				kind(col,row,(col+2*row)%6);
	}

	// Row 0 reads 0 0 2 0 4 5: the one move swaps columns 2 and 3.
	void one_move(){
		pattern();
		kind(1,0,0);
		kind(3,0,0);
	}

	// Makes the move and runs the frames until the three balls are gone.
	List<Transform> swap_row0(){
		var three=new List<Transform>{ball(0,0),ball(1,0),ball(2,0)};
		run("drag "+at(ball(2,0))+at(ball(3,0)));
		for (int i=0;i<100 && three[0]!=null;i++) frames(1);
		return three;
	}

	// The stage of the tile under column col, row 0.
	string tile(int col){
		return game.goZonaFloor.transform.Cast<Transform>().Single(t => t.GetComponent<BoxCollider2D>().enabled
			&& t.position.x==col-2.5f && t.position.y==1).GetComponent<SpriteRenderer>().sprite.name;
	}

	string text(GameObject g){
		return g.GetComponent<TextMesh>().text;
	}

	int count(string name){
		return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name==name);
	}

	[Fact]
	public void floor_is_laid_and_the_board_fills_in_columns(){
		game=scenes.match3();
		List<Transform> tiles=game.goZonaFloor.transform.Cast<Transform>().ToList();
		Assert.Equal(36,tiles.Count);
		Assert.All(tiles,t => Assert.Equal("floor2",t.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal("108",text(game.goTxtNumFloor));
		settle();
		for (int col=0;col<6;col++)
			for (int row=0;row<6;row++)
				Assert.NotNull(ball(col,row));
		Assert.Equal(36,balls(game.goZonaBalls).Count);
		Assert.All(tiles,t => Assert.NotNull(ball((int)(t.position.x+2.5f),(int)t.position.y-1)));

		// Five columns at x -2..2 over five columns of tiles.
		game=scenes.match3();
		game.goZonaBalls.GetComponent<BoxCollider2D>().size=new Vector2(5,1);
		game.goZonaFloor.GetComponent<BoxCollider2D>().size=new Vector2(5,6);
		game.InitStart(0);
		wait(8);
		tiles=game.goZonaFloor.transform.Cast<Transform>().ToList();
		Assert.Equal(30,tiles.Count);
		Assert.All(tiles,t => Assert.Contains(balls(game.goZonaBalls),b => b.position.x==t.position.x && b.position.y==t.position.y));
	}

	[Fact]
	public void swaps_remove_lines_of_three_or_go_back(){
		open();
		one_move();
		int score=game.iAllScore;

		// No line: the sprites go back and both balls show again.
		run("drag "+at(ball(0,2))+at(ball(1,2)));
		Assert.Equal(2,game.goZonaAnimate.transform.Cast<Transform>().Count());
		wait(1);
		Assert.Empty(game.goZonaAnimate.transform.Cast<Transform>());
		Assert.Equal("purple",ball(0,2).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("white",ball(1,2).GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(ball(0,2).GetComponent<SpriteRenderer>().enabled && ball(1,2).GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(score,game.iAllScore);

		// Electric balls can't be moved.
		ball(4,4).name="Electric";
		run("drag "+at(ball(4,4))+at(ball(5,4)));
		Assert.Empty(game.goZonaAnimate.transform.Cast<Transform>());
		Assert.Equal("red",ball(4,4).GetComponent<SpriteRenderer>().sprite.name);

		List<Transform> three=swap_row0();
		Assert.All(three,t => Assert.True(t==null));
		Assert.Equal(score+5+10+15,game.iAllScore);
		Assert.Contains("match",sounds.ToString());
		settle();
		Assert.Equal(36,balls(game.goZonaBalls).Count);
		for (int col=0;col<6;col++)
			for (int row=0;row<6;row++)
				Assert.NotNull(ball(col,row));
	}

	[Fact]
	public void bonus_balls(){
		open();
		one_move();
		ball(0,0).name="Watch";
		ball(3,0).name="Watch";
		ball(1,0).name="Bomb";
		game.iTimeMinute=8;
		List<Transform> near=new List<Transform>{ball(0,1),ball(1,1),ball(2,1)};
		Transform far=ball(3,1);
		swap_row0();
		Assert.Equal(9,game.iTimeMinute);
		Assert.All(near,t => Assert.True(t==null));
		Assert.True(far!=null);
		Assert.Contains("bomb",sounds.ToString());

		open();
		one_move();
		ball(0,0).name="Thunder";
		List<Transform> row=Enumerable.Range(0,6).Select(c => ball(c,0)).ToList();
		List<Transform> column=Enumerable.Range(0,6).Select(r => ball(0,r)).ToList();
		swap_row0();
		frames(1);
		Assert.True(row.All(t => t==null) || column.All(t => t==null));
		Assert.Contains("thunder",sounds.ToString());
	}

	[Fact]
	public void removals_wear_the_tiles_down_and_the_last_one_wins(){
		open();
		one_move();
		int floor=int.Parse(text(game.goTxtNumFloor));
		List<string> before=Enumerable.Range(0,3).Select(tile).ToList();
		swap_row0();
		Assert.Equal((floor-3).ToString(),text(game.goTxtNumFloor));
		Assert.Equal(before.Select(t => "floor"+(t[5]-'1')),Enumerable.Range(0,3).Select(tile));

		// One tile under column 0, row 0; nFloor 4 wraps to the second of the three prefabs, two
		// stages from gone.
		open();
		game.goZonaFloor.transform.position=new Vector3(-2.5f,1,0);
		game.goZonaFloor.GetComponent<BoxCollider2D>().size=new Vector2(1,1);
		game.nFloor=4;
		game.InitStart(0);
		Assert.Equal("2",text(game.goTxtNumFloor));
		one_move();
		swap_row0();
		Assert.Equal("1",text(game.goTxtNumFloor));
		Assert.Equal(0,game.StateGame);
		settle();
		one_move();
		swap_row0();
		Assert.Equal("0",text(game.goTxtNumFloor));
		Assert.Equal(1,game.StateGame);
	}

	[Fact]
	public void hint_marks_a_move_and_a_board_with_none_is_refilled(){
		open();
		one_move();
		game.timeHelpCpuMatch3=2;
		frames(1);
		List<Transform> help=UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name=="help(Clone)").ToList();
		Assert.Equal(new[]{"-2.5 1","-1.5 1","0.5 1"}.OrderBy(p => p),help.Select(t => at(t).Trim()).OrderBy(p => p));
		wait(1);
		Assert.Equal(3,count("help(Clone)"));

		open();
		pattern();
		List<Transform> old=balls(game.goZonaBalls);
		game.timeHelpCpuMatch3=2;
		frames(1);
		game.timeHelpCpuMatch3=1000;
		Assert.Equal(0,count("help(Clone)"));
		settle();
		Assert.All(old,t => Assert.True(t==null));
		Assert.Equal(36,balls(game.goZonaBalls).Count);
	}

	[Fact]
	public void timer_warns_at_ten_seconds_and_ends_the_game(){
		game=scenes.match3();
		game.WatchRandom=0;
		frames(1);
		Assert.Equal("01:59",text(game.goPrefabTime));
		game.iTimeSec=12;
		game.iTimeMinute=0;
		for (int i=0;i<200 && text(game.goPrefabTime)!="00:10";i++) frames(1);
		Assert.EndsWith("warning",sounds.ToString().Trim());
		for (int i=0;i<700 && game.StateGame==0;i++) frames(1);
		Assert.Equal(2,game.StateGame);
		Assert.Equal("00:00",text(game.goPrefabTime));
	}

	[Fact]
	public void score_counter_climbs_and_ClearZonaBalls_empties_the_board(){
		open();
		game.iAllScore+=150;
		frames(1);
		Assert.Equal((game.iAllScore-100).ToString(),text(game.goPrefabScore));
		frames(100);
		Assert.Equal(game.iAllScore.ToString(),text(game.goPrefabScore));
		game.ClearZonaBalls();
		wait(3.1f);
		Assert.Empty(balls(game.goZonaBalls));
	}
}
