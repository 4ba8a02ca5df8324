using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The example host: does the engine's part. It builds the scene named on the command line, runs
// its frames through the Unity stand-in, feeds the mouse from typed commands and prints the screen.
public static class program {

	public static gemsgame gems;
	public static match3 board;

	public static int Main(string[] args){
		string scene=args.Length>0 ? args[0] : "";
		if (scene=="battle") gems=scenes.battle();
		else if (scene=="match3") board=scenes.match3();
		else {
			Console.Error.WriteLine("usage: dotnet run --project example -- battle|match3");
			return 2;
		}
		show("");

		string line;
		while ((line=Console.ReadLine())!=null) {
			if (line.Trim()=="") continue;
			TextWriter console=Console.Out;
			StringWriter sounds=new StringWriter();
			Console.SetOut(sounds);
			string error=run(line);
			Console.SetOut(console);
			if (error!=null) Console.WriteLine(error);
			else show(sounds.ToString());
		}
		return 0;
	}

	// Runs one command line; returns a message, and changes nothing, when the line is bad.
	public static string run(string line){
		string[] w=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
		float[] n=new float[w.Length-1];
		for (int i=0;i<n.Length;i++)
			if (!float.TryParse(w[i+1],NumberStyles.Float,CultureInfo.InvariantCulture,out n[i]))
				return "not a number: "+w[i+1];
		switch (w[0]) {
			case "click":
				if (n.Length!=2) return "usage: click X Y";
				press(n[0],n[1],true);
				press(n[0],n[1],false);
				break;
			case "drag":
				if (n.Length<4 || n.Length%2!=0) return "usage: drag X1 Y1 X2 Y2 ...";
				for (int i=0;i<n.Length;i+=2) press(n[i],n[i+1],true);
				press(n[n.Length-2],n[n.Length-1],false);
				break;
			case "wait":
				if (n.Length!=1 || n[0]<0) return "usage: wait S";
				for (int i=0;i<Math.Round(n[0]/Engine.frameTime);i++) Engine.Step();
				break;
			case "new":
			case "load":
				if (n.Length!=0) return "usage: "+w[0];
				if (w[0]=="new") Global.new_game=true;
				else Global.load_game=true;
				Engine.Step();
				break;
			case "lang":
				if (n.Length!=1 || n[0]!=(int)n[0] || n[0]<0 || n[0]>3) return "usage: lang N (0 Russian, 1 English, 2 German, 3 Spanish)";
				Global.Select_Language=(int)n[0];
				Engine.Step();
				break;
			default:
				return "unknown command: "+w[0]+" (click, drag, wait, new, load, lang)";
		}
		return null;
	}

	static void press(float x, float y, bool down){
		Input.SetMouse(x,y,down);
		Engine.Step();
	}

	public static void show(string sounds){
		Console.WriteLine("---- time "+Time.time.ToString("0.00",CultureInfo.InvariantCulture));
		if (gems!=null) {
			grid(gems.goZonaBalls,gems.goBalls,true,null);
			grid(gems.goZonaUpBalls,gems.goBalls,true,null);
		}
		if (board!=null) {
			var hints=UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name==board.goEffectHelp.name+"(Clone)").Select(cell);
			grid(board.goZonaBalls,board.goBalls,false,hints.ToHashSet());
			grid(board.goZonaFloor,board.goFloor,false,null);
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (t.name!="text" && t.text!="") Console.WriteLine(t.name+": "+t.text);
		foreach (TMPro.TextMeshPro t in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>())
			Console.WriteLine(t.name+": "+t.text);
		if (gems!=null) {
			shop s=gems.gShop.GetComponent<shop>();
			Console.WriteLine("gemsgame.StateGame "+gems.StateGame+", enemy life "+gems.gBattleGame.GetComponent<battlegame>().LifeEnemy
				+", hero life "+Global.LifeHero+", coins "+Global.num_monet+", score "+Global.num_score
				+", level "+Global.livel+"/"+Global.pod_level);
			Console.WriteLine("upgrades ["+string.Join(" ",s.UpgradeHero)+"], slots ["+string.Join(" ",Global.slot)
				+"] with "+Global.slotunlock+" unlocked, shop "+(s.gameObject.activeSelf ? "open" : "shut")
				+", dialog "+(s.gDialog.activeSelf ? Global.dialog_game.ToString() : "shut")
				+(GameObject.FindGameObjectWithTag("fade")?.name=="maps" ? ", fade maps (exit to the map)" : ""));
		}
		if (board!=null) Console.WriteLine("match3.StateGame "+board.StateGame);
		string played=string.Join(", ",sounds.Split('\n',StringSplitOptions.RemoveEmptyEntries|StringSplitOptions.TrimEntries));
		if (played!="") Console.WriteLine("sounds: "+played);
	}

	// A zone's balls or tiles as letters, each in the half-unit cell nearest its centre, so that a
	// click at the cell's x and y lands within 0.36 of it: every row and column in between, or
	// only those holding something. A cell is the first letter of the kind's prefab (a tile's stage
	// digit), then the first letter of a bonus name, lower case ("." for none), then "*" under a hint.
	static void grid(GameObject zone, GameObject[] kinds, bool every, HashSet<(int,int)> marks){
		var cells=new Dictionary<(int,int),string>();
		foreach (Transform t in zone.transform) {
			SpriteRenderer sr=t.GetComponent<SpriteRenderer>();
			GameObject kind=kinds.FirstOrDefault(k => k.GetComponent<SpriteRenderer>().sprite==sr.sprite
				&& k.GetComponent<SpriteRenderer>().color==sr.color);
			if (kind==null) continue;
			string bonus=t.name.EndsWith("(Clone)") ? "." : t.name.Substring(0,1).ToLower();
			char letter=char.IsDigit(kind.name[kind.name.Length-1]) ? kind.name[kind.name.Length-1] : char.ToUpper(kind.name[0]);
			cells[cell(t)]=letter+bonus+(marks!=null && marks.Contains(cell(t)) ? "*" : "");
		}
		if (cells.Count==0) return;
		var xs=cells.Keys.Select(c => c.Item1).Distinct().OrderBy(x => x).ToList();
		var ys=cells.Keys.Select(c => c.Item2).Distinct().OrderByDescending(y => y).ToList();
		if (every) {
			xs=Enumerable.Range(xs[0],xs[xs.Count-1]-xs[0]+1).ToList();
			ys=Enumerable.Range(ys[ys.Count-1],ys[0]-ys[ys.Count-1]+1).Reverse().ToList();
		}
		Console.WriteLine(zone.name+":");
		Console.WriteLine("    y | x"+string.Concat(xs.Select(x => (x/2f).ToString(CultureInfo.InvariantCulture).PadLeft(5))));
		foreach (int y in ys)
			Console.WriteLine((y/2f).ToString(CultureInfo.InvariantCulture).PadLeft(5)+" |  "
				+string.Concat(xs.Select(x => (cells.TryGetValue((x,y),out string c) ? c : "").PadLeft(5))));
	}

	// The half-unit cell nearest a point, in half units.
	static (int,int) cell(Transform t){
		return ((int)Math.Round(t.position.x*2),(int)Math.Round(t.position.y*2));
	}
}
