/*
 * Plays the battle and match-3 scenes through the text screen that program.show writes to the
 * captured output, and parses a zone's grid back into cells with positions. The battle test reads
 * the board again and again, picks a chain of same-letter neighbours and drags the mouse along it
 * until the shop reopens. The hint test waits for the hint clones and checks that the screen stars
 * exactly their cells.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The example's screen, read as a player reads it.
public class screen_tests : play {

	// The cells of a zone's grid on the last screen: the column's x, the row's y and the text.
	List<(float x,float y,string cell)> read(string zone){
		// show writes a fresh screen to the captured output, and the last header for the zone is
		// used, so earlier screens left in the buffer don't matter.
		program.show("");
		string[] lines=sounds.ToString().Split('\n');
		int i=Array.LastIndexOf(lines,zone+":");
		// The header's x values start at column 9; each row then gives its y in its first 5
		// characters and one 5-wide cell per column, so a row at y -1 with text under x 0 and 1
		// gives two entries sharing y -1.
		float[] xs=lines[i+1].Substring(9).Split(' ',StringSplitOptions.RemoveEmptyEntries)
			.Select(x => float.Parse(x,CultureInfo.InvariantCulture)).ToArray();
		var cells=new List<(float,float,string)>();
		for (i+=2;lines[i].Contains(" |  ");i++)
			for (int c=0;c<xs.Length;c++) {
				string cell=lines[i].Substring(9+5*c,5).Trim();
				if (cell!="") cells.Add((xs[c],float.Parse(lines[i].Substring(0,5),CultureInfo.InvariantCulture),cell));
			}
		return cells;
	}

	[Fact]
	public void battle_is_won_by_dragging_the_chains_the_screen_shows_and_the_map_exit_shows(){
		program.board=null;
		program.gems=scenes.battle();
		run("click 25 -2.8");
		wait(8);
		for (int n=0;n<30 && !program.gems.gShop.activeSelf;n++) {
			var board=read("zona_balls").Where(c => c.cell[0]!='K').ToList();
			var chain=new List<(float x,float y,string cell)>();
			foreach (var a in board) {
				var path=new[]{a}.ToList();
				(float x,float y,string cell) next;
				// Greedy walk: each step takes the first unused ball with the same first letter
				// within one unit of the last ball, stopping at three.
				while (path.Count<3 && (next=board.FirstOrDefault(b => !path.Contains(b) && b.cell[0]==a.cell[0]
					&& Math.Abs(b.x-path[^1].x)<=1 && Math.Abs(b.y-path[^1].y)<=1)).cell!=null)
					path.Add(next);
				if (path.Count>chain.Count) chain=path;
			}
			Assert.True(chain.Count>1);
			foreach (var c in chain) {
				Input.SetMouse(c.x,c.y,true);
				Engine.Step();
			}
			Assert.Equal(chain.Count,balls(program.gems.goZonaUpBalls).Count);
			Input.SetMouse(chain[^1].x,chain[^1].y,false);
			Engine.Step();
			wait(1);
		}
		Assert.Equal(1,Global.pod_level);

		run("click 15 -2.8");
		program.show("");
		Assert.Contains("fade maps",sounds.ToString());
	}

	[Fact]
	public void match3_hint_is_marked_on_the_three_balls_while_it_stands(){
		program.gems=null;
		program.board=scenes.match3();
		wait(10);
		var help=new List<Transform>();
		for (int i=0;i<500 && help.Count==0;i++) {
			frames(1);
			help=UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name=="help(Clone)").ToList();
		}
		// Both sides build "x y" strings with the same default float formatting, so starred cells
		// compare equal to the hint positions.
		var marked=read("zona_balls").Where(c => c.cell.EndsWith("*")).Select(c => c.x+" "+c.y).OrderBy(p => p);
		Assert.Equal(3,help.Count);
		Assert.Equal(help.Select(t => t.position.x+" "+t.position.y).OrderBy(p => p),marked);
		wait(2);
		Assert.DoesNotContain(read("zona_balls"),c => c.cell.EndsWith("*"));
	}
}
